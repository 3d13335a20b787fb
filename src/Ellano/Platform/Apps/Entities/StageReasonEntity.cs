/*
 * Maps one row of Ellano_StageReasons: a reason text attached to a stage, with an int ReasonType.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Entities
{
    [Serializable()]
    [Table("Ellano_StageReasons")]
    [Audit(false)]
    internal class StageReasonEntity : BaseEntity, IEntity<long>
    {
        [Key]
        [Column("StageReasonId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        /// <summary>
        /// Reason must hold non-blank text to pass validation. StageId passes even at 0, since a
        /// long is never null.
        /// </summary>
        [Required]
        public string Reason { get; set; }
        [Required]
        public long StageId { get; set; }
        public int ReasonType { get; set; }
        public string __TableName => "Ellano_StageReasons";
        public string __PkColumn => "StageReasonId";
        public bool IsTransient() { return false; }
    }
}
