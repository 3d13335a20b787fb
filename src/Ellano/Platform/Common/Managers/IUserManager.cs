/*
 * Declares the asynchronous user-account contract: saving and deleting users, changing their
 * login, lock, relieved and access-count state, looking them up, sending and checking one-time
 * codes, signing in, and building AppIdentity objects for users, tenants, anonymous and admin
 * callers. Reads take a SelectRequest and answer with a SelectResponse, while writes take an
 * ActionRequest and answer with an ActionResponse. The identity builders take no request wrapper
 * and return AppIdentity directly.
 */
using System.Threading.Tasks;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Security.Principal;
using Otp = Ellano.Platform.Common.Requests.Otp;
using User = Ellano.Platform.Common.Infos.User;

namespace Ellano.Platform.Common.Managers
{
    /// <summary>
    /// The contract for UserManager which is responsible for
    /// creating/updating/disabling/deleting Users, doing authentications, etc.
    /// </summary>
    public interface IUserManager : IManager
    {
        /// <summary>
        /// Takes the request-side User type and returns the info-side User, because the aliases at
        /// the top map the bare name User to Infos.
        /// </summary>
        Task<ActionResponse<User>> SaveUserAsync(ActionRequest request, Requests.User obj);
        /// <summary>
        /// Login changes are keyed by EllanoId, while lock changes take a UserName.
        /// </summary>
        Task<ActionResponse> ChangeUserEmailLoginAsync(ActionRequest request, string EllanoId, string EmailAddress);

        Task<ActionResponse> ChangeUserPhoneNumberLoginAsync(ActionRequest request, string EllanoId, string PhoneNumber);
        Task<ActionResponse> ChangeUserLockStatusAsync(ActionRequest request, string UserName);
        Task<SelectResponse<User>> GetUserAsync(SelectRequest srequest, long UserId);
        /// <summary>
        /// A single string selects this overload, which looks up by UserName.
        /// </summary>
        Task<SelectResponse<User>> GetUserAsync(SelectRequest srequest, string UserName);
        Task<SelectResponse<User>> GetUserByTokenAsync(SelectRequest request, string Token);
        /// <summary>
        /// ContactNumber comes before Email here, and the result is UserDetails rather than User.
        /// </summary>
        Task<SelectResponse<UserDetails>> GetUserByPhoneorMailAsync(SelectRequest srequest, string ContactNumber, string Email);
        /// <summary>
        /// Email comes before ContactNumber here, the reverse of GetUserByPhoneorMailAsync, so
        /// callers must watch the argument order.
        /// </summary>
        Task<SelectResponse<User>> GetUserAsync(SelectRequest srequest, string Email, string ContactNumber);



        Task<SelectResponse<User>> GetUserByContactNumberAsync(SelectRequest request, string ContactNumber);
        Task<SelectResponse<User>> GetUserByEmailAsync(SelectRequest request, string Email);


        Task<ActionResponse<AppIdentity>> SwitchToSecDataAsync(ActionRequest sRequest, bool EnableSecData);
        Task<ActionResponse<AppIdentity>> SwitchToTenantAsync(ActionRequest request, long tenantid);
        Task<ActionResponse> ChangeUserRelievedStatusAsync(ActionRequest request, string EllanoId, int StatusId);
        Task<ActionResponse> UpdateEmailConfirmedAsync(ActionRequest request, long UserId);

        /// <summary>
        /// Returns a bare long rather than a response wrapper, as do the other send methods below.
        /// </summary>
        Task<long> SendOtpAsync(ActionRequest srequest, Otp reqObj);

        Task<long> SendRegistrationOtpAsync(ActionRequest request, Otp obj);
        Task<long> SendSecurityCodeAsync(ActionRequest request, Otp obj);

        /// <summary>
        /// Unlike the first send, a resend takes the email body text from the caller.
        /// </summary>
        Task<long> ReSendOtpAsync(ActionRequest request, Otp obj, string EmailBody);

        Task<ActionResponse> SendTenantSuccessMsgAsync(ActionRequest request, Requests.User obj);

        /// <summary>
        /// The bare Otp name is the request type, while Infos.Otp is the returned record.
        /// </summary>
        Task<ActionResponse<Infos.Otp>> SaveUserOtpAsync(ActionRequest request, Otp obj);

        Task<SelectResponse<Infos.Otp>> GetOtpAsync(SelectRequest srequest, long OtpId);

        Task<ActionResponse<Infos.Otp>> VerifyOtpAsync(ActionRequest request, Otp otpObj);

        Task<SelectResponse<User>> SignInAsync(SelectRequest request, string UserName, string Password, string EllanoId, bool ShouldLockout);

        /// <summary>
        /// Takes the same inputs as SignInAsync but returns a Membership.SessionResult instead of a
        /// User response.
        /// </summary>
        Task<Membership.SessionResult> SignInNewAsync(SelectRequest request, string UserName, string Password, string EllanoId, bool ShouldLockout);

        Task<AppIdentity> GenerateSessionAsync(string username);

        /// <summary>
        /// Same as the overload above plus a tenant id.
        /// </summary>
        Task<AppIdentity> GenerateSessionAsync(string username, long tenantid);

        Task<AppIdentity> GenerateStaticSessionAsync(string Token);
        /// <summary>
        /// Takes the tenant id as an int, while the other tenant-scoped methods here take a long.
        /// </summary>
        Task<AppIdentity> GenerateStaticSessionbyTenantidAsync(string Token, int tenantid);
        Task<AppIdentity> GenerateIdentityForAnonymousUserAsync();
        Task<AppIdentity> GenerateIdentityForParentAnonymousUserAsync();

        Task<AppIdentity> GenerateAdminAuthenticationAsync(long TenantId);

        Task<ActionResponse<User>> UpdatePasswordAsync(ActionRequest request, UpdatePassword obj);

        Task<ActionResponse> EnableUserLockAsync(ActionRequest request, string UserName);
        Task<ActionResponse> UpdateUserAccessCountAsync(ActionRequest req, string EllanoId, long UserId, int AccessCount);
        Task<ActionResponse> ResetUserAccessCountAsync(ActionRequest req, string EllanoId, long UserId);
        Task<SelectResponse<User>> GetParentAnonymousUserAsync(SelectRequest request, long Tenantid);
        /// <summary>
        /// Works from a session id and returns a SessionResult, like SignInNewAsync.
        /// </summary>
        Task<Membership.SessionResult> OverrideSessionAsync(string sessionid);

        Task<AppIdentity> ReGenerateIdentityAsync(string sessionid);

        /// <summary>
        /// Looks up a link between a parent tenant and a child tenant by their two ids.
        /// </summary>
        Task<SelectResponse<Infos.ConnectedTenant>> GetConnectedTenantAsync(SelectRequest request, long ParantTenantId, long ChildTenantId);

        Task<AppIdentity> GenerateSecondaryIdentityAsync(Request request);

        /// <summary>
        /// Same as the overload above plus a tenant id.
        /// </summary>
        Task<AppIdentity> GenerateSecondaryIdentityAsync(Request request, long tenantid);
        /// <summary>
        /// Overload of the parameterless anonymous-identity builder, scoped to a tenant.
        /// </summary>
        Task<AppIdentity> GenerateIdentityForAnonymousUserAsync(long TenantId);
        Task<ActionResponse> DeleteUserAsync(ActionRequest arequest, string ellanoid);
    }
}
