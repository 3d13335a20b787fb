/*
 * Maps one row of ellano_defaultstageroles, tying a role to a stage within an installed app, with
 * IsExclude marking that tie as an exclusion.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Entities
{
    [Serializable]
    [TableAttribute("ellano_defaultstageroles")]
    [Audit(false)]
    internal class DefaultStageRoleEntity : BaseEntity, IEntity<long>
    {
        [Required]
        public long InstalledAppId { get; set; }
        [Required]
        public long StageId { get; set; }
        [Required]
        public long RoleId { get; set; }
        public bool IsExclude { get; set; }
        /// <summary>
        /// Identity key: the database assigns it on insert, so a new instance holds 0 until it is
        /// saved.
        /// </summary>
        [Column("DefaultStageRoleId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public string __PkColumn => "DefaultStageRoleId";
        public string __TableName => "ellano_defaultstageroles";
        public bool IsTransient() { return false; }
    }
}
