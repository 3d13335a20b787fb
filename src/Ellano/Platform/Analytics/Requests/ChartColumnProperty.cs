/*
 * Describes one value column of a chart request by id, field, alias, aggregation value and sort.
 * ChartColumn uses it for both ChartColumnProperties and ToolTipColumns.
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
    public class ChartColumnProperty : BaseRequest
    {
        
        public long ColumnId { get; set; }
        
        public string Field { get; set; }

        public string AliasName { get; set; }

        public int ColumnAggregationValue { get; set; }

        public string SortBy { get; set; }
    }
}
