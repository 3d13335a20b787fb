namespace Ellano.Platform.Analytics.Providers
{
    /// <summary>
    /// This is the class to have attributes related to report column.
    /// </summary>
    public class Column
    {
        /// <summary>
        /// Gets and sets the name of the report column.
        /// </summary>
        public string ReportColumnName { get; set; }
        /// <summary>
        /// Gets and sets the display text of the report column.
        /// </summary>
        public string DisplayText { get; set; }
        /// <summary>
        /// Gets and sets the index of the report column.
        /// </summary>
        public int ColumnIndex { get; set; }
        /// <summary>
        /// Gets and sets the value of the report column.
        /// </summary>
        public int ColumnValue { get; set; }
        /// <summary>
        /// Gets and sets a bool value to check whether a pivot row was selected or not.
        /// </summary>
        public bool IsPivotRowSelected { get; set; }
        /// <summary>
        /// Gets and sets the report id of the report column provider (or) what report it is belongs to.
        /// </summary>
        public long ReportId { get; set; }
        /// <summary>
        /// Gets and sets the aggregate given for report column.
        /// </summary>
        public string aggregate { get; set; }
        /// <summary>
        /// Gets and sets the function of onclick
        /// </summary>
        public string OnClick { get; set; }
        /// <summary>
        /// Gets or sets the visibility of column in viewers.
        /// </summary>
        public bool Isvisible { get; set; }
        /// <summary>
        /// Width of the column
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// Width unit of column
        /// </summary>
        public string WidthUnit { get; set; }
        /// <summary>
        /// Format for the column. Applicable only for date column
        /// </summary>
        public string ColumnFormat { get; set; }
        /// <summary>
        /// Group By option for aggregate functions
        /// </summary>
        public bool GroupBy { get; set; }
        /// <summary>
        /// Several types here differ from Requests.ReportColumn. PivotDateType and DataType are
        /// strings rather than int, AggrFuncId is long rather than int, and ColumnValue above is an
        /// int rather than a long. A copy between the two needs conversion.
        /// </summary>
        public bool IsPivotColumn { get; set; }
        public bool IsPivotAggrColumn { get; set; }
        public bool IsPivotRow { get; set; }
        public bool IsPivotChildColumn { get; set; }
        public bool IsPivotParentColumn { get; set; }
        public long PivotValue { get; set; }
        public string PivotDateType { get; set; }
        public bool IsTenureApplied { get; set; }
        public string TimeInterval { get; set; }
        public int GroupIndex { get; set; }
        public string DataType { get; set; }
        public long AggrFuncId { get; set; }
        public long DataListId { get; set; }
        public string RoleId { get; set; }
        public int Align { get; set; }
        public long AlignId { get; set; }
        public string SortType { get; set; }
        public int SortIndex { get; set; }
        /// <summary>
        /// IsVisible and the Isvisible property above are two separate properties that differ only
        /// in case. Setting one leaves the other unchanged.
        /// </summary>
        public bool IsVisible { get; set; }
        public string ClickUrl { get; set; }
        public bool IsFilterable { get; set; }
        public string AutoCompleteUrl { get; set; }
        public long DependencyColumnId { get; set; }
        public int FilterType { get; set; }
        public bool GroupByCategory { get; set; }
        
    }
}
