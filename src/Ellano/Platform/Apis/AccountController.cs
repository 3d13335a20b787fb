/*
 * Serves the account HTTP API: sign-in with a three-strike failed-attempt counter and lockout,
 * session listing and removal, anonymous and token-based session creation, tenant, user and
 * contact registration, OTP and password flows, tenant switching, file import, per-host domain
 * settings and app version lookups. Nearly every action wraps an identity in a SelectRequest or
 * ActionRequest and hands it to a manager. That identity is the caller's from the base controller,
 * a blank AppIdentity("", 0), or an admin identity generated for a tenant. Sign-in runs in a fixed
 * order: sign in, register the device from the User-Agent, reset the counter, save login details.
 * The static Domains list is the only state shared across requests.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Ellano.Core;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Membership;
using Ellano.Platform.Membership.Managers;
using Ellano.Dependency;
using Ellano.Configurations;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Apps.Managers;
using Ellano.Data.Expressions;
using Ellano.Platform.WebApis.Apis;
using Ellano.Core.Helpers;
using System;
using DeviceDetectorNET;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Providers;
using System.Text.Json;
using Ellano.Security.Principal;
using Tenant = Ellano.Platform.Common.Infos.Tenant;

namespace Ellano.Platform.Apis
{
    /// <summary>
    /// With ApiController, complex parameters that carry no source attribute (User, Otp,
    /// SupportUser, ContactRegister) are bound from the request body. Invalid models are normally
    /// answered with a 400 before an action body runs.
    /// </summary>
    [ApiController]
    public class AccountController : BaseApiController
    {
        /// <summary>
        /// These four managers are resolved once per controller instance. ASP.NET Core builds a
        /// controller for each request by default, so nothing here is reused between requests.
        /// Several actions also resolve further managers locally on each call.
        /// </summary>
        private readonly IUserManager _userManager;
        private readonly ICommonManager _commonManager;
        private readonly IMembershipManager _membershipManager;
        private readonly IIdentityManager _identityManager;
        /// <summary>
        /// Cache of domain settings keyed by DomainUrl, shared by every request because it is
        /// static. Entries are appended per host and nothing in this class removes them, so it
        /// lives as long as the process. A host can have several entries, and lookups use FindAll
        /// to return every match.
        /// </summary>
        private static List<Domainsettings> Domains = new List<Domainsettings>();
        /// <summary>
        /// Guards reads and writes of Domains in GetDomainSettingsSafeAsync. The lock is never held
        /// across an await, because C# does not allow await inside a lock block.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Pulls the managers from the DependencyConfig service locator instead of taking them as
        /// constructor parameters, so the controller has a parameterless constructor.
        /// </summary>
        public AccountController()
        {
            _userManager = DependencyConfig.Resolve<IUserManager>();
            _commonManager = DependencyConfig.Resolve<ICommonManager>();
            _membershipManager = DependencyConfig.Resolve<IMembershipManager>();
            _identityManager = DependencyConfig.Resolve<IIdentityManager>();
        }

        /// <summary>
        /// Signs a user in by UserName or EllanoId and returns the new identity. On a failed
        /// attempt it keeps a per-user counter: the first two failures persist the new count and
        /// report the attempts left, and the third persists 3 and locks the account. An
        /// already-locked account is reported without touching the counter. Worked example with
        /// AccessFailedCount 0, then 1, then 2: the messages read "only 2 attempts", "only 1
        /// attempts", then "your account is locked".
        /// </summary>
        [HttpPost]
        [Route("Account/Login")]
        public async Task<ActionResponse<AppIdentity>> LoginAsyn([FromBody] Login login)
        {
            string username = login.UserName;
            string password = login.Password;
            string _ellanoid = login.EllanoId;

            // Only rejects when both identifiers are empty, so an EllanoId alone, or a UserName
            // alone, is enough to reach the sign-in call.
            if (string.IsNullOrEmpty(username) && string.IsNullOrEmpty(_ellanoid))
                return ActionResponse<AppIdentity>.CreateErrorResponse("1", "Login attempt failed");

            // A blank identity with an empty session and zero, used for the lookups and counter
            // updates. These run before any user context exists, and keep running with it even
            // after sign-in succeeds.
            var identity = new AppIdentity("", 0);
            var request = new SelectRequest { Identity = identity };
            var arequest = new ActionRequest { Identity = identity };

            // The manager decides success. A non-null Result means the credentials matched, and
            // its Code is reused on every failure response below.
            var response = await _userManager.SignInAsync(request, username, password, _ellanoid, true);

            // LOGIN SUCCESS
            if (response.Result != null)
            {
                // Device registration runs first so the device id is tied to the new session in
                // IdentityRegistry. AddRequestDeviceAsync logs its own exceptions and does not
                // rethrow, so a parse or save failure does not block the login.
                await AddRequestDeviceAsync(response.Result.Identity);
                // The login name is passed as both phone and mail, so the user is found whichever
                // one was typed. When only an EllanoId was sent, the name is empty, the lookup may
                // return nothing, and then the counter reset is skipped.
                var userInfo = await _userManager.GetUserByPhoneorMailAsync(request, login.UserName, login.UserName);

                if (userInfo.Result != null)
                    await _userManager.ResetUserAccessCountAsync(arequest, userInfo.Result.UserName, userInfo.Result.UserId);

                // Login details are written only for a real user id. An identity with UserId 0
                // gets the success response without a login record.
                if (response.Result.Identity.UserId != 0)
                {
                    var aarequest = new ActionRequest { Identity = response.Result.Identity };
                    await _identityManager.SaveUserLoginDetailsAsync(aarequest, response.Result.Identity.UserId);
                }
                return ActionResponse<AppIdentity>.CreateSuccessResponse("Login Success", response.Result.Identity);
            }

            // INVALID LOGIN CASE
            else
            {
                // The same phone-or-mail lookup decides which user's counter to change. An unknown
                // name skips all counting and falls through to the generic mismatch message at the
                // end.
                var userInfo = await _userManager.GetUserByPhoneorMailAsync(request, login.UserName, login.UserName);
                if (userInfo.Result != null)
                {
                    int accesscount = userInfo.Result.AccessFailedCount;
                    bool userlock = userInfo.Result.LockOutEnabled;

                    // The lock check comes before any counting, so repeated attempts on a locked
                    // account do not raise AccessFailedCount further.
                    if (userlock)
                        return ActionResponse<AppIdentity>.CreateErrorResponse(response.Code, "User is locked.");

                    // Third failure: the count becomes 3 and is saved, then the lock is enabled.
                    // Both calls go through the blank-identity request.
                    if (accesscount == 2)
                    {
                        accesscount += 1;
                        await _userManager.UpdateUserAccessCountAsync(arequest, userInfo.Result.UserName, userInfo.Result.UserId, accesscount);
                        await _userManager.EnableUserLockAsync(arequest, userInfo.Result.UserName);
                        return ActionResponse<AppIdentity>.CreateErrorResponse(response.Code, "Username or password do not match, and your account is locked.");
                    }

                    // Counts 0 and 1 become 1 and 2, giving 3 - 1 = 2 and 3 - 2 = 1 attempts left
                    // in the message.
                    if (accesscount < 2)
                    {
                        accesscount += 1;
                        var attemps = 3 - accesscount;
                        await _userManager.UpdateUserAccessCountAsync(arequest, userInfo.Result.UserName, userInfo.Result.UserId, accesscount);
                        return ActionResponse<AppIdentity>.CreateErrorResponse(response.Code, "Username or password do not match, you have only " + attemps + " attempts.");
                    }

                    // A count above 2 without the lock flag reports LockOutEndDate, converted to
                    // server local time.
                    if (accesscount > 2)
                    {
                        return ActionResponse<AppIdentity>.CreateErrorResponse(response.Code, "User is locked until " + userInfo.Result.LockOutEndDate.ToLocalTime());
                    }
                }
            }
            // Reached only when the user lookup found nothing. For a found user, the three count
            // branches above cover every integer and each returns.
            return ActionResponse<AppIdentity>.CreateErrorResponse(response.Code, "Username or password do not match");
        }

        /// <summary>
        /// Passes the raw session id from the body straight to the user manager and returns its
        /// SessionResult. ValidateAndLoginAsync hands back Override results untouched, and this is
        /// the route in this controller that takes a session id for that purpose.
        /// </summary>
        [HttpPost]
        [Route("Account/OverrideSession")]
        public async Task<SessionResult> OverrideSessionAsync([FromBody] string sessionid)
        {
            return await _userManager.OverrideSessionAsync(sessionid);
        }

        /// <summary>
        /// Sign-in that returns a SessionResult instead of an ActionResponse. Success registers the
        /// session with SessionManager under a readable device label, and an Override status goes
        /// back unchanged. On failure it checks inactive, then locked, then increments and saves
        /// the counter, locking at 3 or more. Example: stored count 2 becomes 3, is saved, and the
        /// account is locked. Stored count 0 becomes 1 and the reply says "only 2 attempts".
        /// </summary>
        [HttpPost]
        [Route("Account/ValidateAndLogin")]
        public async Task<SessionResult> ValidateAndLoginAsync([FromBody] Login login)
        {
            string username = login.UserName;
            string password = login.Password;
            string ellanoid = login.EllanoId;
            if (string.IsNullOrEmpty(username) && string.IsNullOrEmpty(ellanoid))
                return SessionResult.Fail("Login attempt failed");

            var identity = new AppIdentity("", 0);
            var request = new SelectRequest { Identity = identity };
            var arequest = new ActionRequest { Identity = identity };

            // SignInNewAsync reports the outcome through Status. Success, Override and every other
            // value each take a separate branch below.
            SessionResult sessionResult = await _userManager.SignInNewAsync(request, username, password, ellanoid, true);

            // LOGIN SUCCESS
            if (sessionResult.Status == SessionStatus.Success)
            {
                var current_identity = sessionResult.CurrentSession;
                // The session is added to the same SessionManager that GetMySessions queries. The
                // label comes from GetDeviceName and is empty when the User-Agent cannot be
                // parsed.
                SessionManager.AddSession(current_identity, false, GetDeviceName());

                await AddRequestDeviceAsync(current_identity);
                var userInfo = await _userManager.GetUserByPhoneorMailAsync(request, login.UserName, login.UserName);

                if (userInfo.Result != null)
                    await _userManager.ResetUserAccessCountAsync(arequest, userInfo.Result.UserName, userInfo.Result.UserId);

                if (current_identity.UserId != 0)
                {
                    var aarequest = new ActionRequest { Identity = current_identity };
                    await _identityManager.SaveUserLoginDetailsAsync(aarequest, current_identity.UserId);
                }
                return SessionResult.Success(current_identity);
            }

            // INVALID SESSION OVERRIDE CASE
            else if (sessionResult.Status == SessionStatus.Override)
            {
                // Returned untouched so the client gets whatever the manager put in the Override
                // result.
                return sessionResult;
            }

            // INVALID LOGIN CASE
            else
            {
                // Unknown users get the generic mismatch message, so the reply does not tell an
                // unknown name apart from a wrong password.
                var user = await _userManager.GetUserByPhoneorMailAsync(request, login.UserName, login.UserName);
                if (user.Result == null)
                    return SessionResult.Fail("Username or password do not match");

                var accessCount = user.Result.AccessFailedCount;
                // Any StatusId other than 1 is reported as inactive, and this check runs before
                // the lock check and before counting.
                if (user.Result.StatusId != 1)
                    return SessionResult.Fail("User is Inactive.");
                if (user.Result.LockOutEnabled)
                    return SessionResult.Fail("User is locked.");

                // The increment and save happen before the threshold test. A stored count of 3 or
                // more that is not flagged as locked is saved one higher, and the lock is enabled
                // again.
                accessCount += 1;
                await _userManager.UpdateUserAccessCountAsync(arequest, user.Result.UserName, user.Result.UserId, accessCount);

                if (accessCount >= 3)
                {
                    await _userManager.EnableUserLockAsync(arequest, user.Result.UserName);
                    return SessionResult.Fail("Username or password do not match, and your account is locked.");
                }

                // Only reached for new counts of 1 or 2, so attemptsLeft is 2 or 1.
                var attemptsLeft = 3 - accessCount;
                return SessionResult.Fail($"Username or password do not match, you have only {attemptsLeft} attempts.");
            }
        }

        /// <summary>
        /// Served at the Account/ValidateAndLogin_old route. The success and override paths match
        /// ValidateAndLoginAsync. Failures use the three-way count branches of LoginAsyn, plus an
        /// inactive check, and a count above 2 reports "locked until" instead of locking again. An
        /// unknown user falls through to the generic mismatch message at the end.
        /// </summary>
        [HttpPost]
        [Route("Account/ValidateAndLogin_old")]
        public async Task<SessionResult> ValidateAndLoginAsync_backup([FromBody] Login login)
        {
            string username = login.UserName;
            string password = login.Password;

            string ellanoid = login.EllanoId;
            if (string.IsNullOrEmpty(username) && string.IsNullOrEmpty(ellanoid))
                return SessionResult.Fail("Login attempt failed");

            var identity = new AppIdentity("", 0);
            var request = new SelectRequest { Identity = identity };
            var arequest = new ActionRequest { Identity = identity };

            SessionResult sessionResult = await _userManager.SignInNewAsync(request, username, password, ellanoid, true);

            // LOGIN SUCCESS
            if (sessionResult.Status == SessionStatus.Success)
            {
                var current_identity = sessionResult.CurrentSession;
                SessionManager.AddSession(current_identity, false, GetDeviceName());

                await AddRequestDeviceAsync(current_identity);
                var userInfo = await _userManager.GetUserByPhoneorMailAsync(request, login.UserName, login.UserName);

                if (userInfo.Result != null)
                    await _userManager.ResetUserAccessCountAsync(arequest, userInfo.Result.UserName, userInfo.Result.UserId);

                if (current_identity.UserId != 0)
                {
                    var aarequest = new ActionRequest { Identity = current_identity };
                    await _identityManager.SaveUserLoginDetailsAsync(aarequest, current_identity.UserId);
                }
                return SessionResult.Success(current_identity);
            }

            // INVALID SESSION OVERRIDE CASE
            else if (sessionResult.Status == SessionStatus.Override)
            {
                return sessionResult;
            }

            // INVALID LOGIN CASE
            else
            {
                var userInfo = await _userManager.GetUserByPhoneorMailAsync(request, login.UserName, login.UserName);
                if (userInfo.Result != null)
                {

                    int accesscount = userInfo.Result.AccessFailedCount;
                    // The inactive check sits between reading the count and reading the lock flag.
                    // An inactive user is reported as inactive even when locked.
                    if (userInfo.Result.StatusId != 1)
                        return SessionResult.Fail("User is InActive.");
                    bool userlock = userInfo.Result.LockOutEnabled;

                    if (userlock)
                        return SessionResult.Fail("User is locked.");

                    if (accesscount == 2)
                    {
                        accesscount += 1;
                        await _userManager.UpdateUserAccessCountAsync(arequest, userInfo.Result.UserName, userInfo.Result.UserId, accesscount);
                        await _userManager.EnableUserLockAsync(arequest, userInfo.Result.UserName);
                        return SessionResult.Fail("Username or password do not match, and your account is locked.");
                    }

                    if (accesscount < 2)
                    {
                        accesscount += 1;
                        var attemps = 3 - accesscount;
                        await _userManager.UpdateUserAccessCountAsync(arequest, userInfo.Result.UserName, userInfo.Result.UserId, accesscount);
                        return SessionResult.Fail("Username or password do not match, you have only " + attemps + " attempts.");
                    }

                    // Reached when the count is above 2 but the lock flag is off. No counter
                    // update or lock happens on this path.
                    if (accesscount > 2)
                    {
                        return SessionResult.Fail("User is locked until " + userInfo.Result.LockOutEndDate.ToLocalTime());
                    }
                }
            }

            return SessionResult.Fail("Username or password do not match");
        }

        /// <summary>
        /// Lists the active sessions of the calling user in the calling tenant, keyed by EllanoId
        /// and TenantId. A caller without a valid identity gets an empty list rather than an error.
        /// </summary>
        [HttpGet]
        [Route("Account/GetMySessions")]
        public async Task<List<ActiveSession>> GetMySessions()
        {
            var sessions = new List<ActiveSession>();
            var _identity = await GetIdentityAsync();
            if (_identity != null)
            {
                sessions = SessionManager.GetActiveSessions(_identity.EllanoId, _identity.TenantId);
            }
            return sessions;
        }

        /// <summary>
        /// Removes only the caller's own session from IdentityRegistry. It returns true whether or
        /// not a session was found.
        /// </summary>
        [HttpGet]
        [Route("Account/Logout")]
        public async Task<bool> LogoutAsync()
        {
            var _identity = await GetIdentityAsync();
            if (_identity != null)
            {
                IdentityRegistry.RemoveIdentitySession(_identity.SessionId);
            }
            return true;
        }

        /// <summary>
        /// True when the base controller can resolve an identity for this request, false otherwise.
        /// Nothing is renewed or modified.
        /// </summary>
        [HttpGet]
        [Route("Account/Session/Validate")]
        public async Task<bool> ValidateSession()
        {
            var _identity = await GetIdentityAsync();
            if (_identity == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// The user manager builds an identity for the anonymous account. A null result means that
        /// account does not exist and is reported with code "417".
        /// </summary>
        [HttpPost]
        [Route("Account/AnonymousLogin")]
        public async Task<ActionResponse<AppIdentity>> AnonymousLoginAsync()
        {
            var anonymousidentity = await _userManager.GenerateIdentityForAnonymousUserAsync();
            if (anonymousidentity != null) return ActionResponse<AppIdentity>.CreateSuccessResponse("Login Success", anonymousidentity);
            else return ActionResponse<AppIdentity>.CreateErrorResponse("417", "Anonymous User does not exists");
        }

        /// <summary>
        /// Same shape as AnonymousLoginAsync, but the identity comes from the parent anonymous user
        /// generator.
        /// </summary>
        [HttpPost]
        [Route("Account/ParentAnonymousLogin")]
        public async Task<ActionResponse<AppIdentity>> ParentAnonymousLoginAsync()
        {
            var anonymousidentity = await _userManager.GenerateIdentityForParentAnonymousUserAsync();
            if (anonymousidentity != null) return ActionResponse<AppIdentity>.CreateSuccessResponse("Login Success", anonymousidentity);
            else return ActionResponse<AppIdentity>.CreateErrorResponse("417", "Anonymous User does not exists");
        }

        /// <summary>
        /// Asks the common manager for a session string for the named tenant, using a request with
        /// an empty identity from the base controller.
        /// </summary>
        [HttpGet]
        [Route("Account/GenerateSession/TenantName/{TenantName}")]
        public async Task<SelectResponse<String>> GenerateSessionByTenantAsync(String TenantName)
        {
            var request = GetSelectRequestWithEmptyIdentity();

            return await _commonManager.GenerateSessionAsync(request, TenantName);

        }
        /// <summary>
        /// Returns the common manager's static token for the named tenant. It runs under an empty
        /// identity, like GenerateSessionByTenantAsync.
        /// </summary>
        [HttpGet]
        [Route("Account/GetStaticToken/{TenantName}")]
        public async Task<SelectResponse<String>> GetStaticTokenAsync(String TenantName)
        {
            var request = GetSelectRequestWithEmptyIdentity();

            return await _commonManager.GetStaticTokenAsync(request, TenantName);

        }

        /// <summary>
        /// Lets an admin obtain a session as another user. Non-admin or unauthenticated callers are
        /// refused with code "500". The generated identity records the admin in ParentUserId. A
        /// null identity is returned as null, which ASP.NET Core sends as 204 No Content by
        /// default.
        /// </summary>
        [HttpPost]
        [Route("Account/UserLogin/UserName/{UserName}")]
        public async Task<ActionResponse<AppIdentity>> UserLoginAsync(String UserName)
        {
            var identity = await GetIdentityAsync();
            if (identity == null || !identity.IsAdmin)
                return ActionResponse<AppIdentity>.CreateErrorResponse("500", "Invalid authentication");
            var result = await _userManager.GenerateSessionAsync(UserName);

            if (result != null)
            {
                result.ParentUserId = identity.UserId;
                return ActionResponse<AppIdentity>.CreateSuccessResponse("User Login Success", result);
            }

            return null;
        }

        /// <summary>
        /// Removes whatever session id is in the route from IdentityRegistry. No identity is
        /// resolved and no result is returned.
        /// </summary>
        [HttpPost]
        [Route("Account/UserLogOff/Session/{Session}")]
        public void UserLogOff(String Session)
        {
            IdentityRegistry.RemoveIdentitySession(Session);
        }

        /// <summary>
        /// Turns a token into an identity through the user manager, with no tenant given. A failed
        /// generation returns null instead of an error response.
        /// </summary>
        [HttpPost]
        [Route("Account/GenerateSession/Token/{Token}")]
        public async Task<ActionResponse<AppIdentity>> GenerateSessionAsync(String Token)
        {
            var result = await _userManager.GenerateSessionAsync(Token);

            if (result != null)
            {
                return ActionResponse<AppIdentity>.CreateSuccessResponse("User Login Success", result);
            }

            return null;
        }

        /// <summary>
        /// Tenant-scoped variant of the token route, served by GET. Success wraps the identity in a
        /// SelectResponse with a count of 1.
        /// </summary>
        [HttpGet]
        [Route("Account/GenerateSession/Token/{Token}/tid/{tid}")]
        public async Task<SelectResponse<AppIdentity>> GenerateSessionAsync(String Token, long tid)
        {
            var result = await _userManager.GenerateSessionAsync(Token, tid);

            if (result != null)
            {
                return SelectResponse<AppIdentity>.CreateSuccessResponse("User Login Success", result, 1);
            }

            return null;
        }

        /// <summary>
        /// Looks a user up by phone or email through the route, using an empty identity. The
        /// manager's response is returned as-is.
        /// </summary>
        [HttpGet]
        [Route("Account/GetUserByPhoneorMail/{Phone}/{Email}")]
        public async Task<SelectResponse<UserDetails>> GetUserByPhoneorMailAsync(String Phone, String Email)
        {
            var srequest = GetSelectRequestWithEmptyIdentity();

            return await _userManager.GetUserByPhoneorMailAsync(srequest, Phone, Email);
        }

        /// <summary>
        /// Creates an empty tenant through the common manager. On success the typed response
        /// carries a null Tenant, since the manager's untyped ActionResponse has no tenant to copy.
        /// Errors keep the manager's code and message.
        /// </summary>
        [HttpPost]
        [Route("Account/RegisterTenant")]
        public async Task<ActionResponse<Tenant>> RegisterTenantAsync([FromBody] RegisterTenantUser obj)
        {
            var request = GetActionRequestWithEmptyIdentity();
            ActionResponse result = await _commonManager.RegisterEmptyTenantAsync(request, obj);

            if (result.Status == ResponseStatus.Error)
            {
                return ActionResponse<Tenant>.CreateErrorResponse(result.Code, result.Message);
            }
            else
            {
                return ActionResponse<Tenant>.CreateSuccessResponse("Tenant Created Successfully", null);
            }
        }

        /// <summary>
        /// Lists tenants from the common manager under an empty identity.
        /// </summary>
        [HttpGet]
        [Route("Account/GetTenants")]
        public async Task<SelectResponse<List<Tenant>>> GetTenantsAsync()
        {
            var srequest = GetSelectRequestWithEmptyIdentity();
            return await _commonManager.GetTenantsAsync(srequest);
        }

        /// <summary>
        /// Lists the tenants linked to one phone or email. The single route value is passed as both
        /// the phone and the mail argument.
        /// </summary>
        [HttpGet]
        [Route("Account/GetTenants/{phoneOrEmail}")]
        public async Task<SelectResponse<List<Membership.Infos.NsUser>>> GetTenantsAsync(String phoneOrEmail)
        {
            var srequest = GetSelectRequestWithEmptyIdentity();
            return await _membershipManager.GetNsTenantsAsync(srequest, phoneOrEmail, phoneOrEmail);
        }

        /// <summary>
        /// Fetches a membership user by phone or mail within a given tenant, under an empty
        /// identity.
        /// </summary>
        [HttpGet]
        [Route("Account/GetContactbyPhoneOrMail/{PhoneOrMail}/{TenantId}")]
        public async Task<SelectResponse<Membership.Infos.User>> GetContactbyPhoneOrMailAsync(String PhoneOrMail, Int64 TenantId)
        {
            var srequest = GetSelectRequestWithEmptyIdentity();
            return await _membershipManager.GetUserByPhoneorMailFromCommonAsync(srequest, PhoneOrMail, TenantId);

        }

        /// <summary>
        /// Registers a user and links them to obj.TenantId. For subscription setups it first runs a
        /// login-count check as the tenant admin. A new user name is saved and then linked. A name
        /// that already exists is only linked, unless it is already in that tenant. The success
        /// Result is the saved user, and it stays null when the user already existed.
        /// </summary>
        [HttpPost]
        [Route("Account/RegisterUser")]
        public async Task<ActionResponse> RegisterUserAsync(Common.Requests.User obj)
        {
            var request = GetActionRequestWithEmptyIdentity();
            var sRequest = GetSelectRequestWithEmptyIdentity();
            var SaveUserInfo = new ActionResponse<Common.Infos.User>();

            // Convert.ToBoolean returns false for a null string, so a missing setting turns the
            // check off. A value other than "true" or "false", in any case, throws a
            // FormatException.
            String IsSubScriptionTenant = Configurations.ConfigurationRegistry.Configuration["TemplateSettings:IsSubScriptionTenant"];

            if (Convert.ToBoolean(IsSubScriptionTenant) && IsSubScriptionTenant != null)
            {
                long TenantId = obj.TenantId;
                var identity = await _userManager.GenerateAdminAuthenticationAsync(TenantId);

                var _aRequest = new ActionRequest { Identity = identity };

                var _Srequest = SelectRequest.FromRequest(_aRequest);
                // UserLoginCount runs under the tenant's admin identity and reports back through
                // the static Error property read right after it. A non-empty message ends
                // registration before any user is saved.
                Common.Requests.User.UserLoginCount(_Srequest);
                string Error = Common.Requests.User.Error;
                if (!string.IsNullOrEmpty(Error))
                {
                    return ActionResponse.CreateErrorResponse("1", Error);
                }
            }
            var UserInfo = await _userManager.GetUserAsync(sRequest, obj.UserName);
            if (UserInfo.Result == null)
            {
                SaveUserInfo = await _userManager.SaveUserAsync(request, obj);
                // Linking needs both a saved user and a non-zero tenant. A save with TenantId 0
                // also takes the error branch.
                if (SaveUserInfo.Result != null && obj.TenantId != 0)
                {
                    await RegisterContactTenantAsync(obj.UserName, obj.TenantId);
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("", "Some Error has occured");
                }
            }
            else
            {

                // The name exists globally, so only the user-to-tenant link decides the outcome.
                // An existing link means "User Already Exists!", otherwise the user is linked. The
                // linking result is not checked.
                var usertenantinfo = await _commonManager.GetUserTenantAsync(sRequest, obj.TenantId, obj.UserName);
                if (usertenantinfo.Result != null)
                {
                    return ActionResponse.CreateErrorResponse("", "User Already Exists!");
                }
                else
                {
                    await RegisterContactTenantAsync(obj.UserName, obj.TenantId);
                }
            }
            return ActionResponse.CreateSuccessResponse("User Registered Successfully", SaveUserInfo.Result);
        }

        /// <summary>
        /// Admin-only GET that links an existing user to a tenant. The caller must be an admin of
        /// that same tenant.
        /// </summary>
        [HttpGet]
        [Route("Account/ContactRegister/{UserName}/{TenantId}")]
        public async Task<ActionResponse> ContactRegisterAsync(String UserName, Int64 TenantId)
        {
            var callerIdentity = await GetIdentityAsync();
            if (callerIdentity == null || !callerIdentity.IsAdmin || callerIdentity.TenantId != TenantId)
                return ActionResponse.CreateErrorResponse("500", "Invalid authentication");
            return await RegisterContactTenantAsync(UserName, TenantId);
        }

        /// <summary>
        /// Links UserName to TenantId as a default, active (StatusId 1) user-tenant, then records
        /// shared user tenants. It then switches the shared identity to the tenant, checks the user
        /// can be read, enables login and sets the default login number. The two saves run while
        /// TenantId is still 0. arequest and sRequest share one AppIdentity object, so setting
        /// TenantId once changes it for both.
        /// </summary>
        private async Task<ActionResponse> RegisterContactTenantAsync(String UserName, Int64 TenantId)
        {
            var identityManager = DependencyConfig.Resolve<IIdentityManager>();
            var identity = new AppIdentity("", 0);
            var arequest = new ActionRequest { Identity = identity };
            var sRequest = new SelectRequest { Identity = identity };


            var usertenantreq = new Common.Requests.UserTenant
            {
                EllanoId = UserName,
                TenantId = TenantId,
                StatusId = 1,
                IsDefault = true
            };

            //save user tenants
            await _commonManager.SaveUserTenantAsync(arequest, usertenantreq);
            // Runs after the direct link is saved and uses the same blank-identity request.
            await _commonManager.SaveSharedUserTenantsAsync(arequest, TenantId, UserName);

            identity.TenantId = TenantId;
            // From here on every call runs with the tenant set on the identity, because the
            // assignment above changed the shared object.
            var contact = await _userManager.GetUserAsync(sRequest, UserName);
            if (contact == null)
            {
                return ActionResponse.CreateErrorResponse("", "There is an error while registering!");
            }
            arequest.Identity.TenantId = TenantId;
            // Login enabling and the default login number both use the tenant-scoped request. The
            // number is set after login is enabled.
            await identityManager.EnableLoginAsync(arequest, UserName);

            await identityManager.SetDefaultLoginNumberAsync(arequest, UserName);
            return ActionResponse.CreateSuccessResponse("User Registered Successfully");
        }


        /// <summary>
        /// Sends one kind of code depending on the flags in the body. AppUrl is taken from the Host
        /// header before any call. The flags are checked in the order signup, forgot password,
        /// register. When more than one is set, each matching call runs and the last one's value is
        /// returned. With no flag set, 0 is returned.
        /// </summary>
        [HttpPost]
        [Route("Account/SendOtp")]
        public async Task<long> SendOtpAsync([FromBody] Common.Requests.Otp obj)
        {
            var actionRequest = GetActionRequestWithEmptyIdentity();
            actionRequest.Identity.AppUrl = HttpContext.Request.Host.ToString();
            long EncryptedOtp = 0;
            if (obj.IsSignup)
            {
                // Signup refreshes the default setting providers before sending, so the send sees
                // current settings.
                await _commonManager.RefreshDefaultSettingProvidersAsync(actionRequest);
                EncryptedOtp = await _userManager.SendOtpAsync(actionRequest, obj);
            }

            if (obj.IsForgotPswd)
            {
                EncryptedOtp = await _userManager.SendSecurityCodeAsync(actionRequest, obj);
            }

            if (obj.IsRegisterUser)
                EncryptedOtp = await _userManager.SendRegistrationOtpAsync(actionRequest, obj);

            return EncryptedOtp;
        }

        /// <summary>
        /// Passes the OTP body (bound from the body under ApiController) to the user manager with
        /// an empty identity, and returns its typed response unchanged.
        /// </summary>
        [HttpPost]
        [Route("Account/VerifyOtp")]
        public async Task<ActionResponse<Common.Infos.Otp>> VerifyOtpAsync(Common.Requests.Otp otpObj)
        {
            var request = GetActionRequestWithEmptyIdentity();
            return await _userManager.VerifyOtpAsync(request, otpObj);
        }

        /// <summary>
        /// Validates the body first and stops on any validation error. The password manager call
        /// only runs for a valid request. Both error paths forward the code and the Errors
        /// collection.
        /// </summary>
        [HttpPost]
        [Route("Account/UpdatePassword")]
        public async Task<ActionResponse> UpdatePasswordAsync([FromBody] UpdatePassword obj)
        {
            ActionRequest actionRequest = GetActionRequestWithEmptyIdentity();
            var validatereq = await obj.ValidateAsync(actionRequest);
            if (validatereq.Status == ResponseStatus.Error)
            {
                return ActionResponse.CreateErrorResponse(validatereq.Code, validatereq.Errors);
            }
            var result = await _userManager.UpdatePasswordAsync(actionRequest, obj);
            if (result.Status == ResponseStatus.Error)
            {
                return ActionResponse.CreateErrorResponse(result.Code, result.Errors);
            }
            return ActionResponse.CreateSuccessResponse("Password Updated Successfully");
        }

        /// <summary>
        /// Reports "Lock" or "UnLock" from the user's LockOutEnabled flag, and null when no user
        /// has that name. The lookup runs with a blank identity.
        /// </summary>
        [HttpPost]
        [Route("Account/ValidateLockStatus/UserName/{UserName}")]
        public async Task<string> ValidateUserLockStatus(String UserName)
        {
            var identity = new AppIdentity("", 0);
            var sRequest = new SelectRequest { Identity = identity };
            var result = await _userManager.GetUserAsync(sRequest, UserName);

            if (result.Result != null)
            {
                if (result.Result.LockOutEnabled)
                {
                    return "Lock";
                }
                else
                {
                    return "UnLock";
                }

            }
            return null;
        }

        /// <summary>
        /// Admin-only. The caller is checked, but the lock change itself runs under a blank
        /// identity, not the admin's. Manager errors keep their code and Errors.
        /// </summary>
        [HttpPost]
        [Route("Account/UserName/{UserName}/ChangeLockStatus")]
        public async Task<ActionResponse> ChangeUserLockStatus(String UserName)
        {
            var callerIdentity = await GetIdentityAsync();
            if (callerIdentity == null || !callerIdentity.IsAdmin)
                return ActionResponse.CreateErrorResponse("500", "Invalid authentication");
            var identity = new AppIdentity("", 0);
            var ActionRequest = new ActionRequest { Identity = identity };
            var result = await _userManager.ChangeUserLockStatusAsync(ActionRequest, UserName);
            if (result.Status == ResponseStatus.Error)
            {
                return ActionResponse.CreateErrorResponse(result.Code, result.Errors);
            }
            return ActionResponse.CreateSuccessResponse("User LockStatus Changed Successfully");
        }

        /// <summary>
        /// Copies a membership user, found by model.UserId with the caller's request, into a common
        /// user record. FirstName and LastName both take the membership UserName, and UserId is
        /// reset to 0 so the save creates a new row. A new record goes through RegisterUserAsync,
        /// and the membership user is then updated with the resulting EllanoId. If a common user
        /// already exists, only the password is updated and "User Already Exists!" is returned.
        /// </summary>
        [HttpPost]
        [Route("Account/Register")]
        public async Task<ActionResponse> RegisterAsync(Common.Requests.User model)
        {
            var request = await GetActionRequestAsync();
            var sRequest = await GetSelectRequestAsync();
            var userid = model.UserId;
            var data = await _membershipManager.GetUserAsync(sRequest, model.UserId);
            var identity = new AppIdentity("", 0);
            // The existence check in the common store runs with a blank identity, not the
            // caller's.
            sRequest.Identity = identity;
            var UserInfo = await _userManager.GetUserAsync(sRequest, data.Result.EllanoId);
            if (UserInfo.Result == null)
            {
                model.UserName = data.Result.EllanoId;
            }
            else
            {
                model.UserName = data.Result.EllanoId;
            }
            sRequest.Identity = await GetIdentityAsync();
            model.Email = data.Result.EmailAddress;
            model.FirstName = data.Result.UserName;
            model.LastName = data.Result.UserName;
            model.UserId = 0;
            model.ContactNumber = data.Result.PhoneNumber;
            if (UserInfo.Result == null)
            {

                var registerdata = await RegisterUserAsync(model);
                // RegisterUserAsync carries the saved user as an object in Result, so it is cast
                // back to read the EllanoId assigned on save.
                string EllanoId = ((Common.Infos.User)registerdata.Result).EllanoId;
                var cmnregisterdata = await _membershipManager.UpdateUserAsync(request, userid, EllanoId);
                return ActionResponse.CreateSuccessResponse("User Registered Successfully", cmnregisterdata);
            }
            else
            {
                // The password update result is not inspected. This path returns the "User Already
                // Exists!" error either way.
                var passwordobj = new UpdatePassword(data.Result.UserName, model.Password, data.Result.EllanoId);
                passwordobj.UserName = data.Result.EllanoId;
                var result = await UpdatePasswordAsync(passwordobj);
                return ActionResponse.CreateErrorResponse("", "User Already Exists!");

            }
        }

        /// <summary>
        /// Creates a login user from a contact form when model.UserId is not yet a user. The new
        /// user has email confirmed, phone unconfirmed, two-factor off and the lock off. The user
        /// is read back by name and login is enabled in model.TenantId. With a tenant and a
        /// successful save, it also links the tenant and copies the identity manager's email and
        /// phone as the default login pair.
        /// </summary>
        [Route("account/contactregister")]
        [HttpPost]
        public async Task<ActionResponse> ContactRegisterAsync([FromBody] ContactRegister model)
        {
            var identityManager = DependencyConfig.Resolve<IIdentityManager>();
            var ActionRequest = GetActionRequestWithEmptyIdentity();
            var sRequest = GetSelectRequestWithEmptyIdentity();
            // The existence check uses model.UserId, while the read-back after saving uses
            // model.UserName.
            var userInfo = await _userManager.GetUserAsync(sRequest, model.UserId);
            if (ModelState.IsValid)
            {
                if (userInfo.Result == null)
                {
                    var user = new Common.Requests.User(model.ContactNumber, model.UserName, model.Password, 0)
                    {
                        Email = model.Email,
                        EmailConfirmed = true,
                        ContactNumberConfirmed = false,
                        TwoFactorEnabled = false,
                        LockOutEnabled = false
                    };
                    var saveuser = await _userManager.SaveUserAsync(ActionRequest, user);

                    var contact = await _userManager.GetUserAsync(sRequest, model.UserName);
                    if (contact == null || contact.Result == null)
                    {
                        return ActionResponse.CreateErrorResponse("", "There is an error while registering!");
                    }
                    // The tenant is set on the shared identity before enabling login, so the login
                    // is enabled in that tenant.
                    ActionRequest.Identity.TenantId = model.TenantId;
                    await identityManager.EnableLoginAsync(ActionRequest, contact.Result.EllanoId);
                    if (saveuser.Result != null && model.TenantId != 0)
                    {
                        await RegisterContactTenantAsync(model.UserName, model.TenantId);
                        //set default emailaddress and default phone number for login contact.
                        var userData = await identityManager.GetUserAsync(sRequest, model.UserName);
                        // Runs after RegisterContactTenantAsync, so the identity manager reads the
                        // user with the tenant link already in place.
                        await identityManager.ChangeDefaultLoginEmailAndPhoneAsync(ActionRequest, userData.Result.UserId, userData.Result.EmailAddress, userData.Result.PhoneNumber);
                    }

                    var registeredContact = await _userManager.GetUserAsync(sRequest, model.UserName);

                }
                else
                {
                    ModelState.AddModelError(string.Empty, "User already exist");
                    return ActionResponse.CreateErrorResponse("", "User already exist");
                }
            }
            return ActionResponse.CreateSuccessResponse("Registration successful");
        }

        /// <summary>
        /// Returns support user data for an EllanoId, under a blank identity.
        /// </summary>
        [HttpGet]
        [Route("Account/GetSupportUsers/ellanoid/{ellanoid}")]
        public async Task<SelectResponse<Common.Infos.SupportUser>> GetSupportUsersAsync(String ellanoid)
        {
            var identity = new AppIdentity("", 0);
            var srequest = new SelectRequest { Identity = identity };
            return await _commonManager.GetSupportUsersAsync(srequest, ellanoid);
        }

        /// <summary>
        /// Looks up the link between a tenant and an EllanoId through the common manager, under a
        /// blank identity.
        /// </summary>
        [HttpGet]
        [Route("Account/GetUserTenantsNew/Tenantid/{Tenantid}/Ellanoid/{Ellanoid}")]
        public async Task<SelectResponse<Common.Infos.UserTenant>> GetUserTenantsNewAsync(long tenantid, string ellanoid)
        {
            var identity = new AppIdentity("", 0);
            var srequest = new SelectRequest { Identity = identity };
            return await _commonManager.GetUserTenantsNewAsync(srequest, tenantid, ellanoid);
        }

        /// <summary>
        /// Same response handling as RegisterTenantAsync, but the common manager allocates an
        /// existing empty tenant rather than registering a new one.
        /// </summary>
        [HttpPost]
        [Route("Account/AllocateEmptyTenantAsync")]
        public async Task<ActionResponse<Tenant>> AllocateEmptyTenantAsync([FromBody] RegisterTenantUser obj)
        {
            var request = GetActionRequestWithEmptyIdentity();
            ActionResponse result = await _commonManager.AllocateEmptyTenantForTryNowAsync(request, obj);

            if (result.Status == ResponseStatus.Error)
            {
                return ActionResponse<Tenant>.CreateErrorResponse(result.Code, result.Message);
            }
            else
            {
                return ActionResponse<Tenant>.CreateSuccessResponse("Tenant Created Successfully", null);
            }
        }

        //Get Domain Settings
        [HttpGet]
        [Route("Account/Domain")]
        public async Task<SelectResponse<List<Domainsettings>>> GetDomainSettingsSafeAsync()
        {
            // Returns the domain settings for the request's Host value (host plus port when
            // present), caching them in the static Domains list. The lookup happens under _lock.
            // FindAll copies matches into a new list, so callers never hold the cached list
            // itself. On a miss, the manager fetches outside the lock, because awaits cannot run
            // inside it, and the result is appended under the lock. A fetch that returns an empty
            // list adds nothing, so that host is fetched again on the next request.
            var identity = new AppIdentity("", 0);
            var srequest = new SelectRequest { Identity = identity };

            string domainUrl = this.Request.Host.Value;

            // Null marks a cache miss. An empty list is never stored here, because FindIndex has
            // already found at least one match before FindAll runs.
            List<Domainsettings>? domainSettings;
            lock (_lock)
            {
                var domainIndex = Domains.FindIndex(x => x.DomainUrl == domainUrl);
                if (domainIndex == -1)
                {
                    domainSettings = null;
                }
                else
                {
                    domainSettings = Domains.FindAll(x => x.DomainUrl == domainUrl);
                }
            }

            if (domainSettings == null)
            {
                var data = await _commonManager.GetDomainSettingsAsync(srequest, domainUrl);
                lock (_lock)
                {
                    // Appends every setting row returned for the host, so later requests for it
                    // take the cached branch.
                    Domains.AddRange(data.Result);
                }

                return new SelectResponse<List<Domainsettings>>
                {
                    Result = data.Result
                };
            }
            else
            {
                return new SelectResponse<List<Domainsettings>>
                {
                    Result = domainSettings
                };
            }
        }


        /// <summary>
        /// Uses the same static Domains cache and fetch as GetDomainSettingsSafeAsync. On a hit,
        /// the matching entries are copied into a fresh list before returning.
        /// </summary>
        [HttpGet]
        [Route("Account/Domain_old")]
        public async Task<SelectResponse<List<Domainsettings>>> GetDomainLoadJs_old()
        {
            var identity = new AppIdentity("", 0);
            var srequest = new SelectRequest { Identity = identity };

            string domainUrl = this.Request.Host.Value;
            var domainIndex = Domains.FindIndex(x => x.DomainUrl == domainUrl);
            var data = new SelectResponse<List<Domainsettings>>();
            if (domainIndex == -1)
            {
                data = await _commonManager.GetDomainSettingsAsync(srequest, domainUrl);
                Domains.AddRange(data.Result);
            }
            else
            {
                data.Result = new List<Domainsettings>();
                var loadedDomains = Domains.FindAll(x => x.DomainUrl == domainUrl);
                data.Result.AddRange(loadedDomains);
            }


            return new SelectResponse<List<Domainsettings>>
            {
                Result = data.Result
            };
        }


        /// <summary>
        /// Builds a readable device label from the User-Agent, used when registering a session.
        /// Device type names are joined with no separator, then browser, model, OS and brand are
        /// each appended after ", " when non-empty. Example: a desktop Chrome on Windows 10 with no
        /// model or brand gives "Desktop, Chrome, Windows 10". Any exception, such as an empty
        /// Matches list, is swallowed, and the label built so far is returned, usually empty.
        /// </summary>
        private string GetDeviceName()
        {
            var deviceName = string.Empty;

            try
            {
                // DeviceHelper derives from the DeviceDetector library class. -1 is that library's
                // setting for no version truncation, so full version numbers reach the label.
                Core.Helpers.DeviceHelper.SetVersionTruncation(-1);
                var dd = new Core.Helpers.DeviceHelper(HttpContext.Request.Headers["User-Agent"]);
                dd.SetCache(new DeviceDetectorNET.Cache.DictionaryCache());
                dd.DiscardBotInformation(true);
                // With bot detection skipped, the library does not classify the agent as a bot, so
                // the label branch is the one normally taken.
                dd.SkipBotDetection(true);
                dd.Parse();

                if (dd.IsBot())
                {
                    var botInfo = dd.GetBot();
                }
                else
                {
                    var BrowserName = dd.GetClient().Matches[0].Name;
                    // The OS part is the name, a space, then the version. It stays non-empty even
                    // without a version, so it is always appended when a match exists.
                    var deviceOs = dd.GetOs().Matches[0].Name + " " + dd.GetOs().Matches[0].Version;
                    var devicemodelname = dd.GetModel();
                    var devicebrandname = dd.GetBrandName();
                    var IsMobileDevice = dd.IsMobile();
                    var IsDesktop = dd.IsDesktop();
                    var IsTablet = dd.IsTablet();
                    int devicetype = 0;
                    bool IsMobile = false;
                    // The checks are independent. An agent reported as both mobile and tablet
                    // produces "MobileTablet".
                    if (IsMobileDevice)
                    {
                        devicetype = (int)DeviceTypes.Mobile;
                        IsMobile = true;
                        deviceName += DeviceTypes.Mobile.ToString();
                    }
                    if (IsTablet)
                    {
                        devicetype = (int)DeviceTypes.Tablet;
                        IsMobile = true;
                        deviceName += DeviceTypes.Tablet.ToString();
                    }
                    if (IsDesktop)
                    {
                        devicetype = (int)DeviceTypes.Desktop;
                        deviceName += DeviceTypes.Desktop.ToString();
                    }

                    Device devicerequest = new Device()
                    {
                        BrowserName = BrowserName,
                        DeviceModelName = devicemodelname,
                        DeviceTypeId = devicetype,
                        OsName = deviceOs,
                        DeviceBrandName = devicebrandname,
                        IsMobileApp = IsMobile
                    };

                    if (!string.IsNullOrEmpty(BrowserName)) deviceName = deviceName + ", " + BrowserName;
                    if (!string.IsNullOrEmpty(devicemodelname)) deviceName = deviceName + ", " + devicemodelname;
                    if (!string.IsNullOrEmpty(deviceOs)) deviceName = deviceName + ", " + deviceOs;
                    if (!string.IsNullOrEmpty(devicebrandname)) deviceName = deviceName + ", " + devicebrandname;
                }

            }
            catch (Exception)
            {

            }
            return deviceName;
        }

        /// <summary>
        /// Records the requesting device for a signed-in identity and ties the device id to the
        /// session in IdentityRegistry. The User-Agent is parsed as in GetDeviceName. A Device is
        /// built and found or created through the device manager under the caller's identity. A
        /// null identity returns at once. Any exception is written to the error log through the
        /// rule manager and not rethrown, so sign-in continues.
        /// </summary>
        private async Task AddRequestDeviceAsync(AppIdentity identity)
        {
            if (identity == null) return;
            var _rulesManager = DependencyConfig.Resolve<IRuleManager>();
            DeviceDetector dd = null;
            try
            {
                Core.Helpers.DeviceHelper.SetVersionTruncation(-1);
                dd = new Core.Helpers.DeviceHelper(HttpContext.Request.Headers["User-Agent"]);
                dd.SetCache(new DeviceDetectorNET.Cache.DictionaryCache());
                dd.DiscardBotInformation(true);
                dd.SkipBotDetection(true);
                dd.Parse();

                if (dd.IsBot())
                {
                    var botInfo = dd.GetBot();
                }
                else
                {
                    var devicemanager = DependencyConfig.Resolve<IDeviceManager>();
                    var BrowserName = dd.GetClient().Matches[0].Name;
                    var deviceOs = dd.GetOs().Matches[0].Name + " " + dd.GetOs().Matches[0].Version;
                    var devicemodelname = dd.GetModel();
                    var devicebrandname = dd.GetBrandName();
                    var IsMobileDevice = dd.IsMobile();
                    var IsDesktop = dd.IsDesktop();
                    var IsTablet = dd.IsTablet();
                    int devicetype = 0;
                    bool IsMobile = false;
                    // Later checks override earlier ones: Desktop beats Tablet, which beats
                    // Mobile. IsMobileApp stays true once mobile or tablet is seen. Example: a
                    // tablet also reported as mobile gets DeviceTypeId Tablet and IsMobileApp
                    // true.
                    if (IsMobileDevice)
                    {
                        devicetype = (int)DeviceTypes.Mobile;
                        IsMobile = true;
                    }
                    if (IsTablet)
                    {
                        devicetype = (int)DeviceTypes.Tablet;
                        IsMobile = true;
                    }
                    if (IsDesktop)
                    {
                        devicetype = (int)DeviceTypes.Desktop;
                    }

                    var arequest = new ActionRequest { Identity = identity };
                    Device devicerequest = new Device()
                    {
                        BrowserName = BrowserName,
                        DeviceModelName = devicemodelname,
                        DeviceTypeId = devicetype,
                        OsName = deviceOs,
                        DeviceBrandName = devicebrandname,
                        IsMobileApp = IsMobile
                    };

                    var devicedetails = await devicemanager.GetOrCreateDeviceAsync(arequest, devicerequest);
                    if (devicedetails != null)
                    {
                        // Links the stored device to this session id, so later lookups by session
                        // can find the device.
                        IdentityRegistry.AddIdentityDeviceId(identity.SessionId, devicedetails.Result.DeviceId);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error log carries the failure's message, source and stack trace plus the
                // identity as text, under the caller's identity.
                var arequest = new ActionRequest { Identity = identity };
                var errorlog = new ErrorLog();
                errorlog.ErrorMessage = "Error While Saving Device";
                errorlog.StackTrace = ex.StackTrace;
                errorlog.Source = ex.Source;
                errorlog.Message = ex.Message;
                errorlog.Identity = arequest.Identity != null ? arequest.Identity.ToString() : "";
                await _rulesManager.SaveErrorLogAsync(arequest, errorlog);
            }
        }
        /// <summary>
        /// Saves a support user through the common manager under a blank identity, and returns its
        /// response.
        /// </summary>
        [HttpPost]
        [Route("Account/SaveSupportUser")]
        public async Task<ActionResponse<Common.Infos.SupportUser>> SaveSupportUserAsync(Common.Requests.SupportUser obj)
        {
            var identity = new AppIdentity("", 0);
            var request = new ActionRequest { Identity = identity };
            return await _commonManager.SaveSupportUsersAsync(request, obj);
        }

        /// <summary>
        /// Fetches the support user tied to a session id under a blank identity. The manager's
        /// response, null included, is returned as-is.
        /// </summary>
        [HttpGet]
        [Route("Account/GetSupportUserSession/SessionId/{SessionId}")]
        public async Task<SelectResponse<Common.Infos.SupportUser>> GetSupportUserSessionAsync(String SessionId)
        {
            var identity = new AppIdentity("", 0);
            var srequest = new SelectRequest { Identity = identity };
            var result = await _commonManager.GetSupportUserAsync(srequest, SessionId);

            if (result != null)
            {
                return result;
            }
            return null;
        }


        /// <summary>
        /// Tenant-specific anonymous login. A null identity from the user manager becomes a "417"
        /// error.
        /// </summary>
        [HttpPost]
        [Route("Account/SupportAnonymousLoginAsync/{Tenantid}")]
        public async Task<ActionResponse<AppIdentity>> SupportAnonymousLoginAsync(long Tenantid)
        {
            var anonymousidentity = await _userManager.GenerateIdentityForAnonymousUserAsync(Tenantid);
            if (anonymousidentity != null) return ActionResponse<AppIdentity>.CreateSuccessResponse("Login Success", anonymousidentity);
            else return ActionResponse<AppIdentity>.CreateErrorResponse("417", "Anonymous User does not exists");
        }

        /// <summary>
        /// Switches the caller's session to or from secondary data. The request copies the
        /// identity's current SecDataEnabled flag so the manager knows the present mode. Callers
        /// without an identity get code "500".
        /// </summary>
        [HttpGet]
        [Route("Account/SwitchtoSecondary/Enable/{enable}")]
        public async Task<ActionResponse<AppIdentity>> SwitchToSecondaryAsync(Boolean enable)
        {
            var identity = await GetIdentityAsync();
            if (identity == null) return ActionResponse<AppIdentity>.CreateErrorResponse("500", "Invalida authentication");

            var arequest = new ActionRequest
            {
                IsSecDataEnabled = identity.SecDataEnabled,
                Identity = identity
            };

            return await _userManager.SwitchToSecDataAsync(arequest, enable);
        }

        /// <summary>
        /// Switches the caller to another tenant through the user manager. The request carries the
        /// current secondary-data flag, as in SwitchToSecondaryAsync.
        /// </summary>
        [HttpGet]
        [Route("Account/SwitchtoTenant/{tenantid}")]
        public async Task<ActionResponse<AppIdentity>> SwitchToTenantAsync(long tenantid)
        {
            var identity = await GetIdentityAsync();
            if (identity == null) return ActionResponse<AppIdentity>.CreateErrorResponse("500", "Invalida authentication");

            var arequest = new ActionRequest
            {
                IsSecDataEnabled = identity.SecDataEnabled,
                Identity = identity
            };
            return await _userManager.SwitchToTenantAsync(arequest, tenantid);
        }

        /// <summary>
        /// Runs a named refresh through Execute with the caller's request. A missing request is
        /// reported as an authentication error.
        /// </summary>
        [HttpGet]
        [Route("Account/Refresh/{RefreshType}")]
        public async Task<ActionResponse> RefreshAsync(String RefreshType)
        {
            var areq = await GetActionRequestAsync();
            if (areq == null) return ActionResponse.CreateErrorResponse("500", "Invalid authentication");

            var _execute = new Execute();
            return await _execute.RefreshAsync(areq, RefreshType);
        }

        /// <summary>
        /// Import without a concurrency value or cluster code, which passes 0 and null to the full
        /// overload.
        /// </summary>
        [HttpPost]
        [Route("Account/Import/{ProviderType}")]
        public async Task<ActionResponse> ImportAsync(String ProviderType)
        {
            return await ImportAsync(ProviderType, 0, null);
        }

        /// <summary>
        /// Import with a concurrency value and no cluster code.
        /// </summary>
        [HttpPost]
        [Route("Account/Import/{ProviderType}/conc/{conc}")]
        public async Task<ActionResponse> ImportAsync(String ProviderType, Int32 conc)
        {
            return await ImportAsync(ProviderType, conc, null);
        }

        /// <summary>
        /// Imports the first uploaded file for the caller's tenant. The file is saved under the
        /// tenant, its file info is read back, and both are handed to Execute with the provider
        /// type, concurrency value and cluster code. A request without form content gets "417 File
        /// Not Found".
        /// </summary>
        [HttpPost]
        [Route("Account/Import/{ProviderType}/conc/{conc}/clustercode/{ClusterCode}")]
        public async Task<ActionResponse> ImportAsync(String ProviderType, Int32 conc, String ClusterCode)
        {
            var identity = await GetIdentityAsync();
            if (identity == null) return ActionResponse.CreateErrorResponse("500", "Invalid authentication");

            var arequest = new ActionRequest
            {
                IsSecDataEnabled = identity.SecDataEnabled,
                Identity = identity
            };

            var _fileHelper = DependencyConfig.Resolve<IFileHelper>();
            if (HttpContext.Request.HasFormContentType)
            {
                var filepath = await _fileHelper.SaveFileFromFormAsync(HttpContext.Request.Form.Files[0], arequest.Identity.TenantId);
                var fileInfo = await _fileHelper.GetFileInfoAsync(filepath);

                var _execute = new Execute();
                return await _execute.ImportAsync(arequest, ProviderType, fileInfo, conc, ClusterCode);
            }
            return ActionResponse.CreateErrorResponse("417", "File Not Found");
        }

        /// <summary>
        /// Lists tenants the caller can switch to, reduced to id and name. A null or empty manager
        /// result gives an empty list, and the reported count always equals the list length.
        /// </summary>
        [HttpGet]
        [Route("Account/Tenants/GetSharedTenants")]
        public async Task<SelectResponse<List<Tenant>>> GetSharedTenantsAsync()
        {
            List<Tenant> modelList = new List<Tenant>();
            var request = await GetSelectRequestAsync();

            var sharedtenantsres = await _commonManager.GetSharedTenantsToSwitchAsync(request, request.Identity.EllanoId);
            var res = sharedtenantsres.Result?.ToList();
            if (res != null)
            {
                if (res.Count > 0)
                    modelList = res.Select(info => new Tenant { TenantId = info.TenantId, TenantName = info.TenantName }).ToList();
            }

            return SelectResponse<List<Tenant>>.CreateSuccessResponse("Connected Tenants ", modelList, modelList.Count);
        }

        /// <summary>
        /// Returns success with true and a count of 1. It does no work beyond passing whatever
        /// checks the pipeline runs before the action.
        /// </summary>
        [HttpGet]
        [Route("Account/keepalive")]
        public async Task<SelectResponse<bool>> KeepAliveAsync()
        {
            return SelectResponse<bool>.CreateSuccessResponse("Success", true, 1);
        }

        /// <summary>
        /// Checks each connected tenant of the caller by generating an admin identity for it. A
        /// tenant id is collected, followed by a comma, when the identity is null, is not admin, or
        /// the attempt throws. Example: tenants 5, 7 and 9, where 7 gives a non-admin identity and
        /// 9 throws, produce "7,9,". When every tenant passes, the result is an empty string.
        /// </summary>
        [HttpGet]
        [Route("account/tenants/validatechildtenants")]
        public async Task<string> ValidateCildTenantsAsync()
        {
            string res = "";
            var srquest = await GetSelectRequestAsync();
            ICommonManager commonmanager = DependencyConfig.Resolve<ICommonManager>();
            var childTenantsRes = await commonmanager.GetConnectedTenantsAsync(srquest);
            var childTenants = childTenantsRes.Result;
            var _userMnager = DependencyConfig.Resolve<IUserManager>();

            foreach (var childtenant in childTenants)
            {
                try
                {
                    var identity = await _userMnager.GenerateAdminAuthenticationAsync(childtenant.TenantId);
                    if (identity != null)
                    {
                        if (!identity.IsAdmin) res += childtenant.TenantId + ",";
                    }
                    else res += childtenant.TenantId + ",";
                }
                catch (Exception)
                {
                    res += childtenant.TenantId + ",";
                }
            }

            return res;
        }

        /// <summary>
        /// Creates an organization for firmname, a point-of-contact user for it, a tag link and a
        /// login user in one request. It runs as the tenant's admin inside a transaction. Providers
        /// are chosen by matching the ControllerClass of the OrganizationPre and SpocPre rule form
        /// actions. The organization provider's "organizationid" output becomes the org id, and the
        /// contact provider's "userid1" output is the user given the "Contact Admin" role. Any
        /// exception rolls back and returns "Error While Creating Contact".
        /// </summary>
        [HttpGet]
        [Route("Account/registercontact/{contactname}/{phonenumber}/{emailaddress}/{tagname}/{tenantid}/{password}/{firmname}")]
        public async Task<ActionResponse> RegisterContactAsync(string contactname, long phonenumber, string emailaddress, string tagname, long tenantid, string password, string firmname)
        {

            // Route segments cannot carry "/", so tag names arrive with "|" in its place and are
            // restored here.
            tagname = tagname.Replace("|", "/");
            AppIdentity identity = new AppIdentity("", 0);
            var srequest_common = new SelectRequest { Identity = identity };
            srequest_common.Identity.TenantId = 0;
            string checkemail = "";
            IUserManager userManager = DependencyConfig.Resolve<IUserManager>();
            // A missing email, sent as "null" or empty, is replaced by a new GUID so the email
            // half of the duplicate check cannot match a stored address. Only the phone number is
            // then compared.
            if (emailaddress == "null" || emailaddress == "") checkemail = Guid.NewGuid().ToString(); else

            { checkemail = emailaddress; }

            var datads = await userManager.GetUserByPhoneorMailAsync(srequest_common, phonenumber.ToString(), checkemail);
            // A successful lookup means a user already has this phone or email, so nothing is
            // created.
            if (datads.Status == ResponseStatus.Success)
            {
                return ActionResponse.CreateErrorResponse("3", "PhoneNumber Or Email Already Exists");

            }

            // From here on the work runs as the tenant admin. srequest_common still holds the
            // first blank identity with TenantId 0, and the later common-store lookup uses it.
            identity = await _userManager.GenerateAdminAuthenticationAsync(tenantid);

            var arequest = new ActionRequest { Identity = identity };
            using (var tans = await arequest.BeginTransactionAsync())
            {
                try
                {
                    var srequest = SelectRequest.FromRequest(arequest);
                    IFormManager formManager = DependencyConfig.Resolve<IFormManager>();
                    List<IFormActionProvider> formactiondata = formManager.GetActionProvidersAsync();
                    var formdatadata = await formManager.GetruleFormActionAsync(srequest, "OrganizationPre");
                    var controlClassname = formdatadata.Result.ControllerClass.ToString();

                    var spocformdatadata = await formManager.GetruleFormActionAsync(srequest, "SpocPre");
                    var spoccontrolClassname = spocformdatadata.Result.ControllerClass.ToString();
                    // A provider is picked when its ControllerClass text equals the one configured
                    // on the rule form action. No match leaves the provider null.
                    var providerObj = formactiondata.Where(x => x.ControllerClass.ToString() == controlClassname).Select(x => x).FirstOrDefault();
                    var spocproviderObj = formactiondata.Where(x => x.ControllerClass.ToString() == spoccontrolClassname).Select(x => x).FirstOrDefault();
                    if (providerObj != null)
                    {
                        IDictionary<string, object> obj = new ExpandoObject();
                        obj.Add("organizationtypeid", 1);
                        // For the organization both organizationid and contactname carry the firm
                        // name. The contact fields stay blank because contact details belong to
                        // the point-of-contact record.
                        obj.Add("organizationid", firmname);
                        obj.Add("contactname", firmname);
                        obj.Add("defaultemailid", "");
                        obj.Add("defaultnumberid", "");
                        obj.Add("phonenumber", "");
                        obj.Add("emailaddress", "");
                        obj.Add("cin", "");
                        ITagManager tagmanager = DependencyConfig.Resolve<ITagManager>();
                        IFormManager formmanager = DependencyConfig.Resolve<IFormManager>();
                        long defaultPkValue = Convert.ToInt64(0);
                        var formresult = await formmanager.GetFormAsync(srequest, "Galmelio_crm__CreateRetailer");
                        // The form and the tag are both checked before any provider runs. A
                        // missing one rolls back and ends with code "3".
                        if (formresult.Result == null)
                        {
                            if (tans.StartedLocal) await arequest.RollbackTransactionAsync();
                            return ActionResponse.CreateErrorResponse("3", "Retailer Form Is Found Please Check In Admin");
                        }
                        //saveretailer
                        var taginfo = await tagmanager.GetTagAsync(srequest, tagname);
                        if (taginfo.Result == null)
                        {
                            if (tans.StartedLocal) await arequest.RollbackTransactionAsync();
                            return ActionResponse.CreateErrorResponse("3", "Tags Are Not Found Please Check In Admin");
                        }
                        var obj1 = new FormActionProviderObject
                        {
                            FormId = formresult.Result.FormId,
                            RequestObject = obj as ExpandoObject,
                            DocParametersList = null,
                            DefaultPKValue = defaultPkValue,
                            IdValue = formresult.Result.FormId,
                            InstalledAppId = 0
                        };
                        var controlResult = await providerObj.ExecuteAsync(arequest, obj1);
                        IDictionary<string, object> controldata = controlResult.Result.Obj;//save retailor 
                        //get orgid 
                        //savespoc
                        long orgid = Convert.ToInt64(controldata["organizationid"].ToString());
                        ActionResponse<FormActionResponse> spoccontrolResult = new ActionResponse<FormActionResponse>();
                        if (spocproviderObj != null)
                        {
                            IDictionary<string, object> spocobj = new ExpandoObject();
                            spocobj.Add("organizationtypeid", 1);
                            spocobj.Add("organizationid", contactname);
                            spocobj.Add("contactname", contactname);
                            spocobj.Add("defaultemailid", emailaddress);
                            spocobj.Add("defaultnumberid", phonenumber);
                            spocobj.Add("phonenumber", phonenumber);
                            spocobj.Add("emailaddress", emailaddress);
                            // orgid links the contact to the organization just created in the same
                            // transaction.
                            spocobj.Add("orgid", orgid);
                            var spocobj1 = new FormActionProviderObject
                            {
                                RequestObject = spocobj as ExpandoObject,
                                DocParametersList = null,
                                DefaultPKValue = defaultPkValue,
                                IdValue = null,
                                InstalledAppId = 0
                            };


                            spoccontrolResult = await spocproviderObj.ExecuteAsync(arequest, spocobj1);
                            if (spoccontrolResult.Status == ResponseStatus.Error)
                            {
                                if (tans.StartedLocal) await arequest.RollbackTransactionAsync();
                                return ActionResponse.CreateErrorResponse("3", "PhoneNumber Or Email Already Exists");
                            }
                        }
                        IDictionary<string, object> spoccontroldata = spoccontrolResult.Result.Obj; //save spoc
                        Forms.Requests.TagItem tagitem = new Forms.Requests.TagItem();
                        var usermanager = DependencyConfig.Resolve<IUserManager>();


                        // userid1 from the contact provider's output is the membership user id. It
                        // receives the role here and the login registration below.
                        long idd = Convert.ToInt64(spoccontroldata["userid1"].ToString());

                        await _identityManager.AssignRoleAsync(arequest, "Contact Admin", idd);

                        tagitem.RefId = Convert.ToInt64(controldata["organizationid"].ToString());
                        //save retailor type
                        if (taginfo.Result != null)
                        {
                            tagitem.TagId = taginfo.Result.TagId;
                            var data = await tagmanager.SaveTagItemAsync(arequest, tagitem);
                            // The tag is reloaded by id to get its TagGroupId, and the
                            // organization is then recorded under that group.
                            var tagcategoryid = await tagmanager.GetTagAsync(srequest, tagitem.TagId);

                            var groupWiseTagResult = await tagmanager.SaveGroupWiseTagAsync(arequest, tagcategoryid.Result.TagGroupId, tagitem.RefId);//save responce to organisation

                        }
                        //Save POC
                        if (true)
                        {
                            // Builds the login user from the membership record, as RegisterAsync
                            // does: the EllanoId as user name, the membership name as both first
                            // and last name, and UserId 0 so the save inserts.
                            Common.Requests.User model = new Common.Requests.User("", "", password, tenantid);
                            model.UserId = Convert.ToInt64(spoccontroldata["userid1"].ToString());
                            model.Email = emailaddress;
                            model.TenantId = tenantid;

                            var userid = model.UserId;
                            var data = await _membershipManager.GetUserAsync(srequest, model.UserId);
                            var UserInfo = await _userManager.GetUserAsync(srequest_common, data.Result.EllanoId);
                            if (UserInfo.Result == null)
                            {
                                model.UserName = data.Result.EllanoId;
                            }
                            else
                            {
                                model.UserName = data.Result.EllanoId;
                            }
                            model.Email = data.Result.EmailAddress;
                            model.FirstName = data.Result.UserName;
                            model.LastName = data.Result.UserName;
                            model.UserId = 0;
                            model.ContactNumber = data.Result.PhoneNumber;
                            // The commit happens before RegisterUserAsync. The login user is saved
                            // outside the transaction, and a failure there leaves the organization
                            // and contact in place.
                            if (tans.StartedLocal) await arequest.CommitTransactionAsync();
                            if (UserInfo.Result == null)
                            {

                                var registerdata = await RegisterUserAsync(model);
                                string EllanoId = ((Common.Infos.User)registerdata.Result).EllanoId;

                                var cmnregisterdata = await _membershipManager.UpdateUserAsync(arequest, userid, EllanoId);

                                return ActionResponse.CreateSuccessResponse("User Registered Successfully", cmnregisterdata);
                            }


                        }


                    }
                }
                catch (Exception ex)
                {
                    if (tans.StartedLocal) await arequest.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("3", "Error While Creating Contact");
                }


            }
            // Reached after a commit when the login user already existed, or when no organization
            // provider matched.
            return ActionResponse.CreateSuccessResponse("Customer Created Successfully");

        }
        /// <summary>
        /// Same flow as RegisterContactAsync, with these differences: the contact provider comes
        /// from the SpocPre_Customer rule action, and the role is "Customer Admin". No check for a
        /// missing form is made. The tag is looked up only after both providers have run, and a
        /// missing tag then returns code "1".
        /// </summary>
        [HttpGet]
        [Route("Account/registercustomer/{contactname}/{phonenumber}/{emailaddress}/{tagname}/{tenantid}/{password}/{firmname}")]
        public async Task<ActionResponse> RegisterCustomerAsync(string contactname, long phonenumber, string emailaddress, string tagname, long tenantid, string password, string firmname)
        {


            // Restores "/" in tag names, which arrive with "|" because a slash would split the
            // route.
            tagname = tagname.Replace("|", "/");
            AppIdentity identity = new AppIdentity("", 0);
            var srequest_common = new SelectRequest { Identity = identity };
            srequest_common.Identity.TenantId = 0;
            string checkemail = "";
            IUserManager userManager = DependencyConfig.Resolve<IUserManager>();
            // An absent email becomes a fresh GUID so the duplicate check effectively compares
            // only the phone number.
            if (emailaddress == "null" || emailaddress == "") checkemail = Guid.NewGuid().ToString(); else

            { checkemail = emailaddress; }

            var datads = await userManager.GetUserByPhoneorMailAsync(srequest_common, phonenumber.ToString(), checkemail);
            if (datads.Status == ResponseStatus.Success)
            {
                return ActionResponse.CreateErrorResponse("3", "PhoneNumber Or Email Already Exists");

            }

            // All later work runs as the tenant's admin. The common-store lookup below still uses
            // srequest_common with TenantId 0.
            identity = await _userManager.GenerateAdminAuthenticationAsync(tenantid);

            var arequest = new ActionRequest { Identity = identity };
            using (var tans = await arequest.BeginTransactionAsync())
            {
                try
                {
                    var srequest = SelectRequest.FromRequest(arequest);
                    IFormManager formManager = DependencyConfig.Resolve<IFormManager>();
                    List<IFormActionProvider> formactiondata = formManager.GetActionProvidersAsync();
                    var formdatadata = await formManager.GetruleFormActionAsync(srequest, "OrganizationPre");
                    var controlClassname = formdatadata.Result.ControllerClass.ToString();

                    // The customer flow uses a separate rule form action for the contact provider.
                    var spocformdatadata = await formManager.GetruleFormActionAsync(srequest, "SpocPre_Customer");
                    var spoccontrolClassname = spocformdatadata.Result.ControllerClass.ToString();
                    var providerObj = formactiondata.Where(x => x.ControllerClass.ToString() == controlClassname).Select(x => x).FirstOrDefault();
                    var spocproviderObj = formactiondata.Where(x => x.ControllerClass.ToString() == spoccontrolClassname).Select(x => x).FirstOrDefault();
                    if (providerObj != null)
                    {
                        IDictionary<string, object> obj = new ExpandoObject();
                        obj.Add("organizationtypeid", 1);
                        obj.Add("organizationid", firmname);
                        obj.Add("contactname", firmname);
                        obj.Add("defaultemailid", "");
                        obj.Add("defaultnumberid", "");
                        obj.Add("phonenumber", "");
                        obj.Add("emailaddress", "");
                        obj.Add("cin", "");
                        ITagManager tagmanager = DependencyConfig.Resolve<ITagManager>();
                        IFormManager formmanager = DependencyConfig.Resolve<IFormManager>();
                        long defaultPkValue = Convert.ToInt64(0);
                        var formresult = await formmanager.GetFormAsync(srequest, "Galmelio_Platform_Crm_CreateCustomer");
                        var obj1 = new FormActionProviderObject
                        {
                            FormId = formresult.Result.FormId,
                            RequestObject = obj as ExpandoObject,
                            DocParametersList = null,
                            DefaultPKValue = defaultPkValue,
                            IdValue = formresult.Result.FormId,
                            InstalledAppId = 0
                        };
                        var controlResult = await providerObj.ExecuteAsync(arequest, obj1);
                        IDictionary<string, object> controldata = controlResult.Result.Obj;//save retailor 
                        //get orgid 
                        //savespoc
                        long orgid = Convert.ToInt64(controldata["organizationid"].ToString());
                        ActionResponse<FormActionResponse> spoccontrolResult = new ActionResponse<FormActionResponse>();
                        if (spocproviderObj != null)
                        {
                            IDictionary<string, object> spocobj = new ExpandoObject();
                            spocobj.Add("organizationtypeid", 1);
                            spocobj.Add("organizationid", contactname);
                            spocobj.Add("contactname", contactname);
                            spocobj.Add("defaultemailid", emailaddress);
                            spocobj.Add("defaultnumberid", phonenumber);
                            spocobj.Add("phonenumber", phonenumber);
                            spocobj.Add("emailaddress", emailaddress);
                            spocobj.Add("orgid", orgid);
                            var spocobj1 = new FormActionProviderObject
                            {
                                RequestObject = spocobj as ExpandoObject,
                                DocParametersList = null,
                                DefaultPKValue = defaultPkValue,
                                IdValue = null,
                                InstalledAppId = 0
                            };


                            spoccontrolResult = await spocproviderObj.ExecuteAsync(arequest, spocobj1);
                            if (spoccontrolResult.Status == ResponseStatus.Error)
                            {
                                if (tans.StartedLocal) await arequest.RollbackTransactionAsync();
                                return ActionResponse.CreateErrorResponse("3", "PhoneNumber Or Email Already Exists");
                            }
                        }
                        IDictionary<string, object> spoccontroldata = spoccontrolResult.Result.Obj; //save spoc
                        Forms.Requests.TagItem tagitem = new Forms.Requests.TagItem();
                        var usermanager = DependencyConfig.Resolve<IUserManager>();


                        // The contact provider reports the created membership user id under
                        // userid1. That user gets the customer role.
                        long idd = Convert.ToInt64(spoccontroldata["userid1"].ToString());

                        await _identityManager.AssignRoleAsync(arequest, "Customer Admin", idd);

                        tagitem.RefId = Convert.ToInt64(controldata["organizationid"].ToString());
                        //save retailor type
                        var taginfo = await tagmanager.GetTagAsync(srequest, tagname);
                        if (taginfo.Result != null)
                        {
                            tagitem.TagId = taginfo.Result.TagId;
                            var data = await tagmanager.SaveTagItemAsync(arequest, tagitem);
                            // The tag is reloaded by id to read its TagGroupId, and the
                            // organization is then saved under that group.
                            var tagcategoryid = await tagmanager.GetTagAsync(srequest, tagitem.TagId);
                            var groupWiseTagResult = await tagmanager.SaveGroupWiseTagAsync(arequest, tagcategoryid.Result.TagGroupId, tagitem.RefId);//save responce to organisation
                        }
                        else
                        {
                            return ActionResponse.CreateErrorResponse("1", "Tags Are Not Found Please Check In Admin");
                        }
                        //Save POC
                        if (true)
                        {
                            Common.Requests.User model = new Common.Requests.User("", "", password, tenantid);
                            model.UserId = Convert.ToInt64(spoccontroldata["userid1"].ToString());
                            model.Email = emailaddress;
                            model.TenantId = tenantid;

                            var userid = model.UserId;
                            var data = await _membershipManager.GetUserAsync(srequest, model.UserId);
                            var UserInfo = await _userManager.GetUserAsync(srequest_common, data.Result.EllanoId);
                            if (UserInfo.Result == null)
                            {
                                model.UserName = data.Result.EllanoId;
                            }
                            else
                            {
                                model.UserName = data.Result.EllanoId;
                            }
                            model.Email = data.Result.EmailAddress;
                            model.FirstName = data.Result.UserName;
                            model.LastName = data.Result.UserName;
                            model.UserId = 0;
                            model.ContactNumber = data.Result.PhoneNumber;
                            // The commit comes before the login user is registered, so
                            // RegisterUserAsync runs outside the transaction.
                            if (tans.StartedLocal) await arequest.CommitTransactionAsync();
                            if (UserInfo.Result == null)
                            {

                                var registerdata = await RegisterUserAsync(model);
                                string EllanoId = ((Common.Infos.User)registerdata.Result).EllanoId;

                                var cmnregisterdata = await _membershipManager.UpdateUserAsync(arequest, userid, EllanoId);

                                return ActionResponse.CreateSuccessResponse("User Registered Successfully", cmnregisterdata);
                            }


                        }


                    }
                }
                catch (Exception ex)
                {
                    if (tans.StartedLocal) await arequest.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("3", "Error While Creating Contact");
                }


            }
            return ActionResponse.CreateSuccessResponse("Customer Created Successfully");

        }

        /// <summary>
        /// Returns the organizations tag category for a tenant taken from the route, with every tag
        /// group of that tenant attached as taggroups. It runs under a blank identity with only
        /// TenantId set.
        /// </summary>
        [HttpGet]
        [Route("Account/getlobs/{tenantid}")]
        public async Task<SelectResponse<Forms.Infos.TagCategory>> GetlobsAsync(long tenantid)
        {
            var tagManager = DependencyConfig.Resolve<ITagManager>();
            var identity = new AppIdentity("", 0);
            var srequest = new SelectRequest { Identity = identity };
            srequest.Identity.TenantId = tenantid;
            // get category
            var data = await tagManager.GetTagCategoryAsync(srequest, "Galmelio_Platform_Crm_Crm_TagCategory_Organizations");
            var taggroupdata = await tagManager.GetTagGroupsAsync(srequest);
            data.Result.taggroups = taggroupdata.Result;
            return data;
        }
        /// <summary>
        /// Returns the tags auto-included under lobid within the organizations tag category of the
        /// given tenant. The category is resolved first, because its id is a required argument.
        /// </summary>
        [HttpGet]
        [Route("Account/getchildlobs/{lobid}/{tenantid}")]
        public async Task<SelectResponse<List<Option>>> GetlobsAsync(long lobid, long tenantid)
        {
            var tagManager = DependencyConfig.Resolve<ITagManager>();
            var identity = new AppIdentity("", 0);
            var srequest = new SelectRequest { Identity = identity };
            srequest.Identity.TenantId = tenantid;

            var data = await tagManager.GetTagCategoryAsync(srequest, "Galmelio_Platform_Crm_Crm_TagCategory_Organizations");
            return await tagManager.AutoIncludedTagsAsync(srequest, lobid, data.Result.TagCategoryId, "undefined", "", "");
        }

        /// <summary>
        /// Looks up an app version by unique id as the admin of the tenant set in
        /// Appversiontenantsettings:tenantid. A missing setting makes Convert.ToInt32 return 0. The
        /// reply is an ExpandoObject with VersionInfo, plus VersionQueriesInfo when the version has
        /// a non-empty QueryString and queries exist for its VersionId. A missing admin identity or
        /// version returns "404".
        /// </summary>
        [HttpGet]
        [Route("Account/getuniqueid/uniqueid/{uniqueid}")]
        public async Task<SelectResponse<ExpandoObject>> GetUniqueId(string uniqueId)
        {
            IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();
            int tenantId = Convert.ToInt32(ConfigurationRegistry.Configuration["Appversiontenantsettings:tenantid"]);
            AppIdentity res = await _userManager.GenerateAdminAuthenticationAsync(tenantId);
            dynamic reqObj = new ExpandoObject();
            if (res == null)
            {
                return SelectResponse<ExpandoObject>.CreateErrorResponse("404", "Authentication token cannot be generated");
            }
            var request = new ActionRequest { Identity = res };
            var srequest = SelectRequest.FromRequest(request);

            var updateData = await _appManager.GetUniqueIdAsync(srequest, uniqueId);
            if (updateData.Result != null)
            {
                reqObj.VersionInfo = updateData.Result;
            }
            else
            {
                return SelectResponse<ExpandoObject>.CreateErrorResponse("404", "Update Version Not Available");
            }
            string versionquery = updateData.Result.QueryString;
            long versionid = updateData.Result.VersionId;
            // Version queries are fetched only when the version carries a query string, so
            // VersionQueriesInfo may be absent from the reply.
            if (!string.IsNullOrEmpty(versionquery))
            {
                var versionQueries = await _appManager.GetVersionQueriesAsync(srequest, versionid);
                if (versionQueries.Result != null)
                {
                    reqObj.VersionQueriesInfo = versionQueries.Result;
                }
            }

            return new SelectResponse<ExpandoObject>()
            {
                Result = reqObj
            };
        }

        /// <summary>
        /// Returns the manager's list of new versions for the configured version tenant. When no
        /// admin identity is generated or the result is null, an empty SelectResponse is returned
        /// instead of an error.
        /// </summary>
        [HttpGet]
        [Route("Account/getisnewupdate")]
        public async Task<SelectResponse<List<Apps.Infos.AppVersion>>> GetNewUpdate()
        {
            IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();
            int tenantId = Convert.ToInt32(ConfigurationRegistry.Configuration["Appversiontenantsettings:tenantid"]);
            AppIdentity res = await _userManager.GenerateAdminAuthenticationAsync(tenantId);

            var reqObj = new SelectResponse<List<Apps.Infos.AppVersion>>();

            if (res != null)
            {
                var request = new ActionRequest { Identity = res };
                var srequest = SelectRequest.FromRequest(request);
                var updateData = await _appManager.GetisnewAsync(srequest);
                List<Apps.Infos.AppVersion> parentVerionsList = updateData.Result;
                if (updateData.Result != null)
                {
                    reqObj = updateData;
                }
            }
            return reqObj;
        }
        /// <summary>
        /// Returns every available update as a JSON string of provider AppVersion objects, each
        /// with its own queries attached. Updates come first. Then one filtered call loads the
        /// queries for all their VersionIds, using Exp.In on VersionId. Each update takes only the
        /// queries with its VersionId, keeping just QueryName and QueryString, plus an empty File
        /// info. Example: updates 4 and 6 with two queries for 4 give version 4 two queries and
        /// version 6 an empty list.
        /// </summary>
        [HttpGet]
        [Route("Account/getupdate")]
        public async Task<SelectResponse<string>> GetUpdate()
        {
            IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();
            int tenantId = Convert.ToInt32(ConfigurationRegistry.Configuration["Appversiontenantsettings:tenantid"]);
            AppIdentity? res = await _userManager.GenerateAdminAuthenticationAsync(tenantId);
            var queryString = "";
            dynamic reqObj = new ExpandoObject();
            List<Ellano.Platform.Apps.Providers.AppVersion> versionProviders = new List<Apps.Providers.AppVersion>();
            if (res != null)
            {
                var request = new ActionRequest { Identity = res };
                var srequest = SelectRequest.FromRequest(request);
                var updateData = await _appManager.GetupdateAsync(srequest);
                // One In filter over all returned VersionIds replaces a query per version. The
                // filter is applied to srequest before the queries call.
                Exp filters2 = Exp.In(AppVersionQuery.Property.VersionId.ToString(), updateData.Result.Select(s => s.VersionId).ToList());
                srequest.Filter(filters2);
                var versionQueriesInfo = await _appManager.GetVersionQueriesAsync(srequest);
                for (int i = 0; i < updateData.Result.Count; i++)
                {
                    Core.Helpers.Files.Infos.File fileInfo = new Core.Helpers.Files.Infos.File();
                    List<AppVersionQueries> versionQryInfos = new List<AppVersionQueries>();
                    // The Any test skips the Where when no query belongs to this version, leaving
                    // the empty list created just above.
                    if (versionQueriesInfo.Result != null && versionQueriesInfo.Result.Count > 0 && versionQueriesInfo.Result.Any(a => a.VersionId == updateData.Result[i].VersionId))
                        versionQryInfos = versionQueriesInfo.Result.Where(w => w.VersionId == updateData.Result[i].VersionId).Select(s => new Ellano.Platform.Apps.Providers.AppVersionQueries { QueryName = s.QueryName, QueryString = s.QueryString }).ToList();
                    Apps.Providers.AppVersion data = new Apps.Providers.AppVersion()
                    {
                        VersionNo = updateData.Result[i].VersionNo,
                        Description = updateData.Result[i].Description,
                        FileInfo = fileInfo,
                        QueryString = updateData.Result[i].QueryString,
                        QueryName = updateData.Result[i].QueryName,
                        IsUpgrade = updateData.Result[i].IsUpgrade,
                        GroupName = updateData.Result[i].GroupName,
                        VersionFilePath = updateData.Result[i].VersionFilePath,
                        AppUniqueId = updateData.Result[i].AppUniqueId,
                        ProviderType = updateData.Result[i].ProviderType,
                        VersionQueries = versionQryInfos
                    };
                    versionProviders.Add(data);
                }
                if (updateData.Result != null)
                {
                    reqObj.VersionInfo = versionProviders;

                }


            }

            // Serialized with System.Text.Json defaults, so property names stay as declared. With
            // no admin identity the list is empty and the result is "[]".
            return new SelectResponse<string>()
            {
                Result = JsonSerializer.Serialize(versionProviders)
            };
        }
        
    }
}
