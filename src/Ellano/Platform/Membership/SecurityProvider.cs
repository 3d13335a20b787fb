/*
 * Hashes and checks passwords through a static facade that picks a provider on each call. When the
 * configuration reports a production environment it uses HighSecurityProvider, which hashes with
 * BCrypt. Otherwise it uses LowSecurityProvider, which encrypts reversibly through the token
 * helper. The facade exposes only the salted three-argument check, so callers must keep the salt
 * returned when hashing.
 */
using BCrypt.Net;
using Ellano.Configurations;
using Ellano.Security;

namespace Ellano.Platform.Membership
{
    public static class SecurityProvider
    {
        public static (string HashedKey, string Salt) EncryptPassword(string password)
        {
            var helper = _getSecurityHelper();
            return helper.HashPassword(password);
        }

        public static (string HashedKey, string Salt) EncryptPassword(string password, string salt)
        {
            var helper = _getSecurityHelper();
            return helper.HashPassword(password, salt);
        }

        public static bool VerifyPassword(string enteredPassword, string hashedPassword, string salt)
        {
            var helper = _getSecurityHelper();
            return helper.VerifyPassword(enteredPassword, hashedPassword, salt);
        }

        /// <summary>
        /// A new provider is created on each call; nothing is cached between calls.
        /// </summary>
        private static ISecurityProvider _getSecurityHelper()
        {
            if (ConfigurationRegistry.IsProductionEnvironment())
                return new HighSecurityProvider();
            else
                return new LowSecurityProvider();
        }
    }

    class HighSecurityProvider : ISecurityProvider
    {
        public (string HashedKey, string Salt) HashPassword(string password)
        {
            // GenerateSalt uses BCrypt's default work factor, and the salt string carries that
            // cost, so the stored salt alone reproduces the hash.
            var salt = BCrypt.Net.BCrypt.GenerateSalt();
            return HashPassword(password, salt);
        }

        public (string HashedKey, string Salt) HashPassword(string password, string salt)
        {
            // An empty or null salt gets a fresh one, so the returned Salt may differ from the one
            // passed in and must be stored.
            if (string.IsNullOrEmpty(salt))
                salt = BCrypt.Net.BCrypt.GenerateSalt();

            var hashedpassword = BCrypt.Net.BCrypt.HashPassword(password, salt);
            return (HashedKey: hashedpassword, Salt: salt);
        }

        public bool VerifyPassword(string enteredPassword, string hashedPassword)
        {
            // An empty stored hash fails at once, and a malformed one that BCrypt cannot parse
            // returns false instead of throwing.
            if (string.IsNullOrEmpty(hashedPassword))
                return false;
            try
            {
                return BCrypt.Net.BCrypt.Verify(enteredPassword, hashedPassword);
            }
            catch (SaltParseException)
            {
                return false;
            }
        }

        public bool VerifyPassword(string enteredPassword, string hashedPassword, string salt)
        {
            // Rehashing with the stored salt gives the same string as the stored hash for the
            // right password, so a plain string comparison decides the match.
            var enteredHashedPassword = BCrypt.Net.BCrypt.HashPassword(enteredPassword, salt);
            return enteredHashedPassword == hashedPassword;
        }
    }

    class LowSecurityProvider : ISecurityProvider
    {
        private readonly ITokenHelper _tokenHelper;
        public LowSecurityProvider()
        {
            _tokenHelper = TokenProvider.GetTokenHelper();
        }
        public (string HashedKey, string Salt) HashPassword(string password)
        {
            // Reversible encryption with no salt; Salt comes back empty.
            var hashedpassword = _tokenHelper.Encrypt(password);
            return (HashedKey: hashedpassword, Salt: "");
        }

        public (string HashedKey, string Salt) HashPassword(string password, string salt)
        {
            var hashedpassword = _tokenHelper.Encrypt(password, salt);
            return (HashedKey: hashedpassword, Salt: salt);
        }

        public bool VerifyPassword(string enteredPassword, string hashedPassword)
        {
            // Checks by decrypting the stored value and comparing plaintext, the reverse of the
            // hashing path.
            var enteredHashedPassword = _tokenHelper.Decrypt(hashedPassword);
            return enteredPassword == enteredHashedPassword;
        }

        public bool VerifyPassword(string enteredPassword, string hashedPassword, string salt)
        {
            var enteredHashedPassword = _tokenHelper.Decrypt(hashedPassword, salt);
            return enteredPassword == enteredHashedPassword;
        }
    }
}
