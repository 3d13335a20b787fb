/*
 * Describes one column of a chart as sent in a request: its ids, name and alias, colour, sort,
 * data type, aggregation value, tooltip index, and flags for axis placement, grouping, filtering,
 * tooltip, visibility and line display. It has no behaviour of its own. Report carries a list of
 * these in ChartColumns.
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
    public class Chart : BaseRequest
    {
        public long ChartColumnId { get; set; }

        public long ChartId { get; set; }

        public long ColumnValue { get; set; }

        public string Name { get; set; }

        public string AliasName { get; set; }

        public string Color { get; set; }

        public string SortBy { get; set; }

        public int DataType { get; set; }

        public int AggregationValue { get; set; }

        public bool IsFilterable { get; set; }

        public bool IsToolTip { get; set; }

        public bool IsVisible { get; set; }

        public bool IsXaxis { get; set; }

        public bool IsYaxis { get; set; }

        public bool IsGroupBy { get; set; }

        public int ColorAppliedOn { get; set; }

        public bool IsLineChart { get; set; }

        public bool IsChartBaseColumn { get; set; }

        public bool IsNumAbb { get; set; }

        public int ToolTipIndex { get; set; }
    }
}
