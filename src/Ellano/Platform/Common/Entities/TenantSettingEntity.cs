/*
 * Maps named string settings with a RefGuid string. No Table attribute is present, so the table is
 * named only through __TableName.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Common.Entities
{
    [Audit(false)]
    internal class TenantSettingEntity : BaseEntity, IEntity<long>, ICommonEntity
    {
        /// <summary>
        /// The key is not generated by the database, so callers must assign SettingId before
        /// insert. __PkColumn repeats that column name.
        /// </summary>
        [Required]
        [Key, Column("SettingId"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long __Id { get; set; }

        public string SettingName { get; set; }
        public string SettingValue { get; set; }
        public string RefGuid { get; set; }

        public string __PkColumn => "SettingId";

        public string __TableName => "EllanoCommon_TenantSettings";

        [NotMapped]
        public override bool __IsIdentity => true;
    }
}
