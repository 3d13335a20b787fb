/*
 * Exposes a crypto provider identified by a fixed UniqueId that delegates both directions to the
 * ITokenHelper registered under the name AESHelper, blocking on its asynchronous methods.
 */
using Ellano.Dependency;
using Ellano.Security;

namespace Ellano.Platform.Crypto.Providers
{
    public class AESCryptoProvider : ICryptoProvider
    {
        public string UniqueId => "uinbase_cryptography_AESToken";

        public string Description => "AES Crypto Provider";

        public string ProviderName => "AES Crypto Provider";

        public string Decrypt(string encodedString, string SecretCode)
        {
            // The helper is resolved on every call; GetAwaiter().GetResult() blocks the calling
            // thread and rethrows a failure without wrapping it in AggregateException.
            var tokenHelper = DependencyConfig.Resolve<ITokenHelper>("AESHelper");
            return tokenHelper.DecryptAsync(encodedString, SecretCode).GetAwaiter().GetResult();
        }

        public string Encrypt(string plainString, string SecretCode)
        {
            var tokenHelper = DependencyConfig.Resolve<ITokenHelper>("AESHelper");
            return tokenHelper.EncryptAsync(plainString, SecretCode).GetAwaiter().GetResult();
        }
    }
}
