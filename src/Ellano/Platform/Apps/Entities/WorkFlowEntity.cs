/*
 * Maps one row of Ellano_WorkFlows: a named workflow of an installed app, with a description, a
 * short code and active, deleted and public flags. StageEntity holds a nullable WorkFlowId of the
 * same type as this key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Entities
{
    [Serializable()]
    [Table("Ellano_WorkFlows")]
    [Audit(false)]
    internal class WorkFlowEntity : BaseEntity, IEntity<long>
    {
        [Key]
        [Column("WorkFlowId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        [Required]
        public string WorkFlowName { get; set; }
        public string Description { get; set; }
        public string ShortCode { get; set; }
        [Required]
        public long InstalledAppId { get; set; }
        /// <summary>
        /// IsDeleted is a stored column flag, separate from IsActive. All three flags default to
        /// false on a new instance and carry no validation.
        /// </summary>
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsPublic { get; set; }
        public string __TableName => "Ellano_WorkFlows";
        public string __PkColumn => "WorkFlowId";
        public bool IsTransient() { return  false; }

    }
}
