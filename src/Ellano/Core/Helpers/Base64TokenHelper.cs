/*
 * Turns strings into reversible Base64 text and back, tagging encoded output with a fixed marker
 * at its end so that IsEncrypted can tell the two forms apart. The sync and async public methods,
 * with or without a SecretCode, all route to the same two private routines in each flavour, which
 * share only the static marker. Encoding already-marked text and decoding unmarked text both
 * return the input unchanged, so repeating either call does not change the result.
 */
using System;
using System.Threading.Tasks;
using Ellano.Security;
using Ellano.Dependency;
using System.Threading.Tasks;
namespace Ellano.Core.Helpers
{
   

    public class Base64TokenHelper : ITokenHelper,IResolvable
    {
        /// <summary>
        /// Despite its name, this marker is appended after the Base64 text, and IsEncrypted tests
        /// for it at the end of the string.
        /// </summary>
        private static readonly string prefix = "!~`^e_n_c-^`~!";

        public async Task<string> EncryptAsync(string plainString)
        {
            return await EncryptStringAsync(plainString);
        }
        public async Task<string> DecryptAsync(string encodedString)
        {
            return await DecryptStringAsync(encodedString);
        }
        public async Task<string> EncryptAsync(string plainString,string SecretCode)
        {
            return await EncryptStringAsync(plainString);
        }
        public async Task<string> DecryptAsync(string encodedString, string SecretCode)
        {
            return await DecryptStringAsync(encodedString);
        }

        /// <summary>
        /// Null or empty counts as not encoded; otherwise only the trailing marker is checked, not
        /// whether the rest is valid Base64.
        /// </summary>
        public bool IsEncrypted(string encodestring)
        {
            if (string.IsNullOrEmpty(encodestring))
                return false;
            else
                return encodestring.EndsWith(prefix, StringComparison.InvariantCulture);
        }
        private async Task<string> EncryptStringAsync(string plainString)
        {
            if (string.IsNullOrEmpty(plainString))
                return "";
            else if (IsEncrypted(plainString))
            {
                return plainString;
            }
            else
            {
                // UTF-16 little-endian gives two bytes per character, so "A" becomes 41 00,
                // encoded as "QQA=" before the marker is appended.
                var toEncodeAsBytes = System.Text.Encoding.Unicode.GetBytes(plainString);
                var returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
                return returnValue + prefix;
            }
        }
        private async Task<string> DecryptStringAsync(string encodedString)
        {
            // Empty input yields null here, while encoding empty input yields an empty string, so
            // round-tripping "" returns null.
            if (string.IsNullOrEmpty(encodedString))
                return null;

            else if (!IsEncrypted(encodedString))
            {
                return encodedString;
            }
            else
            {
                // Replace strips every occurrence of the marker, not only the trailing one; if
                // what remains is not valid Base64, FromBase64String throws a FormatException.
                encodedString = encodedString.Replace(prefix, "");
                var encodedDataAsBytes = System.Convert.FromBase64String(encodedString);
                return System.Text.Encoding.Unicode.GetString(encodedDataAsBytes);
            }
        }

        public string Encrypt(string plainString)
        {
            return EncryptString(plainString);
        }

        public string Decrypt(string encodedString)
        {
            return DecryptString(encodedString);
        }

        /// <summary>
        /// Mirrors EncryptStringAsync step for step; a change to the encoding or marker handling
        /// must be made in both so sync and async output stay interchangeable.
        /// </summary>
        private string EncryptString(string plainString)
        {
            if (string.IsNullOrEmpty(plainString))
                return "";
            else if (IsEncrypted(plainString))
            {
                return plainString;
            }
            else
            {
                var toEncodeAsBytes = System.Text.Encoding.Unicode.GetBytes(plainString);
                var returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
                return returnValue + prefix;
            }
        }
        private string DecryptString(string encodedString)
        {
            if (string.IsNullOrEmpty(encodedString))
                return null;

            else if (!IsEncrypted(encodedString))
            {
                return encodedString;
            }
            else
            {
                encodedString = encodedString.Replace(prefix, "");
                var encodedDataAsBytes = System.Convert.FromBase64String(encodedString);
                return System.Text.Encoding.Unicode.GetString(encodedDataAsBytes);
            }
        }
        

        public string Encrypt(string plainString,string SecretCode)
        {
            return EncryptString(plainString);
        }

        public string Decrypt(string encodedString, string SecretCode)
        {
            return DecryptString(encodedString);
        }
    }
}
