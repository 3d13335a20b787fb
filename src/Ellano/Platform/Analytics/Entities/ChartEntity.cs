using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Represents Chart entity
    /// </summary>
    [Table("ellanoanalytics_chartcolumns")]
    [Audit(false)]
    internal class ChartEntity : BaseEntity, IEntity<long>
    {
        #region "Public Properties"

        /// <summary>
        /// Represents the column Identity
        /// </summary>
        [Column("ChartColumnId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// Represents the column AliasName
        /// </summary>
        public string AliasName { get; set; }

        /// <summary>
        /// Represents the column Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Represents the column ColumnValue
        /// </summary>
        public long ColumnValue { get; set; }

        /// <summary>
        /// Represents the column Color
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// Represents the column SortBy
        /// </summary>
        public string SortBy { get; set; }

        /// <summary>
        /// Represents the column DataType
        /// </summary>
        public int DataType { get; set; }

        /// <summary>
        /// Represents the column AggregationValue
        /// </summary>
        public int AggregationValue { get; set; }

        /// <summary>
        /// Represents the column ReportId
        /// </summary>
        public long ReportId { get; set; }
        /// <summary>
        /// These flags set the part each column plays in the chart: axis, grouping, tooltip or line
        /// series. More than one flag can be set on the same column.
        /// </summary>
        public bool IsFilterable { get; set; }
        public bool IsToolTip { get; set; }
        public bool IsVisible { get; set; }
        public bool IsXaxis { get; set; }
        public bool IsYaxis { get; set; }
        public bool IsGroupBy { get; set; }
        /// <summary>
        /// ColorAppliedOn is an integer code. Keep it in step with whatever code reads it.
        /// </summary>
        public int ColorAppliedOn { get; set; }
        public bool IsLineChart { get; set; }
        public bool IsChartBaseColumn { get; set; }
        public bool IsNumAbb { get; set; }
        /// <summary>
        /// ToolTipIndex sets the position of this column among the tooltip columns, so it only
        /// matters when IsToolTip is set.
        /// </summary>
        public int ToolTipIndex { get; set; }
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
                return "ChartColumnId";
            }
        }

        /// <summary>
        /// Represents the database table name
        /// </summary>
        public string __TableName
        {
            // Must match the Table attribute, because data access may use either one.
            get
            {
                return "ellanoanalytics_chartcolumns";
            }
        }
        #endregion

    }
}
