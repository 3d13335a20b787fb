/*
 * Maps one stored crypto provider record to the Ellano_CryptoProviders table, with auditing turned
 * off; RefreshCryptoProvidersAsync writes these rows and CryptoManager reads ProviderClass back to
 * create the provider.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Crypto.Entities
{
    [Table("Ellano_CryptoProviders")]
    [Audit(false)]
    internal class CryptoProviderEntity : BaseEntity, IEntity<long>
    {
        [Column("cryptoproviderid")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        /// <summary>
        /// Holds the assembly-qualified type name of the provider, as written during refresh.
        /// </summary>
        public string ProviderClass { get; set; }
        public string ProviderName { get; set; }
        public string Description { get; set; }
        public string UniqueId { get; set; }

        public string __PkColumn => "cryptoproviderid";

        public string __TableName => "ellano_cryptoproviders";

    }
}
