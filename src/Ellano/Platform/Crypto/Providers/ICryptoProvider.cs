/*
 * Defines the contract each discoverable crypto provider fulfils: text encryption and decryption
 * with a secret, plus identity and descriptive text stored during refresh.
 */
using Ellano.Platform.Crypto.Infos;
using Ellano.Platform.Data;


namespace Ellano.Platform.Crypto.Providers
{
    public interface ICryptoProvider
    {
        string Encrypt(string plainString, string SecretCode);
        string Decrypt(string encodedString, string SecretCode);

        public string UniqueId { get; }
        public string Description { get; }
        public string ProviderName { get; }
    }
}
