/*
 * Maps one row of ellanoanalytics_commonfiltercolumns, keyed by a database-generated Int64, and is
 * public, unlike the calendar and card view entities.
 */
using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Analytics.Entities
{
    [Serializable]
    [Table("ellanoanalytics_commonfiltercolumns")]
    [Audit(false)]
    public class CommonFilterColumnEntity : BaseEntity, IEntity<Int64>
    {

        [Key]
        [Column("CommonFilterColumnId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Int64 __Id { get; set; }
        /// <summary>
        /// Its name matches the key column of ellanoanalytics_commonfilters; nothing in this type
        /// enforces that link.
        /// </summary>
        public Int64 CommonFilterId { get; set; }
        public Int64 WidgetId { get; set; }
        public String MappedColumn { get; set; }
        public Int32 ExpOptId { get; set; }
        /// <summary>
        /// Plain Int32 with 0 as its unset value; this type does not check ordering or uniqueness.
        /// </summary>
        public Int32 Index { get; set; }

        public string __TableName
        {
            get
            {
                return "ellanoanalytics_commonfiltercolumns";
            }
        }

        public string __PkColumn
        {
            get
            {
                return "CommonFilterColumnId";
            }
        }

    }
}
