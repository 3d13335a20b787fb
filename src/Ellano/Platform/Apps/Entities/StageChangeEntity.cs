/*
 * Maps one row of Ellano_StageChanges, recording a change from OldStageId to StageId within an
 * installed app, with a reason id, a RefGuid string, a description and an optional comment id.
 */
using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Apps.Entities
{
    [Serializable()]
    [Table("Ellano_StageChanges")]
    [Audit(false)]
    internal class StageChangeEntity : BaseEntity, IEntity<long>
    {   
        [Key]
        [Column("StageChangeId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public long StageId { get; set; }
        [Required]
        public long OldStageId { get; set; }
        [Required]
        public long InstalledAppId { get; set; }
        [Required]
        public long ReasonId { get; set; }
        /// <summary>
        /// Here [Required] rejects null, empty or whitespace-only strings. On the long ids above it
        /// never fails, because 0 is not null.
        /// </summary>
        [Required]
        public string RefGuid { get; set; }
        [Required]
        public string Description { get; set; }
        public long CommentId { get; set; }
        public string __TableName => "Ellano_StageChanges";
        public string __PkColumn => "StageChangeId";
        public bool IsTransient() { return false; }
    }
}
