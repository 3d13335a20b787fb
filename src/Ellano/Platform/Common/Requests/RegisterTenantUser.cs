/*
 * Carries everything needed to register a user into a tenant: account fields, tenant and industry
 * ids, app keys, template database and import settings. The constructor is the only place Password
 * is set. Validate passes that password to ValidatePassword, which returns the first rule that
 * fails as a "400" error, or a "Validated" success. A static OnTenantUserCreated event that takes
 * a RegisteredTenantUser is declared for subscribers.
 */
using System;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Data;
using Ellano.Helpers.RegexHelper;

namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class RegisterTenantUser : BaseRequest, IRequest
    {
        public long UserId { get; set; }
        public string Email { get; set; }
        public bool EmailConfirmed { get; set; }
        public string ContactNumber { get; set; }
        public bool ContactNumberConfirmed { get; set; }
        public bool TwoFactorEnabled { get; set; }
        public bool LockOutEnabled { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// The setter is private, so Validate always checks the value given to the constructor.
        /// </summary>
        public string Password { get; private set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string TenantName { get; set; }
        public string ShortCode { get; set; }
        public long TenantId { get; set; }
        public long IndustryId { get; set; }
        public long IndustryTenantId { get; set; }
        public string IndustryName { get; set; }

        public string StaticSession { get; set; }

        public bool IsDefaultData { get; set; }

        public string AppUniqueKeys { get; set; }

        public string FilePath { get; set; }

        public string AppTitle { get; set; }

        public string DependentAppUniquekeys { get; set; }

        public bool IsImportApp { get; set; }

        public string TemplateDbName { get; set; }
        public bool IsAutomated { get; set; }

        public string ConnString { get; set; }
        public string Prefix { get; set; }
        public string XmlFilePath { get; set; }

        public RegisterTenantUser(string UserName, string Password, string ContactNumber, long TenantId)
        {
            this.Password = Password;
            this.UserName = UserName;
            this.ContactNumber = ContactNumber;
            this.TenantId = TenantId;
        }
        #region IRequest Members

        public ActionResponse Validate(ActionRequest request)
        {
            return ValidatePassword(Password);
        }

        #endregion
        public delegate void OnTenantUserCreatedHandler(RegisteredTenantUser tenantUser);
        /// <summary>
        /// The event is static, so handlers attach to the class rather than to an instance and stay
        /// subscribed until removed.
        /// </summary>
        public static event OnTenantUserCreatedHandler OnTenantUserCreated;
        /// <summary>
        /// Checks run in this order. A null or empty password gives "Password can't be empty". If
        /// HasMinimumChars(8) is false, the length error is returned before the other helpers run.
        /// Otherwise the lower-case, upper-case, special-character and HasAlphanumeric checks must
        /// all be true for "Validated", and any false one gives the combined-rule error.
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

                // hasminchar is always true at this point, because the false case has already
                // returned above.
                if (hasLowerCase && hasminchar && hasUpperCase && hasSpecialChar && hasAlphanumeric)
                    return ActionResponse.CreateSuccessResponse("Validated");
            }
            else
            {
                return ActionResponse.CreateErrorResponse("400", "Password can't be empty");
            }
            return ActionResponse.CreateErrorResponse("400", "Password must consist of one Uppercase, lower case, special character and number");
        }
    }
}
