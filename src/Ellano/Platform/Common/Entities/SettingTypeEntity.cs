/*
 * Maps setting type names to ellanocommon_settingtypes, with a generated key and an int Index
 * column.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Entities
{
    [Table("ellanocommon_settingtypes")]
    [Audit(false)]
    internal class SettingTypeEntity : BaseEntity, IEntity<long>, ICommonEntity
    {
        [Key, Column("settingtypeid"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public string SettingTypeName { get; set; }
        /// <summary>
        /// Index is 0 when unset, and this class enforces no ordering or uniqueness on it.
        /// </summary>
        public int Index { get; set; }

        public string __PkColumn => "settingtypeid";

        public string __TableName => "ellanocommon_settingtypes";
    }
}
