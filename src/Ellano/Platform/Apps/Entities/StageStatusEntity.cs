/*
 * Maps one row of Ellano_StageStatus: a status record tied to an app key id, with an int
 * RefStatusId and a flag for system-generated rows.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Entities
{
    [Serializable()]
    [Table("Ellano_StageStatus")]
    [Audit(false)]
    internal class StageStatusEntity : BaseEntity, IEntity<long>
    {
        [Key]
        [Column("StageStatusId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        /// <summary>
        /// StageStatusName has no [Required], so a status can pass validation with a null name. The
        /// two id fields are marked required.
        /// </summary>
        public string StageStatusName { get; set; }
        [Required]
        public int RefStatusId { get; set; }
        [Required]
        public long AppkeyId { get; set; }
        public bool IsSystemGenerated { get; set; }
        public string __TableName => "Ellano_StageStatus";
        public string __PkColumn => "StageStatusId";
        public bool IsTransient() { return false; }
    }
}
