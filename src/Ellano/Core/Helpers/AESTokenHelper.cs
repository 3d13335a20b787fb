/*
 * Turns strings into marked cipher text and back: each value is AES-CBC encrypted under a key
 * hashed from a secret, packed as IV then cipher bytes, Base64-encoded and given the suffix
 * marker. All public overloads reach EncryptString and DecryptString; the async ones wrap the same
 * synchronous result, and the one-argument ones read the configured secret on every call. The
 * IsEncrypted marker check lets both directions pass through text that needs no work.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Ellano.Configurations;
using Ellano.Dependency;
using Ellano.Security;

namespace Ellano.Core.Helpers
{
    /// <summary>
    /// ITokenHelper that encrypts with AES-256 (CBC, a new random IV per value, kept in front of
    /// the cipher text). The key is the SHA-256 of the secret code; without one, of the
    /// "AppSettings:TokenSecret" setting. Encrypted values end with a marker, as Base64TokenHelper's
    /// do, so IsEncrypted tells them from plain ones. StartupBase registers it as "AESHelper".
    /// </summary>
    public class AESTokenHelper : ITokenHelper, IResolvable
    {
        /// <summary>
        /// Changing this marker makes every stored value read as plain text and be returned
        /// undecrypted.
        /// </summary>
        private static readonly string suffix = "!~`^a_e_s-^`~!";

        public string Encrypt(string plainString) => EncryptString(plainString, DefaultSecret);

        public string Decrypt(string encodedString) => DecryptString(encodedString, DefaultSecret);

        public string Encrypt(string plainString, string SecretCode) => EncryptString(plainString, SecretCode);

        public string Decrypt(string encodedString, string SecretCode) => DecryptString(encodedString, SecretCode);

        public Task<string> EncryptAsync(string plainString) => Task.FromResult(Encrypt(plainString));

        public Task<string> DecryptAsync(string encodedString) => Task.FromResult(Decrypt(encodedString));

        public Task<string> EncryptAsync(string plainString, string SecretCode) => Task.FromResult(Encrypt(plainString, SecretCode));

        public Task<string> DecryptAsync(string encodedString, string SecretCode) => Task.FromResult(Decrypt(encodedString, SecretCode));

        public bool IsEncrypted(string encodestring)
        {
            if (string.IsNullOrEmpty(encodestring))
                return false;
            else
                return encodestring.EndsWith(suffix, StringComparison.InvariantCulture);
        }

        private static string DefaultSecret
        {
            get
            {
                string secret = ConfigurationRegistry.Configuration?["AppSettings:TokenSecret"];
                if (string.IsNullOrEmpty(secret))
                    throw new InvalidOperationException("AppSettings:TokenSecret is not set.");
                return secret;
            }
        }

        private string EncryptString(string plainString, string secretCode)
        {
            // Empty input gives an empty string; an already-marked value is returned as is, so
            // encrypting twice does not nest.
            if (string.IsNullOrEmpty(plainString))
                return "";
            else if (IsEncrypted(plainString))
                return plainString;

            using Aes aes = CreateAes(secretCode);
            // A fresh IV per call makes the same input encrypt to different text each time.
            aes.GenerateIV();
            using MemoryStream stream = new MemoryStream();
            // The 16 IV bytes go first, where DecryptString reads them back.
            stream.Write(aes.IV, 0, aes.IV.Length);
            byte[] plainBytes = Encoding.UTF8.GetBytes(plainString);
            // With default PKCS7 padding, "hello" (5 bytes) becomes one 16-byte block, so 32 bytes
            // in all: 44 Base64 characters plus the 14-character marker.
            byte[] cipherBytes = aes.EncryptCbc(plainBytes, aes.IV);
            stream.Write(cipherBytes, 0, cipherBytes.Length);
            return Convert.ToBase64String(stream.ToArray()) + suffix;
        }

        private string DecryptString(string encodedString, string secretCode)
        {
            // Unlike encryption, empty input gives null; unmarked text is treated as plain and
            // returned unchanged.
            if (string.IsNullOrEmpty(encodedString))
                return null;
            else if (!IsEncrypted(encodedString))
                return encodedString;

            byte[] data = Convert.FromBase64String(encodedString.Substring(0, encodedString.Length - suffix.Length));
            using Aes aes = CreateAes(secretCode);
            // Data shorter than 16 bytes throws here.
            byte[] iv = data.AsSpan(0, 16).ToArray();
            byte[] plainBytes = aes.DecryptCbc(data.AsSpan(16), iv);
            return Encoding.UTF8.GetString(plainBytes);
        }

        private static Aes CreateAes(string secretCode)
        {
            Aes aes = Aes.Create();
            // SHA-256 turns a secret of any length into the 32-byte key AES-256 needs; null is
            // hashed as empty text.
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(secretCode ?? ""));
            return aes;
        }
    }
}
