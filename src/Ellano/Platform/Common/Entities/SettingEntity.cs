/*
 * Maps key, name and value string settings. No Table attribute is present, so the table is named
 * only through __TableName.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Common.Entities
{
    [Audit(false)]
    internal class SettingEntity : BaseEntity, IEntity<long>, ICommonEntity
    {
        /// <summary>
        /// DatabaseGeneratedOption.None means the database does not generate SettingId, so the
        /// caller must set __Id before insert.
        /// </summary>
        [Required]
        [Key, Column("SettingId"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long __Id { get; set; }

        public string SettingKey { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }

        public string __PkColumn => "SettingId";

        public string __TableName => "EllanoCommon_Settings";

        [NotMapped]
        public override bool __IsIdentity => true;
    }
}
