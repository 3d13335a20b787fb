/*
 * Maps one row of ellano_stageroles, granting one role view and change rights on one stage, with
 * an exclude flag beside each right.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Entities
{
    [TableAttribute("ellano_stageroles")]
    [Audit(false)]
    internal class StageRoleEntity : BaseEntity, IEntity<long>
    {
        [Column("StageRoleId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public long RoleId { get; set; }
        [Required]
        public long StageId { get; set; }
        public bool ViewStage { get; set; }
        public bool ChangeStage { get; set; }
        public bool ExcludeViewRole { get; set; }
        public bool ExcludeChangeRole { get; set; }
        /// <summary>
        /// Plain string copies of the key column and table name, fixed for the type. IsTransient
        /// reports every instance as not transient.
        /// </summary>
        public string __PkColumn => "StageRoleId";
        public string __TableName => "Ellano_StageRoles";
        public bool IsTransient() { return false; }
    }
}
