/*
 * Exposes a crypto provider with a fixed UniqueId that passes both directions to the default,
 * unnamed ITokenHelper registration rather than the AESHelper one, blocking on its asynchronous
 * calls.
 */
using Ellano.Dependency;
using Ellano.Helpers;
using Ellano.Security;

namespace Ellano.Platform.Crypto.Providers
{
    public class Base64CryptoProvider : ICryptoProvider
    {
        public string UniqueId => "uinbase_cryptography_Base64Token";

        public string Description => "Base64 Crypto Provider";

        public string ProviderName => "Base64 Crypto Provider";

        public string Encrypt(string plainString, string SecretCode)
        {
            // Resolved afresh on each call, so the helper that runs is whichever one the container
            // holds as its default registration at that moment.
            var tokenHelper = DependencyConfig.Resolve<ITokenHelper>();
            return tokenHelper.EncryptAsync(plainString, SecretCode).GetAwaiter().GetResult();
        }

        public string Decrypt(string encodedString, string SecretCode)
        {
            var tokenHelper = DependencyConfig.Resolve<ITokenHelper>();
            return tokenHelper.DecryptAsync(encodedString, SecretCode).GetAwaiter().GetResult();
        }
    }
}
