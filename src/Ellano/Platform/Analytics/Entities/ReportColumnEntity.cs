using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Represents ReportColumn entity
    /// </summary>
    [Table("ellanoanalytics_reportcolumns")]
    [Audit(false)]
    [Serializable]
    internal class ReportColumnEntity : BaseEntity, IEntity<long>
    {
        #region "Public Properties"

        /// <summary>
        /// Represents the ReportColumnId
        /// </summary>
        [Column("ReportColumnId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// Represents the ReportColumnName
        /// </summary>
        public string ReportColumnName { get; set; }

        /// <summary>
        /// Represents the AliasName
        /// </summary>
        public string AliasName { get; set; }

        /// <summary>
        /// Represents the DisplayText
        /// </summary>
        public string DisplayText { get; set; }

        /// <summary>
        /// Represents the ColumnIndex
        /// </summary>
        public int ColumnIndex { get; set; }

        /// <summary>
        /// Represents the ColumnValue
        /// </summary>
        public long ColumnValue { get; set; }

        /// <summary>
        /// Represents the ReportId
        /// </summary>
        public long ReportId { get; set; }

        /// <summary>
        /// Represents the Width
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Represents the WidthUnit
        /// </summary>
        public string WidthUnit { get; set; }

        /// <summary>
        /// Represents the ColumnFormat
        /// </summary>
        public string ColumnFormat { get; set; }

        /// <summary>
        /// Represents the GroupBy
        /// </summary>
        public bool GroupBy { get; set; }

        /// <summary>
        /// Represents the IsPrimaryKey
        /// </summary>
        public bool IsPrimaryKey { get; set; }

        /// <summary>
        /// Represents the IsContactColumn
        /// </summary>
        public bool IsContactColumn { get; set; }

        /// <summary>
        /// Represents the IsPivotColumn
        /// </summary>
        public bool IsPivotColumn { get; set; }

        /// <summary>
        /// Represents the IsPivotAggrColumn
        /// </summary>
        public bool IsPivotAggrColumn { get; set; }

        /// <summary>
        /// Represents the IsPivotRow
        /// </summary>
        public bool IsPivotRow { get; set; }

        /// <summary>
        /// Represents the IsPivotChildColumn
        /// </summary>
        public bool IsPivotChildColumn { get; set; }

        /// <summary>
        /// Represents the IsPivotParentColumn
        /// </summary>
        public bool IsPivotParentColumn { get; set; }

        /// <summary>
        /// Represents the PivotValue
        /// </summary>
        public long PivotValue { get; set; }

        /// <summary>
        /// Represents the PivotDateType
        /// </summary>
        public int PivotDateType { get; set; }

        /// <summary>
        /// Represents the IsTenureApplied
        /// </summary>
        public bool IsTenureApplied { get; set; }

        /// <summary>
        /// Represents the TimeInterval
        /// </summary>
        public string TimeInterval { get; set; }

        /// <summary>
        /// Represents the GroupIndex
        /// </summary>
        public int GroupIndex { get; set; }

        /// <summary>
        /// Represents the DataType
        /// </summary>
        public int DataType { get; set; }

        /// <summary>
        /// Represents the AggrFuncId
        /// </summary>
        public int AggrFuncId { get; set; }

        /// <summary>
        /// Represents the DataListId
        /// </summary>
        public long DataListId { get; set; }

        /// <summary>
        /// Represents the RoleId
        /// </summary>
        public string RoleId { get; set; }

        /// <summary>
        /// Represents the SortType
        /// </summary>
        public string SortType { get; set; }

        /// <summary>
        /// Represents the SortIndex
        /// </summary>
        public int SortIndex { get; set; }

        /// <summary>
        /// Visibility, filterability and the pivot and aggregation settings below are stored per
        /// column, and each one can be set independently.
        /// </summary>
        public bool IsVisible { get; set; }

        public bool IsFilterable { get; set; }

        /// <summary>
        /// DependencyColumnId refers to another report column by id. A value of 0 appears to mean
        /// there is no dependency, but the shown code does not confirm this.
        /// </summary>
        public long DependencyColumnId { get; set; }

        public bool GroupByCategory { get; set; }

        /// <summary>
        /// The setter is internal, so only this assembly can assign the data list column name.
        /// </summary>
        public string DlColumnName { get; internal set; }

        public bool IsDistinct { get; set; }

        public bool IsPivotTableCol { get; set; }

        /// <summary>
        /// PivotTableAggrTypeId is used for pivot table output and TableAggrTypeId for plain table
        /// output. Both are integer codes.
        /// </summary>
        public int PivotTableAggrTypeId { get; set; }

        public int TableAggrTypeId { get; set; }

        public bool IsDownload { get; set; }

        public bool IsNumFormatting { get; set; }

        public bool IsRowTotal { get; set; }

        public bool IsImageUrl { get; set; }



        #endregion

        #region "Public Methods"

        /// <summary>
        /// Represents the PK column
        /// </summary>
        public string __PkColumn
        {
            // Must match the Column attribute on __Id.
            get
            {
                return "ReportColumnId";
            }
        }

        /// <summary>
        /// Represents the database table name
        /// </summary>
        public string __TableName
        {
            // Must match the Table attribute.
            get
            {
                return "ellanoanalytics_reportcolumns";
            }
        }
        #endregion
    }
}
