/*
 * Maps one row of ellanoanalytics_dynamicfilters, keyed by a database-generated Int64, holding
 * column names as strings alongside Int32 type ids and Boolean switches; __TableName and
 * __PkColumn repeat the [Table] and key [Column] names.
 */
using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Analytics.Entities
{
    [Serializable]
    [Table("ellanoanalytics_dynamicfilters")]
    [Audit(false)]
    internal class DynamicFilterEntity : BaseEntity, IEntity<Int64>
    {

        [Key]
        [Column("DynamicFilterId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Int64 __Id { get; set; }
        /// <summary>
        /// Spelled DatalistId here; only the key carries a [Column] attribute, so each other
        /// property maps to a column of its own exact name.
        /// </summary>
        public Int64 DatalistId { get; set; }
        public Int64 ReportId { get; set; }
        public String ValueColumn { get; set; }
        public String MappedColumn { get; set; }
        public String TextColumn { get; set; }
        public Int32 Index { get; set; }
        /// <summary>
        /// Typed as a String despite its Is prefix, so it is not a Boolean flag.
        /// </summary>
        public String IsFilterableColumn { get; set; }
        public Int32 ControlTypeId { get; set; }
        public Int32 DataType { get; set; }
        public String DisplayName { get; set; }
        public Boolean IsPartition { get; set; }
        public Int32 FontCaseTypeId { get; set; }
        /// <summary>
        /// IsDefault, IsUnLimited and IsRequired are non-nullable and start false on a new
        /// instance.
        /// </summary>
        public Boolean IsDefault { get; set; }
        public Boolean IsUnLimited { get; set; }
        public Boolean IsRequired { get; set; }
        public String ParentColumn { get; set; }
        public String ApplyFor { get; set; }
        public Boolean IsCustomFilter { get; set; }
        public int DateRangeTypeId { get; set; }
        public bool ReplaceExistingDates { get; set; }

        public string __TableName
        {
            get
            {
                return "ellanoanalytics_dynamicfilters";
            }
        }

        public string __PkColumn
        {
            get
            {
                return "DynamicFilterId";
            }
        }
    }
}
