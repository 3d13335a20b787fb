/*
 * Maps one row of EllanoCommunications_MessageRecipients, with audit off. Each row ties a
 * reference Guid and RefId to a receiving user, a recipient type and a recipient status. The
 * identity key MessageRecipientId is set by the database.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Communications.Entities
{
    [Table("EllanoCommunications_MessageRecipients")]
    [Audit(false)]
    internal class RecipientEntity : BaseEntity, IEntity<long>
    {
        #region Properties
        [Column("MessageRecipientId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public Guid RefGuid { get; set; }
        [Required]
        public long ToUserId { get; set; }
        public int RefId { get; set; }
        public string AddlDetails { get; set; }
        [Required]
        public int RecipientTypeId { get; set; }
        [Required]
        public int RecipientStatusId { get; set; }
        /// <summary>
        /// ViewedDate is a non-nullable DateTime marked Required, so a new row carries
        /// DateTime.MinValue unless it is set.
        /// </summary>
        [Required]
        public DateTime ViewedDate { get; set; }
        #endregion
        #region Base Methods
        public string __PkColumn { get { return "MessageRecipientId"; } }
        public string __TableName { get { return "EllanoCommunications_MessageRecipients"; } }
        #endregion
    }
}
