/*
 * Maps domain setting rows to ellanocommon_domainsettings, with a generated key, a required
 * DomainId and three free-form string value columns.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Entities
{
    [Table("ellanocommon_domainsettings")]
    [Audit(false)]
    internal class DomainSettingsEntity : BaseEntity, IEntity<long>, ICommonEntity
    {
        [Key, Column("domainsettingid"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public long DomainId { get; set; }
        /// <summary>
        /// SettingTypeId is a plain long, and nothing here ties it to SettingTypeEntity beyond the
        /// matching name.
        /// </summary>
        public long SettingTypeId { get; set; }
        public string SettingValue { get; set; }
        public string SettingValue1 { get; set; }
        public string SettingValue2 { get; set; }

        /// <summary>
        /// There is no __IsIdentity override here, so that flag comes from BaseEntity.
        /// </summary>
        public string __PkColumn => "domainsettingid";

        public string __TableName => "ellanocommon_domainsettings";
    }
}
