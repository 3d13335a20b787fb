/*
 * Carries a user account for a tenant and validates its password with the same ordered rules as
 * the registration requests. It also exposes a static login-count hook. UserLoginCount forwards a
 * SelectRequest to every handler of OnUserLoginCount and passes the static Error field by
 * reference, so a handler can write an error message into it.
 */
using System;
using Ellano.Platform;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Data;
using Ellano.Helpers.RegexHelper;

namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class User : BaseRequest, IRequest
    {
        public delegate SelectResponse OnUserLoginHandler(SelectRequest request, ref string Error);
        /// <summary>
        /// The event is static, so its handlers are shared by all User instances.
        /// </summary>
        public static event OnUserLoginHandler OnUserLoginCount;
        /// <summary>
        /// This one static field is shared by all callers, and each raised event can overwrite what
        /// an earlier one left in it.
        /// </summary>
        public static string Error;
        /// <summary>
        /// With no subscribers nothing runs and Error keeps its last value. The SelectResponse the
        /// handlers return is not kept.
        /// </summary>
        public static void UserLoginCount(SelectRequest request)
        {
            if (OnUserLoginCount != null)
                OnUserLoginCount(request, ref Error);
        }
        public long UserId { get; set; }
        public string Email { get; set; }
        public bool EmailConfirmed { get; set; }
        public string ContactNumber { get; set; }
        public bool ContactNumberConfirmed { get; set; }
        public bool TwoFactorEnabled { get; set; }
        public bool LockOutEnabled { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Only the constructor sets this, along with the contact number, user name and tenant id.
        /// </summary>
        public string Password { get; private set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string TenantName { get; set; }
        public string ShortCode { get; set; }
        public long TenantId { get; set; }

        public string StaticSession { get; set; }

        public bool IsAnonymousUser { get; set; }

        public string AnonymousUserId { get; set; }
        public User(string ContactNumber, string UserName, string Password, long TenantId)
        {
            this.Password = Password;
            this.ContactNumber = ContactNumber;
            this.UserName = UserName;
            this.TenantId = TenantId;
        }
        #region IRequest Members

        public ActionResponse Validate(ActionRequest request)
        {
            return ValidatePassword(Password);
        }
        /// <summary>
        /// Returns the first rule that fails: "Password can't be empty", then "Minimum 8 characters
        /// required". It returns success only when all four character checks pass.
        /// </summary>
        private static ActionResponse ValidatePassword(string Password)
        {
            if (!string.IsNullOrEmpty(Password))
            {
                string _Password = Password;
                bool hasminchar = _Password.HasMinimumChars(8);
                if (!hasminchar)
                {
                    return ActionResponse.CreateErrorResponse("400", "Minimum 8 characters required");
                }
                bool hasLowerCase = _Password.HasLowerCase();
                bool hasUpperCase = _Password.HasUpperCase();
                bool hasSpecialChar = _Password.HasSpecialChar();
                bool hasAlphanumeric = _Password.HasAlphanumeric();

                if (hasLowerCase && hasminchar && hasUpperCase && hasSpecialChar && hasAlphanumeric)
                    return ActionResponse.CreateSuccessResponse("Validated");
            }
            else
            {
                return ActionResponse.CreateErrorResponse("400", "Password can't be empty");
            }
            return ActionResponse.CreateErrorResponse("400", "Password must consist of one Uppercase, lower case, special character and number");
        }

        #endregion
    }
}
