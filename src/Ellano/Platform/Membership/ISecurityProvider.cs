/*
 * Declares password hashing and verification, each with and without an explicit salt, and a
 * session outcome enum.
 */
namespace Ellano.Platform.Membership
{
    internal interface ISecurityProvider
    {
        public (string HashedKey, string Salt) HashPassword(string password);
        public (string HashedKey, string Salt) HashPassword(string password, string salt);
        public bool VerifyPassword(string enteredPassword, string hashedPassword);
        public bool VerifyPassword(string enteredPassword, string hashedPassword, string salt);
    }

    public enum SessionStatus
    {
        Success = 1,
        Fail = 2,
        Exceeded = 3,
        /// <summary>
        /// Override reuses Exceeded's value 3, so the two compare equal and cannot both appear as
        /// switch cases.
        /// </summary>
        Override = Exceeded
    }
}
