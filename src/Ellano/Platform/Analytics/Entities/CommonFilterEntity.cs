/*
 * Maps one row of ellanoanalytics_commonfilters, keyed by a database-generated Int64 named
 * CommonFilterId, with the same table and key names repeated in __TableName and __PkColumn.
 */
using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Analytics.Entities
{
    [Serializable]
    [Table("ellanoanalytics_commonfilters")]
    [Audit(false)]
    public class CommonFilterEntity : BaseEntity, IEntity<Int64>
    {

        [Key]
        [Column("CommonFilterId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Int64 __Id { get; set; }
        public String CommonFilterName { get; set; }
        /// <summary>
        /// The Int64 ids here are non-nullable, so an unset one reads as 0, not null.
        /// </summary>
        public Int64 PortletGroupId { get; set; }
        public Int64 PortletId { get; set; }
        public Int64 DataListId { get; set; }
        public Int64 ControlTypeId { get; set; }
        public String ValueColumn { get; set; }
        public String TextColumn { get; set; }
        public String ParentColumn { get; set; }
        public String ChildColumn { get; set; }
        public Int64 ParentValue { get; set; }
        public String ApplyFor { get; set; }
        /// <summary>
        /// Spelled CasCadingParentColumn; with no [Column] attribute the property name itself is
        /// the mapped column name, so renaming it changes the mapping.
        /// </summary>
        public String CasCadingParentColumn { get; set; }

        public string __TableName
        {
            get
            {
                return "ellanoanalytics_commonfilters";
            }
        }

        public string __PkColumn
        {
            get
            {
                return "CommonFilterId";
            }
        }

    }
}
