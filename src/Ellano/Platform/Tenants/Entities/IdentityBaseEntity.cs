/*
 * Maps a configuration-rule row keyed by a long ConfigRuleId that the database generates on
 * insert. It holds string fields for names, provider class, notes, group, URLs and a reference
 * column, plus a tag category id. BaseEntity and IEntity<long> supply the shared data-layer
 * contract.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Ellano.Platform.Tenants.Entities
{
    [System.ComponentModel.DataAnnotations.Schema.Table("Ellano_IdentityVersions")]
    [Audit(false)]
    internal class IdentityBaseEntity : BaseEntity, IEntity<long>
    {
        public string __TableName => "Ellano_ConfigRules";

        public string __PkColumn => "ConfigRuleId";

        [Key()]
        [Column("ConfigRuleId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        public string ConfigRuleName { get; set; }
        public string ProviderClass { get; set; }
        public string Notes { get; set; }
        public string UniqueId { get; set; }
        public string GroupName { get; set; }
        public string ListUrl { get; set; }
        public string CreateUrl { get; set; }
        public string RefColumn { get; set; }
        /// <summary>
        /// A non-nullable long, so an unset category reads as 0 rather than null.
        /// </summary>
        public long TagCategoryId { get; set; }
    }
}
