using System.Threading.Tasks;

namespace Ellano.Security
{
    /// <summary>
    /// Declared in Ellano.Security, where its users (TokenProvider, the token helpers, the crypto
    /// providers) look for it. Extends IResolvable, so implementations can be obtained through the
    /// configured dependency container.
    /// </summary>
    public interface ITokenHelper : Ellano.Dependency.IResolvable
    {
        string Encrypt(string plainString);

        string Decrypt(string encodedString);

        string Encrypt(string plainString, string SecretCode);

        string Decrypt(string encodedString, string SecretCode);

        Task<string> EncryptAsync(string plainString);

        Task<string> DecryptAsync(string encodedString);

        Task<string> EncryptAsync(string plainString, string SecretCode);

        Task<string> DecryptAsync(string encodedString, string SecretCode);

        /// <summary>
        /// Tells a value this helper encrypted from a plain one.
        /// </summary>
        bool IsEncrypted(string encodestring);
    }
}
