namespace Ellano.Platform.Crypto.Providers
{
    /// <summary>
    /// Represents the interface to CryptoProvider
    /// </summary>
    public interface ICryptoProvider
    {
        /// <summary>
        /// Gets the unique identifier
        /// </summary>
        string UniqueId { get; }
        /// <summary>
        /// Descriptive text only; UniqueId is the documented identifier for telling providers
        /// apart.
        /// </summary>
        string Description { get; }
        /// <summary>
        /// Display name, kept separate from UniqueId.
        /// </summary>
        string ProviderName { get; }

        /// <summary>
        /// Encrypts the Specified text
        /// </summary>
        string Encrypt(string plainString, string SecretCode);

        /// <summary>
        /// Decrypts the Specified text
        /// </summary>
        string Decrypt(string encodedString, string SecretCode);
    }
}
