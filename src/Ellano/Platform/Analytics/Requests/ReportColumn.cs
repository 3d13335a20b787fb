/*
 * Describes one report column as a serializable request. It holds the column's name, alias and
 * display text, position, width, format, grouping, pivot, sort, filter, download and aggregate
 * settings, all as plain auto-properties.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Requests
{
    ///<summary>
    ///This Class is used to get Report Columns data
    ///</summary> 
    [Serializable()]
    public class ReportColumn : BaseRequest, IRequest
    {
        public long ReportColumnId { get; set; }
        public string ReportColumnName { get; set; }
        public string AliasName { get; set; }
        public string DisplayText { get; set; } 
        public int ColumnIndex { get; set; }
        public long ReportId { get; set; }
        public int Width { get; set; }
        public string WidthUnit { get; set; }
        public string ColumnFormat { get; set; }
        public bool GroupBy { get; set; } 
        public bool IsPrimaryKey { get; set; }
        public bool IsContactColumn { get; set; }
        public bool IsPivotColumn { get; set; }
        public bool IsPivotAggrColumn { get; set; }
        public bool IsPivotRow { get; set; }
        public bool IsPivotRowSelected { get; set; }
        public bool IsPivotChildColumn { get; set; }
        public bool IsPivotParentColumn { get; set; }
        /// <summary>
        /// PivotValue and PivotValueSelected are separate numbers, as are IsPivotRow and
        /// IsPivotRowSelected, and the class never sets one from the other.
        /// </summary>
        public long PivotValue { get; set; }
        public long PivotValueSelected { get; set; }
        /// <summary>
        /// Several fields differ in type from their namesakes on Providers.Column: PivotDateType
        /// and DataType are ints here but strings there, AggrFuncId is int here but long there, and
        /// ColumnValue is long here but int there, so copying between the two needs conversions.
        /// </summary>
        public int PivotDateType { get; set; }
        public bool IsTenureApplied { get; set; }
        public string TimeInterval { get; set; }
        public int GroupIndex { get; set; }
        public int AggrFuncId { get; set; }
        public int Align { get; set; }
        public long AlignId { get; set; }
        public int DataType { get; set; }
        public long DataListId { get; set; }
        public long ColumnValue { get; set; }
        public string RoleId { get; set; }
        /// <summary>
        /// This class has the single flag Isvisible, whereas Providers.Column has both Isvisible
        /// and IsVisible.
        /// </summary>
        public bool Isvisible { get; set; }
        public string SortType { get; set; }
        public int SortIndex { get; set; }
        public string ClickUrl { get; set; }
        public bool IsFilterable { get; set; }
        public string AutoCompleteUrl { get; set; }
        public long DependencyColumnId { get; set; }
        public int FilterType { get; set; }        
        public bool GroupByCategory { get; set; }
        public int YearComparisonType { get; set; }
        public string DlColumnName { get; set; }
        public string DataListColumnName { get; set; }
        public bool IsDistinct { get; set; }
        public bool DistinctOn { get; set; }
        public bool IsPivotTableCol { get; set; }
        public bool IsDownload { get; set; }
        public int TableAggrTypeId { get; set; }
        public bool IsNumFormatting { get; set; }
        public bool IsRowTotal { get; set; }
        public bool IsImageUrl { get; set; }
        public int PivotTableAggrTypeId { get; set; }
        #region Abstract Methods
        /// <summary>
        /// Returns success without reading the request or any property, so a column with no name or
        /// a negative index still passes.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
        #endregion
    }
} 
