using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Represents FilterColumn entity
    /// </summary>
    [Table("EllanoReports_FilterColumns")]
    [Audit(false)]
    [Serializable]
    public class FilterColumnEntity : BaseEntity, IEntity<long>
    {
        #region "Public Properties"

        /// <summary>
        /// Represents the column Identity
        /// </summary>
        [Column("FilterColumnId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// Represents the column FilterId
        /// </summary>
        public long FilterId { get; set; }

        /// <summary>
        /// Represents the column FilterColumnName
        /// </summary>
        public string FilterColumnName { get; set; }

        /// <summary>
        /// Represents the column ColumnIndex
        /// </summary>
        public int ColumnIndex { get; set; }

        /// <summary>
        /// Represents the column DefaultValue
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// Represents the column AddlValue
        /// </summary>
        public string AddlValue { get; set; }

        /// <summary>
        /// Represents the column Operator
        /// </summary>
        public string Operator { get; set; }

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
                return "FilterColumnId";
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
                return "EllanoReports_FilterColumns";
            }
        }
        #endregion
    }
}
