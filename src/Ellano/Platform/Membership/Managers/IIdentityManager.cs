/*
 * Declares asynchronous identity and authorization operations: building an AppIdentity for a user,
 * managing roles, internal roles and user-role links, reading and saving app role settings, and
 * enabling, disabling and reading user logins. Reads take a SelectRequest and changes an
 * ActionRequest; GetIdentityAsync returns the AppIdentity itself and IsAdminAsync a bool, while
 * the rest wrap results in SelectResponse or ActionResponse. Members that save, add or remove take
 * a Requests object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Infos;
using Ellano.Security.Principal;

namespace Ellano.Platform.Membership.Managers
{
    public interface IIdentityManager : IManager
    {
        public Task<AppIdentity> GetIdentityAsync(SelectRequest request, long UserId);
        public Task<AppIdentity> GetIdentityAsync(SelectRequest request, string EllanoId);
        /// <summary>
        /// Adds a tenant id to the EllanoId lookup; a long alone picks the UserId overload and a
        /// string alone the EllanoId one.
        /// </summary>
        public Task<AppIdentity> GetIdentityAsync(SelectRequest request, string EllanoId,long tenantid);
        public Task<ActionResponse<Infos.Role>> SaveRoleAsync(ActionRequest request, Requests.Role obj);
        public Task<SelectResponse<Infos.Role>> GetRoleAsync(SelectRequest request, string roleName);
        public Task<SelectResponse<Infos.Role>> GetRoleAsync(SelectRequest request, long RoleId);
        public Task<SelectResponse<List<Infos.Role>>> GetRolesAsync(SelectRequest request, long UserId);
        public Task<SelectResponse<List<Infos.Role>>> GetRolesByInternalRoleAsync(SelectRequest request, long InternalRoleId);

        public Task<SelectResponse<List<Infos.Role>>> GetRolesAsync(SelectRequest request, string term);
        /// <summary>
        /// GetRolesAsync overloads are chosen by argument type: a long user id, a string term, a
        /// string array of ids, or none at all; a bare null literal matches both string and
        /// string[] and will not compile without a cast.
        /// </summary>
        public Task<SelectResponse<List<Infos.Role>>> GetRolesAsync(SelectRequest request, string[] ids);
        public Task<ActionResponse> AssignRoleAsync(ActionRequest request, string RoleName, long UserId);
        public Task<ActionResponse<Infos.Role>> SaveDefaultRolesAsync(ActionRequest request);
        /// <summary>
        /// Both overloads take the role name, with the internal role given either by numeric id or
        /// by name.
        /// </summary>
        public Task<ActionResponse<Infos.Role>> GetOrCreateRoleAsync(ActionRequest request, string rolename, long internalRoleId);
        public Task<ActionResponse<Infos.Role>> GetOrCreateRoleAsync(ActionRequest request, string rolename, string internalRoleName);
        
        public Task<SelectResponse<List<Infos.Role>>> GetRolesAsync(SelectRequest request);

        public Task<SelectResponse<List<Infos.UserRole>>> GetUserRolesAsync(SelectRequest request);
        public Task<SelectResponse<List<Infos.UserRole>>> GetUserRolesByUserIdAsync(SelectRequest request, long UserId);

        public Task<SelectResponse<Infos.UserRole>> GetUserRoleAsync(SelectRequest request, long UserId, long RoleId);
        public Task<SelectResponse<List<Infos.UserRole>>> GetUserRolesAsync(SelectRequest request, long UserId);
        public Task<SelectResponse<List<Infos.UserRole>>> GetUserRolesByRoleIdAsync(SelectRequest request, long RoleId);
        public Task<ActionResponse<Infos.UserRole>> AddRoleToUserAsync(ActionRequest request, Requests.UserRole obj);
        public Task<ActionResponse> RemoveRoleFromUserAsync(ActionRequest request, Requests.UserRole obj);

        public Task<bool> IsAdminAsync(SelectRequest request);

        /// <summary>
        /// Shares its name with the two-id GetUserRoleAsync: one long selects this UserRoleId
        /// lookup, two longs the UserId and RoleId lookup.
        /// </summary>
        public Task<SelectResponse<Infos.UserRole>> GetUserRoleAsync(SelectRequest request, long UserRoleId);

        public Task<ActionResponse<Infos.AppRoleSetting>> SaveAppRoleSettingAsync(ActionRequest request, Requests.AppRoleSetting obj);
        
        /// <summary>
        /// StageId is a nullable long, so null is a valid argument alongside the role id, RefId and
        /// SettingName.
        /// </summary>
        public Task<SelectResponse<Infos.AppRoleSetting>> GetAppRoleSettingAsync(SelectRequest request, long RoleId, string RefId, string SettingName, long? StageId);
        public Task<SelectResponse<List<Infos.AppRoleSetting>>> GetAppRoleSettingsAsync(SelectRequest request);
        public Task<SelectResponse<List<Infos.AppRoleSetting>>> GetAppRoleSettingsAsync(SelectRequest request, string SystemName);
        public Task<SelectResponse<Infos.AppRoleSetting>> GetAppRoleSettingAsync(SelectRequest request, long AppRoleSettingId);

        /// <summary>
        /// Takes an Apps.Requests.AppPermission rather than a Membership request type, yet returns
        /// an AppRoleSetting like SaveAppRoleSettingAsync.
        /// </summary>
        public Task<ActionResponse<Infos.AppRoleSetting>> SaveRoleSettingAsync(ActionRequest request, Apps.Requests.AppPermission obj);
        public Task<SelectResponse<List<Infos.AppRoleSetting>>> GetAppRoleSettingsByAppIdAsync(SelectRequest request, long InstalledAppId);

        /// <summary>
        /// Enable and disable take an email or a Ellano id, while the other login calls take a
        /// contact id.
        /// </summary>
        public Task<ActionResponse> EnableLoginAsync(ActionRequest request, string email);

        public Task<SelectResponse<Infos.User>> GetUserAsync(SelectRequest request, long UserId);
        public Task<SelectResponse<Infos.User>> GetUserAsync(SelectRequest request, string EllanoId);
        public Task<SelectResponse<List<Infos.User>>> GetUsersAsync(SelectRequest request);
        public Task<SelectResponse<List<Infos.User>>> GetUsersAsync(SelectRequest request, List<long> Users);
        public Task<ActionResponse> ChangeDefaultLoginEmailAndPhoneAsync(ActionRequest request, long ContactId, string EmailAddress, string Phonenumber);

        public Task<ActionResponse> SetDefaultLoginNumberAsync(ActionRequest request, string EllanoId);
        public Task<ActionResponse> SaveUserLoginDetailsAsync(ActionRequest request, long ContactId);
        /// <summary>
        /// Returns login rows as dictionaries of dynamic values instead of a typed class.
        /// </summary>
        public Task<SelectResponse<List<Dictionary<string,dynamic>>>> UserLoginsAsync(SelectRequest request, long ContactId);
        public Task<ActionResponse> DisableLoginAsync(ActionRequest request, string ellanoid);

        /// <summary>
        /// The nullable annotations on the User and InternalRole results mark the wrapped value as
        /// possibly null, so check it before use.
        /// </summary>
        public Task<SelectResponse<Infos.User?>> GetUserByEmailAsync(SelectRequest request, string Email);
        public Task<SelectResponse<Infos.InternalRole?>> GetInternalRoleAsync(SelectRequest request, string RoleName);
        public Task<ActionResponse<Infos.InternalRole>> SaveInternalRoleAsync(ActionRequest request, Requests.InternalRole obj);




    }
}
