/*
 * Maps one row of ellanoanalytics_cardview; the [Table] and [Column] attributes and the
 * __TableName and __PkColumn properties name the same table and key column, so a rename must
 * change both.
 */
using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Analytics.Entities
{
    [Serializable]
    [Table("ellanoanalytics_cardview")]
    [Audit(false)]
    internal class CardViewEntity : BaseEntity, IEntity<Int64>
    {

        [Key]
        [Column("CardViewId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Int64 __Id { get; set; }
        public String CardName { get; set; }
        public String DisplayName { get; set; }
        public String AppliedColumn { get; set; }
        public String AssignColumn { get; set; }
        /// <summary>
        /// Non-nullable, so an unset instance reports false rather than null.
        /// </summary>
        public Boolean IsDivideGroup { get; set; }
        public String TemplateText { get; set; }
        public Int64 ReportId { get; set; }
        public Int32 DisplayModeTypeId { get; set; }
        public Boolean ViewAll { get; set; }

        public string __TableName
        {
            get
            {
                return "ellanoanalytics_cardview";
            }
        }

        /// <summary>
        /// Must stay equal to the [Column] name on __Id; the two are written out separately.
        /// </summary>
        public string __PkColumn
        {
            get
            {
                return "CardViewId";
            }
        }
    }
}
