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
    /// <summary>
    /// Pivot settings: which column is pivoted, how it is aggregated and how parent and child
    /// columns nest.
    /// </summary>
    [Serializable]
    public class Pivot : BaseRequest
    {
        public string ColumnName { get; set; }

        public string DlColumnName { get; set; }

        public int DateTypeId { get; set; }

        public string AggregationColumnName { get; set; }

        /// <summary>
        /// The aggregation appears both as an enum and as an int id; nothing here keeps the two in
        /// step.
        /// </summary>
        public AgregateType AggregationType { get; set; }

        public int AggregationTypeId { get; set; }

        public string ParentColumnName { get; set; }

        public string ChildColumnName { get; set; }

        public long PivotValue { get; set; }
    }
}
