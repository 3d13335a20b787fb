/*
 * Holds the chart settings of one report column: axis, grouping, tooltip, visibility, color and
 * aggregation choices. Each row is keyed by ChartColumnId and tied to a report by ReportId.
 * GetQuery reads every column of the chart columns table. The class is marked Serializable, so the
 * runtime serializer can copy instances.
 */
namespace Ellano.Platform.Analytics.Infos
{
    using System;
    using System.ComponentModel;
    using Ellano.Data.Enums;
    using Ellano.Data.Sorting;
    using Ellano.Platform.Data;

    /// <summary>
    /// Per-column chart settings, one row per column of a report's chart in
    /// ellanoanalytics_chartcolumns.
    /// </summary>
    [Serializable]
    public class Chart : BaseInfo,IInfo
    {
        #region Get Properties

        public long ChartColumnId { get; set; }
        public string Name { get; set; }
        public string AliasName { get; set; }
        public long ColumnValue { get; set; }
        public string Color { get; set; }
        public string SortBy { get; set; }
        public int DataType { get; set; }
        public int AggregationValue { get; set; }
        public long ReportId { get; set; }
        public bool IsToolTip { get; set; }
        public bool IsVisible { get; set; }
        public bool IsFilterable { get; set; }
        public bool IsXaxis { get; set; }
        public bool IsYaxis { get; set; }
        public bool IsGroupBy { get; set; }
        public bool IsLineChart { get; set; }
        public int ColorAppliedOn { get; set; }
        public bool IsChartBaseColumn { get; set; }
        public int ToolTipIndex { get; set; }
        /// <summary>
        /// DefaultValue only records true as the default for serializers and designers that read
        /// the attribute. The property initializer is what makes new instances start as true, so
        /// the two have to stay in step.
        /// </summary>
        [DefaultValue(true)]
        public bool IsNumAbb {get;set;} = true;

        #endregion

        public string __TableName => "ellanoanalytics_chartcolumns";

        public enum Property
        {
            DataListId,

            ReportId,
            ChartColumnId,
            Name,
            AliasName
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanoanalytics_chartcolumns")
                .AllColumns();
        }

		/// <summary>
		/// Builds a new list sorted on Name for each call.
		/// </summary>
		public SortList GetDefaultSort() 
        {
			SortList defaultSortInfo = new SortList();
			defaultSortInfo.Add(new Sort("Name", SortOrder.None));

            return defaultSortInfo;
		}
    }
}
