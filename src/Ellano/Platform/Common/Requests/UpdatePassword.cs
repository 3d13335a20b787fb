/*
 * Carries a password change for UserName and checks it in two separate steps. ValidateAsync
 * applies the password rules to the new Password. ValidateOldPassword looks up the user and
 * verifies OldPassword against the stored hash. ValidateAsync does not call ValidateOldPassword,
 * so a caller that needs both checks must invoke both. The constructor is the only code here that
 * assigns Password and OldPassword.
 */
using System;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Helpers.RegexHelper;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Membership;

namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class UpdatePassword : BaseRequest, IRequest
    {
        public string UserName { get; set; }
        // Set only from the request body (the API's System.Text.Json binds private setters it is told to).
        [System.Text.Json.Serialization.JsonInclude]
        public string Password { get; private set; }
        /// <summary>
        /// OldPassword is null when the constructor's optional argument is left out. Only
        /// ValidateOldPassword reads it.
        /// </summary>
        [System.Text.Json.Serialization.JsonInclude]
        public string OldPassword { get; private set; }
        public string EllanoId { get; set; }

        #region IRequest Members

        /// <summary>
        /// The synchronous path returns null instead of a response; the password rules are applied
        /// in ValidateAsync.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            return await ValidatePassword(Password);
        }
        #endregion
        /// <summary>
        /// Resolves IUserManager from DependencyConfig at call time and fetches the user by
        /// UserName. On a failed lookup it returns error code "0" with the manager's message, and
        /// when no user comes back it returns "User not found". Otherwise the outcome follows
        /// SecurityProvider.VerifyPassword, checked against the stored PasswordHash and
        /// SecurityStamp.
        /// </summary>
        public async Task<ActionResponse> ValidateOldPassword(SelectRequest sRequest)
        {
            IUserManager _userManager = DependencyConfig.Resolve<IUserManager>();
            SelectResponse<Infos.User> userInfo = await _userManager.GetUserAsync(sRequest, UserName);
            if (userInfo.Status == ResponseStatus.Failure)
                return ActionResponse.CreateErrorResponse("0", userInfo.Message);
            if (userInfo.Result == null)
                return ActionResponse.CreateErrorResponse("0", "User not found");
            bool _isValid = SecurityProvider.VerifyPassword(OldPassword, userInfo.Result.PasswordHash, userInfo.Result.SecurityStamp);
            if (_isValid)
                return ActionResponse.CreateSuccessResponse("Success");
            return ActionResponse.CreateErrorResponse("0", "Invalid old password");
        }
        /// <summary>
        /// Uses the same rule order as the other request types: empty, then minimum length, then
        /// the four character checks. Nothing inside is awaited, so the returned task is already
        /// complete.
        /// </summary>
        private static async Task<ActionResponse> ValidatePassword(string Password)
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
        public UpdatePassword(string UserName, string Password, string EllanoId, string OldPassword = null)
        {
            this.Password = Password;
            this.UserName = UserName;
            this.EllanoId = EllanoId;
            this.OldPassword = OldPassword;
        }
    }
}
