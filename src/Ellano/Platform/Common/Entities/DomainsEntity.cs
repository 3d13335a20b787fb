/*
 * Maps domain URLs to ellanocommon_domains, keyed by a domainid that the database generates.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Entities
{
    [Table("ellanocommon_domains")]
    [Audit(false)]
    internal class DomainsEntity : BaseEntity, IEntity<long>, ICommonEntity
    {
        [Key, Column("domainid"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        /// <summary>
        /// By the attribute's default settings, [Required] rejects a null, empty or whitespace-only
        /// DomainUrl.
        /// </summary>
        [Required]
        public string DomainUrl { get; set; }
        public string __PkColumn => "domainid";
        public string __TableName => "ellanocommon_domains";
    }
}
