/*
 * Maps the EllanoCommunications_RecipientTypes lookup table, with audit off. RecipientTypeId is
 * not generated by the database, and __IsIdentity returns false to match, so each insert must
 * carry its own id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Communications.Entities
{
    [Table("EllanoCommunications_RecipientTypes")]
    [Audit(false)]
    internal class RecipientTypeEntity : BaseEntity, IEntity<int>
    {
        #region Properties
        [Key]
        [Column("RecipientTypeId")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int __Id { get; set; }
        [Required]
        public string RecipientTypeName { get; set; }

        #endregion
        #region Base Methods
        public string __PkColumn { get { return "RecipientTypeId"; } }
        public string __TableName { get { return "EllanoCommunications_RecipientTypes"; } }
        /// <summary>
        /// NotMapped keeps this override from being read as a table column.
        /// </summary>
        [NotMapped]
        public override bool __IsIdentity
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}
