/*
 * Carries a sign-up: the person's name, email, contact number and password, the tenant name and
 * short code, and confirmation flags. Validate checks only the password, using the same rule order
 * as the other request types here.
 */
using System;
using Ellano.Helpers.RegexHelper;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class Signup : BaseRequest, IRequest
    {
        public long SignupId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string ContactNumber { get; set; }
        /// <summary>
        /// Only the constructor sets this. It takes just the password and contact number, so every
        /// other field is assigned afterwards.
        /// </summary>
        public string Password { get; private set; }
        public string TenantName { get; set; }
        public string TenantShortCode { get; set; }
        public long TenantId { get; set; }
        public bool EmailConfirmed { get; set; }
        public bool ContactNumberConfirmed { get; set; }

        public Signup(string Password, string ContactNumber)
        {
            this.Password = Password;
            this.ContactNumber = ContactNumber;
        }

        #region IRequest Members

        public ActionResponse Validate(ActionRequest request)
        {
            return ValidatePassword(Password);
        }
        /// <summary>
        /// Example trace: null gives "Password can't be empty". A value for which
        /// HasMinimumChars(8) is false stops at "Minimum 8 characters required". A long-enough
        /// value for which HasUpperCase is false falls through to the combined-rule error.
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
