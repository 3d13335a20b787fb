/*
 * Maps the EllanoCommunications_MessageTypes lookup table, with audit off. MessageTypeId is not
 * generated by the database, and __IsIdentity is overridden to false to match, so an insert must
 * supply the id itself.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Communications.Entities
{
    [Table("EllanoCommunications_MessageTypes")]
    [Audit(false)]
    internal class MessageTypeEntity : BaseEntity, IEntity<int>
    {
        #region Properties
        [Key]
        [Column("MessageTypeId")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int __Id { get; set; }
        [Required]
        public string MessageTypeName { get; set; }
        #endregion
        #region Base Methods
        public string __PkColumn { get { return "MessageTypeId"; } }
        public string __TableName { get { return "EllanoCommunications_MessageTypes"; } }
        /// <summary>
        /// NotMapped keeps this flag from being treated as a table column.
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
