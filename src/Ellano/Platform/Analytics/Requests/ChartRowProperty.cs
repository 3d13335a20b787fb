/*
 * Describes one row field of a chart request by id, field, alias, row aggregation value and sort.
 * ChartColumn holds a list of them in ChartRowProperties.
 */
using Ellano.Dependency;
using Ellano.Data.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Requests;
using System;
using Ellano.Data;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable]
    public class ChartRowProperty : BaseRequest
    {

        public long RowId { get; set; }

        public string Field { get; set; }

        public string AliasName { get; set; }

        public int RowAggregationValue { get; set; }

        public string SortBy { get; set; }
    }
}
