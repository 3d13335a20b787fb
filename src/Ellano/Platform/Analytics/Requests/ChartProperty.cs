/*
 * Describes a chart field by id, field, alias, aggregation value and sort. Report uses this one
 * type for its ChartProperties, ChartRows and ChartGroups lists.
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
    public class ChartProperty : BaseRequest
    {

        public long FieldId { get; set; }

        public string Field { get; set; }

        public string AliasName { get; set; }

        public int AggregationValue { get; set; }

        public string SortBy { get; set; }
    }
}
