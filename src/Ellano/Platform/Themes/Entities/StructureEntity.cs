/*
 * Maps one row of ellano_structures: a required structure name with an optional width string. The
 * entity reports itself as not transient.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Entities
{
    [Table("ellano_structures")]
    [Audit(false)]
    internal class StructureEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// StructureId is the identity key, mapped to a column of the same name. __Id below has no
        /// mapping attributes and is a separate property.
        /// </summary>
        [Column("StructureId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long StructureId { get; set; }
        [Required]
        public string StructureName { get; set; }
        public string? StructureWidth { get; set; }
        public string __PkColumn => nameof(StructureEntity.StructureId);
        public string __TableName => "ellano_structures";
        public long __Id { get; set; }

        /// <summary>
        /// Returns false for every instance, whatever StructureId holds, including the default 0 on
        /// a newly created object.
        /// </summary>
        public bool IsTransient()
        {
            return false;
        }
    }
}
