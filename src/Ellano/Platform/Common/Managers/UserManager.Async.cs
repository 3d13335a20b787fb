/*
 * Manages platform user accounts and their sessions. It looks users up by contact number, email,
 * user name, id or static token, saves and updates user rows, toggles lockout and status, issues
 * and checks one-time codes over SMS and email, and builds AppIdentity sessions registered in
 * IdentityRegistry. Lookups share one pattern: they AND a condition onto the request's existing
 * filter. Several writes switch the request to common scope or to a zero tenant id around the
 * call. Transactions are committed or rolled back only when BeginTransactionAsync reports
 * StartedLocal, which leaves an outer caller's transaction for that caller to finish. Sign-in and
 * GenerateSessionAsync go through _validateAndGenerateSessionAsync, which fetches the identity,
 * may enforce the tenant's session limit, assigns a session id and registers it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Ellano.Configurations;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Common.Entities;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Sms.Requests;
using Ellano.Platform.Tenants.Managers;
using Ellano.Security;
using Ellano.Security.Principal;
using ConnectedTenant = Ellano.Platform.Common.Infos.ConnectedTenant;
using UserTenant = Ellano.Platform.Common.Infos.UserTenant;
using Settings = Ellano.Platform.Common.Resources.Settings;

namespace Ellano.Platform.Common.Managers
{
    internal partial class UserManager : BaseManager, IUserManager
    {
        /// <summary>
        /// Identity lookup service. Every session-building method asks it for a user's AppIdentity,
        /// with or without a tenant id.
        /// </summary>
        private readonly IIdentityManager _identityManager;
        /// <summary>
        /// Shared tenant and settings service. It is used for user-tenant links, default-tenant
        /// switching, SMS settings, mail settings and tenant lookups.
        /// </summary>
        private readonly ICommonManager _commonManager;
        /// <summary>
        /// Both services are resolved from DependencyConfig when the manager is constructed, so
        /// they must be registered there before a UserManager is created.
        /// </summary>
        public UserManager()
        {
            _identityManager = DependencyConfig.Resolve<IIdentityManager>();
            _commonManager = DependencyConfig.Resolve<ICommonManager>();
        }

        /// <summary>
        /// Finds one user whose ContactNumber equals the given value. IsCommonRequest is forced to
        /// true for the query and restored afterwards, so the lookup runs in common scope whatever
        /// the caller set. The combined filter stays on srequest after return, so a later lookup on
        /// the same request also carries this condition.
        /// </summary>
        public async Task<SelectResponse<Infos.User>> GetUserByContactNumberAsync(SelectRequest srequest, string ContactNumber)
        {
            var isCommon = srequest.IsCommonRequest;
            srequest.IsCommonRequest = true;
            Exp exp = Exp.Eq(Infos.User.Property.ContactNumber.ToString(), ContactNumber);
            // With no existing filter the equality stands alone; otherwise both must hold, for
            // example an existing StatusId filter AND ContactNumber = value.
            exp = srequest.Filter() == null ? exp : srequest.Filter() & exp;
            srequest.Filter(exp);
            var result = await GetSingleAsync<Infos.User>(srequest);
            srequest.IsCommonRequest = isCommon;
            return result;
        }
        /// <summary>
        /// Same steps as the contact-number lookup, with an exact Eq match on Email rather than the
        /// case-insensitive match used at sign-in.
        /// </summary>
        public async Task<SelectResponse<Infos.User>> GetUserByEmailAsync(SelectRequest srequest, string Email)
        {
            var isCommon = srequest.IsCommonRequest;
            srequest.IsCommonRequest = true;
            Exp exp = Exp.Eq(Infos.User.Property.Email.ToString(), Email);
            exp = srequest.Filter() == null ? exp : srequest.Filter() & exp;
            srequest.Filter(exp);
            var result = await GetSingleAsync<Infos.User>(srequest);
            srequest.IsCommonRequest = isCommon;
            return result;
        }
        /// <summary>
        /// Moves the caller to another tenant they are linked to. A request for the tenant already
        /// in the identity is rejected. Otherwise the user-tenant link for (tenantid, EllanoId)
        /// must exist; the tenant is then made the user's default and a fresh session is generated
        /// for the EllanoId. The identity returned is that new session, not the caller's original
        /// one.
        /// </summary>
        public async Task<ActionResponse<AppIdentity>> SwitchToTenantAsync(ActionRequest request, long tenantid)
        {
            var identity = request.Identity;
            var sRequest = new SelectRequest { Identity = identity };
            if (request.Identity.TenantId == tenantid)
            {
                return ActionResponse<AppIdentity>.CreateErrorResponse("500", "Can not switch to existing tenant !");
            }
            else
            {
                // The link check uses a plain SelectRequest that carries only the identity, not
                // anything else from the ActionRequest.
                SelectResponse<UserTenant> _userTenantInfoRes = await _commonManager.GetUserTenantAsync(sRequest, tenantid, request.Identity.EllanoId);
                UserTenant _userTenantInfo = _userTenantInfoRes.Result;
                if (_userTenantInfo == null)
                {
                    return ActionResponse<AppIdentity>.CreateErrorResponse("500", "User tenant Not connected to the destination tenant !");
                }
                else
                {
                    // The default is set before GenerateSessionAsync, which fetches the identity
                    // without a tenant id, so that fetch runs after the change.
                    ActionResponse _switchResultRes = await _commonManager.SetTenantAsDefaultAsync(request, tenantid, request.Identity.EllanoId);
                    dynamic _switchResult = _switchResultRes.Result;
                    // GenerateSessionAsync creates an internal session, so the tenant's per-user
                    // session limit is not checked on this path.
                    identity = await GenerateSessionAsync(request.Identity.EllanoId);
                }
            }
            return ActionResponse<AppIdentity>.CreateSuccessResponse("Tenant Switch Success", identity);
        }
        /// <summary>
        /// Turns SecDataEnabled on or off for the caller's link to their current tenant and returns
        /// the identity with the flag updated. The user-tenant row is found by tenantid and
        /// EllanoId, reloaded as an entity and saved as an update. When no link row exists, nothing
        /// is written and the identity comes back unchanged with a success status.
        /// </summary>
        public async Task<ActionResponse<AppIdentity>> SwitchToSecDataAsync(ActionRequest request, bool EnableSecData)
        {
            var identity = request.Identity;
            // Common scope is set on the ActionRequest before it is copied, so the SelectRequest
            // built from it starts in common scope too.
            request.IsCommonRequest = true;
            var sRequest = SelectRequest.FromRequest(request);
            if (identity == null)
            {
                // The identity check comes before the transaction opens, so an invalid token
                // returns without starting one.
                return ActionResponse<AppIdentity>.CreateErrorResponse(ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
            }
            using var requestTrans = await request.BeginTransactionAsync();
            Exp exp = Exp.Eq(UserTenant.Property.tenantid.ToString(), request.Identity.TenantId) & Exp.Eq(UserTenant.Property.EllanoId.ToString(), request.Identity.EllanoId);
            sRequest.Filter(exp);
            var response = await GetListAsync<UserTenant>(sRequest);
            if (response.Result.Count > 0)
            {
                var usertenantEntity = await _repository.GetAsync<UserTenantEntity>(sRequest, response.Result[0].UserTenantId);
                if (usertenantEntity != null)
                {
                    // __IsNewEntity false makes the save an update of the loaded row;
                    // SaveUserAsync sets it true for inserts.
                    usertenantEntity.__IsNewEntity = false;
                    usertenantEntity.SecDataEnabled = EnableSecData;
                }
                var result = await _repository.SaveAsync(request, usertenantEntity);
                sRequest.IsCommonRequest = false;
                // The flag is written onto the identity carried by sRequest, which is the object
                // this method returns.
                sRequest.Identity.SecDataEnabled = EnableSecData;
            }
            if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
            return ActionResponse<AppIdentity>.CreateSuccessResponse("Success", sRequest.Identity);
        }
        /// <summary>
        /// Exposed as getconnectedtenant. ParamName1 and ParamName2 name the two tenant ids in the
        /// order the method takes them.
        /// </summary>
        [SelectMethod(ApiName = "get connectedtenant by parent and childtenantid",
                  PackageName = "ellano",
                  ModuleName = "platform",
                  AppName = "common",
                  MethodName = "getconnectedtenant",
                  Description = "To Get Connectedtenant by parent and childtenantid",
                  ParamName1 = "ParantTenantId",
                  ParamName2 = "ChildTenantId")]
        public async Task<SelectResponse<ConnectedTenant>> GetConnectedTenantAsync(SelectRequest request, long ParantTenantId, long ChildTenantId)
        {
            var identity = request.Identity;
            if (identity == null)
            {
                // Returns null, not an error response, when the request has no identity, so
                // callers must check the response itself before reading Result.
                return null;
            }
            // Both ids must match, so the link is directional: parent 5 with child 9 does not
            // match a row stored as parent 9 with child 5.
            Exp exp = Exp.Eq(ConnectedTenant.Property.ParentTenantId.ToString(), ParantTenantId)
                 & Exp.Eq(ConnectedTenant.Property.ChildTenantId.ToString(), ChildTenantId);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);
            return await GetSingleAsync<ConnectedTenant>(request);
        }

        /// <summary>
        /// Inserts or updates a user from the request object, then returns the user re-read through
        /// GetUserAsync. A non-zero UserId that finds no row falls back to an insert. Validation
        /// runs after the load but before any field is copied. Any exception rolls back a locally
        /// started transaction and becomes an error response.
        /// </summary>
        public async Task<ActionResponse<Infos.User>> SaveUserAsync(ActionRequest request, Requests.User obj)
        {
            using var requestTrans = await request.BeginTransactionAsync();
            try
            {
                var identity = request.Identity;
                if (identity == null)
                {
                    return ActionResponse<Infos.User>.CreateErrorResponse(ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
                }
                var sRequest = SelectRequest.FromRequest(request);
                UserEntity userEntity = null;
                // UserId 0 always means insert, and the repository is not queried.
                if (obj.UserId != 0)
                    userEntity = await _repository.GetAsync<UserEntity>(sRequest, obj.UserId);
                // The else branch pins __Id to the requested id so the save targets that existing
                // row.
                if (userEntity == null)
                    userEntity = new UserEntity { __IsNewEntity = true };
                else
                { userEntity.__IsNewEntity = false; userEntity.__Id = obj.UserId; }

                var valResponse = obj.Validate(request);
                if (valResponse.Status == ResponseStatus.Error)
                {
                    return ActionResponse<Infos.User>.CreateErrorResponse(valResponse.Code, valResponse.Errors);
                }

                userEntity.FirstName = obj.FirstName;
                userEntity.LastName = obj.LastName;
                userEntity.ContactNumber = obj.ContactNumber;
                userEntity.ContactNumberConfirmed = obj.ContactNumberConfirmed;
                userEntity.Email = obj.Email;
                userEntity.EmailConfirmed = obj.EmailConfirmed;
                userEntity.tenantid = obj.TenantId;
                userEntity.UserName = obj.UserName;
                (string hashedPassword, string salt) = SecurityProvider.EncryptPassword(obj.Password, userEntity.SecurityStamp);
                userEntity.PasswordHash = hashedPassword;
                userEntity.SecurityStamp = salt;
                userEntity.StaticSession = obj.StaticSession;
                userEntity.IsAnonymousUser = obj.IsAnonymousUser;
                // tenantid is always overwritten, but PrimaryTenantId only for a non-zero
                // TenantId. Saving with TenantId 0 therefore keeps the existing primary tenant.
                if (obj.TenantId != 0)
                    userEntity.PrimaryTenantId = obj.TenantId;

                var result = await _repository.SaveAsync(request, userEntity);
                if (result.Status == ResponseStatus.Success)
                {
                    userEntity = result.Result;
                    // The saved user is re-read before commit, so the returned Info reflects the
                    // row as written in this transaction.
                    var userinfo = await GetUserAsync(sRequest, userEntity.__Id);
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse<Infos.User>.CreateSuccessResponse("User Saved Successfuly", userinfo.Result);
                }
                else
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<Infos.User>.CreateErrorResponse(result.Code, "User Save Failed");
                }
            }
            catch (Exception exp)
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                // The error code is derived from the class name, this method's name and the
                // exception message through GetErrorCode.
                return ActionResponse<Infos.User>.CreateErrorResponse(GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, exp.Message.ToString()), exp.Message.ToString());
            }
        }

        /// <summary>
        /// Changes the login email of the user with the given EllanoId through a direct UPDATE on
        /// EllanoCommon_Users keyed by UserId. It fails when the email belongs to a user with a
        /// different EllanoId; the same user submitting their own current address passes the check.
        /// </summary>
        public async Task<ActionResponse> ChangeUserEmailLoginAsync(ActionRequest request, string EllanoId, string EmailAddress)
        {
            using var requestTrans = await request.BeginTransactionAsync();
            var srequest = SelectRequest.FromRequest(request);
            // srequest is reused below, so the Email condition added by this lookup is still on it
            // when the next lookup runs.
            var emailinfo = await GetUserByEmailAsync(srequest, EmailAddress);
            if (emailinfo.Result != null && emailinfo.Result.EllanoId != EllanoId)
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse.CreateErrorResponse("500", "Email already in use for login");
            }
            else
            {
                // This string overload filters on UserName = EllanoId, ANDed with the Email
                // condition left on srequest by the previous lookup.
                var userInfo = await GetUserAsync(srequest, EllanoId);
                if (userInfo.Result != null)
                {
                    // A raw Update changes only the Email column; EmailConfirmed and every other
                    // field keep their stored values.
                    var select = new Update("EllanoCommon_Users").Value("Email", EmailAddress).Where(Exp.Eq("UserId", userInfo.Result.UserId));
                    var ds = await _repository.ExecuteAsync(request, select);
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse.CreateSuccessResponse("User Login Email Updated Successfully", null);
                }
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                // The not-found error carries an empty code string, unlike the "500" used for a
                // conflict.
                return ActionResponse.CreateErrorResponse("", "User Login Email does not exist");
            }
        }

        /// <summary>
        /// Phone counterpart of ChangeUserEmailLoginAsync. It follows the same conflict rule and
        /// the same filter carry-over between its two lookups, and updates ContactNumber instead of
        /// Email.
        /// </summary>
        public async Task<ActionResponse> ChangeUserPhoneNumberLoginAsync(ActionRequest request, string EllanoId, string PhoneNumber)
        {
            using var requestTrans = await request.BeginTransactionAsync();
            var srequest = SelectRequest.FromRequest(request);
            var phoneInfo = await GetUserByContactNumberAsync(srequest, PhoneNumber);
            if (phoneInfo.Result != null && phoneInfo.Result.EllanoId != EllanoId)
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse.CreateErrorResponse("500", "Contact Number already in use login");
            }
            else
            {
                var userInfo = await GetUserAsync(srequest, EllanoId);
                if (userInfo.Result != null)
                {
                    var select = new Update("EllanoCommon_Users").Value("ContactNumber", PhoneNumber).Where(Exp.Eq("UserId", userInfo.Result.UserId));
                    var ds = await _repository.ExecuteAsync(request, select);
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse.CreateSuccessResponse("User Login Phone Updated Successfully", null);
                }
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse.CreateErrorResponse("", "User Login Phone does not exist");
            }
        }

        /// <summary>
        /// Toggles a user's lock. An unlocked user is locked for 15 minutes from now; a locked user
        /// is unlocked and has AccessFailedCount reset to 0. The lookup and save run with the
        /// identity's TenantId set to 0, and finally puts the original tenant id back on every
        /// path, including errors.
        /// </summary>
        public async Task<ActionResponse> ChangeUserLockStatusAsync(ActionRequest request, string UserName)
        {
            // Nullable so that finally can tell whether the tenant id was captured before an
            // exception occurred.
            long? tenantid = null;
            try
            {
                var srequest = SelectRequest.FromRequest(request);
                tenantid = request.Identity.TenantId;
                // TenantId is zeroed before the transaction opens, and the SelectRequest below
                // shares request.Transaction and request.Identity, so every lookup and the save
                // run with tenant 0.
                request.Identity.TenantId = 0;
                using var requestTrans = await request.BeginTransactionAsync();
                var rrequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                var userInfo = await GetUserAsync(rrequest, UserName);
                if (userInfo.Result != null)
                {
                    UserEntity entity = await _repository.GetAsync<UserEntity>(rrequest, userInfo.Result.UserId);
                    // The branch reads LockOutEnabled from the Info lookup and writes the opposite
                    // value on the entity. Example: at 10:00 UTC an unlocked user gets
                    // LockOutEnabled true and LockOutEndDate 10:15 UTC.
                    if (userInfo.Result.LockOutEnabled == false)
                    {
                        entity.LockOutEnabled = true;
                        entity.LockOutEndDate = DateTime.UtcNow.AddMinutes(15);
                    }
                    else
                    {
                        entity.LockOutEnabled = false;
                        // LockOutEnabled false satisfies the sign-in lock condition on its own,
                        // whatever end date is stored.
                        entity.LockOutEndDate = DateTime.MinValue;
                        entity.AccessFailedCount = 0;
                    }
                    entity.__IsNewEntity = false;
                    var result = await _repository.SaveAsync(request, entity);
                    if (result.Status == ResponseStatus.Success)
                    {
                        entity = result.Result;
                        var userinfo = await GetUserAsync(rrequest, entity.__Id);
                        if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                        request.Identity.TenantId = tenantid.Value;
                        return ActionResponse.CreateSuccessResponse("User LockStatus Changed Successfully.", userinfo.Result);
                    }
                    return ActionResponse.CreateErrorResponse("417", "User LockStatus Failed.");
                }
                // Reached when the user name matches no user; the code "417" is shared with the
                // save-failure path.
                return ActionResponse.CreateErrorResponse("417", "User Not Found.");
            }
            catch (Exception exp)
            {
                return ActionResponse.CreateErrorResponse(GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, exp.Message.ToString()), exp.Message.ToString());
            }
            finally
            {
                if (tenantid.HasValue) request.Identity.TenantId = tenantid.Value;
            }
        }

        /// <summary>
        /// Locks the named user for 15 minutes. The user is found in the caller's scope. The entity
        /// is loaded with the identity's TenantId at 0 and saved with request.Transaction detached;
        /// the transaction and tenant id are put back after the save. Returns "User Not Found."
        /// when the lookup finds nothing.
        /// </summary>
        public async Task<ActionResponse> EnableUserLockAsync(ActionRequest request, string UserName)
        {
            try
            {
                var srequest = SelectRequest.FromRequest(request);
                var userInfo = await GetUserAsync(srequest, UserName);
                if (userInfo.Result != null)
                {
                    var OldTenantId = srequest.Identity.TenantId;
                    srequest.Identity.TenantId = 0;
                    // Detaching the transaction means this save is not enlisted in any transaction
                    // the caller holds; it is reattached right after the save.
                    var con = request.Transaction;
                    request.Transaction = null;
                    UserEntity entity = await _repository.GetAsync<UserEntity>(srequest, userInfo.Result.UserId);
                    // A null UserName clears the lock and its end date; any other value sets the
                    // lock until 15 minutes from now.
                    if (UserName == null)
                    {
                        entity.LockOutEnabled = false;
                        entity.LockOutEndDate = DateTime.MinValue;
                    }
                    else
                    {
                        entity.LockOutEnabled = true;
                        entity.LockOutEndDate = DateTime.UtcNow.AddMinutes(15);
                    }
                    var result = await _repository.SaveAsync<UserEntity>(request, entity);
                    request.Transaction = con;
                    request.Identity.TenantId = OldTenantId;
                    if (result.Status == ResponseStatus.Success)
                    {
                        return ActionResponse.CreateSuccessResponse("Successfully.", UserName);
                    }
                    return ActionResponse.CreateErrorResponse("417", "User LockStatus Failed.");
                }
            }
            catch (Exception exp)
            {
                return ActionResponse.CreateErrorResponse(GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, exp.Message.ToString()), exp.Message.ToString());
            }
            return ActionResponse.CreateErrorResponse("417", "User Not Found.");
        }

        /// <summary>
        /// Looks up one user by numeric UserId in common scope, ANDed onto any existing filter. Any
        /// exception is turned into an error response coded through GetErrorCode.
        /// </summary>
        [SelectMethod(ApiName = "Get UserBy UserId", AppName = "platform", Description = "To Get User Data", UniqueName = "ellano_common_userdata", MethodName = "getuserbyuserid", ModuleName = "users", PackageName = "ellano", ParamName1 = "userid")]
        public async Task<SelectResponse<Infos.User>> GetUserAsync(SelectRequest srequest, long UserId)
        {
            var isCommon = srequest.IsCommonRequest;
            try
            {
                srequest.IsCommonRequest = true;
                Exp exp = Exp.Eq(Infos.User.Property.UserId.ToString(), UserId);
                exp = srequest.Filter() == null ? exp : srequest.Filter() & exp;
                srequest.Filter(exp);
                var result = await GetSingleAsync<Infos.User>(srequest);
                srequest.IsCommonRequest = isCommon;
                return result;
            }
            catch (Exception exp)
            {
                return SelectResponse<Infos.User>.CreateErrorResponse(GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, exp.Message.ToString()), exp.Message.ToString());
            }
        }

        /// <summary>
        /// String overload that matches UserName exactly. Several methods pass an EllanoId here, so
        /// those calls compare that value with the UserName column.
        /// </summary>
        [SelectMethod(ApiName = "Get UserBy UserName", AppName = "platform", Description = "To Get User Data By UserName", UniqueName = "ellano_common_getuserdatabyusername", MethodName = "getuserbyusername", ModuleName = "users", PackageName = "ellano", ParamName1 = "username")]
        public async Task<SelectResponse<Infos.User>> GetUserAsync(SelectRequest srequest, string UserName)
        {
            var isCommon = srequest.IsCommonRequest;
            srequest.IsCommonRequest = true;
            Exp exp = Exp.Eq(Infos.User.Property.UserName.ToString(), UserName);
            exp = srequest.Filter() == null ? exp : srequest.Filter() & exp;
            srequest.Filter(exp);
            var result = await GetSingleAsync<Infos.User>(srequest);
            srequest.IsCommonRequest = isCommon;
            return result;
        }
        public async Task<SelectResponse<Infos.UserDetails>> GetUserByPhoneorMailAsync(SelectRequest srequest, string ContactNumber, string Email)
        {
            try
            {
                Exp exp = Exp.Or(Exp.Eq(Infos.UserDetails.Property.ContactNumber.ToString(), ContactNumber), Exp.EqCaseInSensitive(Infos.UserDetails.Property.Email.ToString(), Email));
                exp = srequest.Filter() == null ? exp : srequest.Filter() & exp;
                srequest.Filter(exp);
                var data = await GetSingleAsync<Infos.UserDetails>(srequest);
                if (data.Result == null)
                {
                    return SelectResponse<Infos.UserDetails>.CreateErrorResponse(data.Code, "Email/Phonenumber doesn't exist");
                }
                else
                {
                    var info = data.Result;
                    return SelectResponse<Infos.UserDetails>.CreateSuccessResponse(data.Message, info, data.TotalRecords);
                }
            }
            catch (Exception exp)
            {
                return SelectResponse<Infos.UserDetails>.CreateErrorResponse(GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, exp.Message.ToString()), exp.Message.ToString());
            }
        }
        /// <summary>
        /// Finds the user whose StaticSession column equals the token, using the caller's request
        /// scope unchanged.
        /// </summary>
        public async Task<SelectResponse<Infos.User>> GetUserByTokenAsync(SelectRequest request, string Token)
        {
            Exp exp = Exp.Eq(Infos.User.Property.StaticSession.ToString(), Token);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);
            return await GetSingleAsync<Infos.User>(request);
        }

        /// <summary>
        /// Returns a user flagged IsAnonymousUser, with the flag ANDed onto whatever filter the
        /// request already carries.
        /// </summary>
        public async Task<SelectResponse<Infos.User>> GetAnonymousUserAsync(SelectRequest request)
        {
            Exp exp = Exp.Eq(Infos.User.Property.IsAnonymousUser.ToString(), true);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);
            return await GetSingleAsync<Infos.User>(request);
        }

        /// <summary>
        /// Lists users with the identity's TenantId set to 0 for the query and restored afterwards.
        /// An empty term and the literal "undefined" both mean "no search term", so all users pass;
        /// any other term adds a Like condition on UserName.
        /// </summary>
        public async Task<SelectResponse<List<Infos.User>>> GetUsersAsync(SelectRequest srequest, string term)
        {
            var tenantid = srequest.Identity.TenantId;
            srequest.Identity.TenantId = 0;
            if (term != "" && term != "undefined")
            {
                Exp exp = srequest.Filter() & Exp.Like(Infos.User.Property.UserName.ToString(), term);
                srequest.Filter(exp);
            }
            var result = await GetListAsync<Infos.User>(srequest);
            srequest.Identity.TenantId = tenantid;
            return result;
        }

        /// <summary>
        /// Turns users into options labelled by FirstName with UserId as the value, then appends
        /// "All" with value "0". An empty result yields a single "No Data found" option with an
        /// empty value. TotalRecords is set to 10 whatever the number of options.
        /// </summary>
        [SelectMethod(ApiName = "Get Users", AppName = "platform", Description = "To Get Users", UniqueName = "ellano_common_autocompleteusers", MethodName = "getcommonusers", ModuleName = "users", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> UserAutocompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            try
            {
                SelectResponse<List<Infos.User>> info = await GetUsersAsync(srequest, term);
                List<Option> options = new List<Option>();
                if (info.Result.Count() > 0)
                {
                    options = info.Result.Select(obj => new Option(obj.FirstName, obj.UserId.ToString())).ToList();
                    options.Add(new Option("All", "0"));
                }
                else
                    options.Add(new Option("No Data found", ""));
                SelectResponse<List<Option>> responseResult = new SelectResponse<List<Option>>
                {
                    Result = options,
                    TotalRecords = 10
                };
                return responseResult;
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Matches a user on Email AND ContactNumber, so both must equal the stored values. The
        /// filter is placed on the request built by SelectRequest.FromRequest rather than on the
        /// caller's request object.
        /// </summary>
        public async Task<SelectResponse<Infos.User>> GetUserAsync(SelectRequest request, string Email, string ContactNumber)
        {
            AppIdentity identity = new AppIdentity("", 0);
            var srequest = SelectRequest.FromRequest(request);
            Exp exp = Exp.And(Exp.Eq(Infos.User.Property.Email.ToString(), Email), Exp.Eq(Infos.User.Property.ContactNumber.ToString(), ContactNumber));
            exp = srequest.Filter() == null ? exp : srequest.Filter() & exp;
            srequest.Filter(exp);
            return await GetSingleAsync<Infos.User>(srequest);
        }

        /// <summary>
        /// Marks a user's email as confirmed by loading the entity and saving it as an update. With
        /// UserId 0 nothing is loaded, and a fresh UserEntity with only EmailConfirmed set is
        /// passed to SaveAsync.
        /// </summary>
        public async Task<ActionResponse> UpdateEmailConfirmedAsync(ActionRequest request, long UserId)
        {
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            UserEntity userEntity = new UserEntity();
            if (UserId != 0)
            {
                userEntity = await _repository.GetAsync<UserEntity>(sRequest, UserId);
                userEntity.__Id = UserId;
                userEntity.__IsNewEntity = false;
            }
            userEntity.EmailConfirmed = true;
            var result = await _repository.SaveAsync(request, userEntity);
            // Any status other than Error counts as success here; the success message text is
            // "200".
            if (result.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse("404", "Email updation failed");
            return ActionResponse.CreateSuccessResponse("200", "Email updation successful");
        }

        /// <summary>
        /// Sets statusid on the user found through the UserName overload with EllanoId, using a raw
        /// UPDATE run with TenantId 0. The tenant id is restored right after the execute. A missing
        /// user returns an error with an empty code.
        /// </summary>
        public async Task<ActionResponse> ChangeUserRelievedStatusAsync(ActionRequest request, string EllanoId, int StatusId)
        {
            using var requestTrans = await request.BeginTransactionAsync();
            var srequest = SelectRequest.FromRequest(request);
            long tenantid = request.Identity.TenantId;
            var userInfo = await GetUserAsync(srequest, EllanoId);
            if (userInfo.Result != null)
            {
                request.Identity.TenantId = 0;
                var select = new Update("EllanoCommon_Users").Value("statusid", StatusId).Where(Exp.Eq("UserId", userInfo.Result.UserId));
                var ds = await _repository.ExecuteAsync(request, select);
                request.Identity.TenantId = tenantid;
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("User Status Updated Successfully", null);
            }
            return ActionResponse.CreateErrorResponse("", "User Status Updated failed.");
        }

        /// <summary>
        /// Deletes a user and the user's tenant links in common scope. The UserTenantEntity rows
        /// are removed by their ellanoid column first, then the user row by UserId. The work runs
        /// on a new ActionRequest that copies only the caller's identity.
        /// </summary>
        public async Task<ActionResponse> DeleteUserAsync(ActionRequest arequest, string ellanoid)
        {
            ActionRequest cmnrequest = new ActionRequest { Identity = arequest.Identity, IsCommonRequest = true };
            var srequest = SelectRequest.FromRequest(cmnrequest);
            var userinfo = await GetUserAsync(srequest, ellanoid);
            if (userinfo.Result != null)
            {
                // EntityOptions points the delete at the user-tenant table with ellanoid as the
                // key column, so every link row for this EllanoId is targeted at once.
                var entOptions = new EntityOptions { TableName = new UserTenantEntity().__TableName, PkColumn = "ellanoid", Id = ellanoid };
                await _repository.DeleteAsync(cmnrequest, entOptions);

                await _repository.DeleteAsync<UserEntity>(cmnrequest, userinfo.Result.UserId);

                return ActionResponse.CreateSuccessResponse("User Deleted");
            }
            return ActionResponse.CreateErrorResponse("500", "User not found");
        }
        /// <summary>
        /// Finds the anonymous user whose PrimaryTenantId is the given tenant; the filter is the
        /// same one GetParentAnonymousUserAsync uses.
        /// </summary>
        public async Task<SelectResponse<Infos.User>> GetSupportAnonymousUserAsync(SelectRequest request, long Tenantid)
        {
            Exp exp = Exp.Eq(Infos.User.Property.IsAnonymousUser.ToString(), true);
            exp &= Exp.Eq(Infos.User.Property.PrimaryTenantId.ToString(), Tenantid);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);
            return await GetSingleAsync<Infos.User>(request);
        }
        /// <summary>
        /// Issues two six-digit codes, one for SMS and one for email, sends each through its
        /// channel, and stores both encrypted in one OTP row as "mobileCipher,emailCipher". Returns
        /// the saved OtpId, or 0 when the save fails. VerifyOtpAsync splits the stored string on
        /// the comma to check either code.
        /// </summary>
        public async Task<long> SendOtpAsync(ActionRequest request, Requests.Otp reqObj)
        {
            var srequest = SelectRequest.FromRequest(request);
            string mobileOtp = "123456";
            string emailOtp = "123456";
            // Random codes are drawn only in production. GetInt32(0, 999999) excludes the upper
            // bound, and the D6 format zero-pads, so 42 becomes "000042".
            if (ConfigurationRegistry.IsProductionEnvironment())
            {
                mobileOtp = RandomNumberGenerator.GetInt32(0, 999999).ToString("D6");
                emailOtp =  RandomNumberGenerator.GetInt32(0, 999999).ToString("D6");
            }
            ITokenHelper keyProvider = DependencyConfig.Resolve<ITokenHelper>();
            var encryptedMobileOtp =  await keyProvider.EncryptAsync(mobileOtp);
            var encryptedEmailOtp =  await keyProvider.EncryptAsync(emailOtp);
            // Capitalises the first letter of each name and joins them with a space: "abc" and
            // "xyz" give "Abc Xyz". An empty first or last name makes the [0] index throw.
            string Name = char.ToUpper(reqObj.FirstName[0]) + reqObj.FirstName.Substring(1) + " " + char.ToUpper(reqObj.LastName[0]) + reqObj.LastName.Substring(1);
            
            // One template produces both messages. Name and NewLine are filled once, then {{OTP}}
            // is replaced separately with each code plus a trailing space.
            string MessageBody = ConfigurationRegistry.Configuration["DefaultTemplates:Email:RegistrationOTP"];
            MessageBody = MessageBody.Replace("{{Name}}", Name);
            MessageBody = MessageBody.Replace("{{NewLine}}", Environment.NewLine);
            string MobileMsg = MessageBody.Replace("{{OTP}}", mobileOtp + " ");
            string EmailMsg = MessageBody.Replace("{{OTP}}", emailOtp + " ");

            //SMS START
            string SettingKey = ConfigurationRegistry.Configuration["AppSettings:DefaultSmsSetting"];
            // The SMS setting is found by the key configured at AppSettings:DefaultSmsSetting. Its
            // SettingValue is a URL template with {{mobileno}} and {{message}} slots, and its
            // SettingName and SettingKey are logged as sender and provider. Result is read
            // directly, so the setting must exist.
            SelectResponse<Infos.Setting> MessageSetting = await _commonManager.GetSettingByKeyAsync(srequest, SettingKey);
            string url = MessageSetting.Result.SettingValue;
            // Here the message goes into the URL without URL encoding, whereas
            // SendRegistrationOtpAsync encodes it first.
            url = url.Replace("{{mobileno}}", reqObj.ContactNumber).Replace("{{message}}", MobileMsg);
            // The URL is built before this check, but the request is sent only when a contact
            // number is given.
            if (!string.IsNullOrEmpty(reqObj.ContactNumber))
            {
                WebClient webClient = new WebClient();
                // Any exception from the HTTP call or the logging is caught and discarded, so the
                // email send and the OTP save still run when SMS fails.
                try
                {
                    // The provider's response body is kept as the delivery report and handed to
                    // Sms.On_SmsSent along with the message details.
                    var reader = new StreamReader(webClient.OpenRead(url));
                    var responseCode = reader.ReadToEnd();
                    Sms.Requests.Sms smsreq = new Sms.Requests.Sms();
                    smsreq.FromUserId = request.Identity.UserId;
                    smsreq.SmsBody = MobileMsg;
                    smsreq.ToPhoneNumber = reqObj.ContactNumber;
                    smsreq.IsSystemGenerated = false;
                    smsreq.SenderName = MessageSetting.Result.SettingName;
                    smsreq.DeliveryReport = responseCode;
                    smsreq.ProviderName = MessageSetting.Result.SettingKey;
                    smsreq.Description = "Registration OTP";
                    smsreq.Url = url;
                    Sms.Requests.Sms.On_SmsSent(request, smsreq, responseCode);
                }
                catch (Exception) { }
            }
            //SMS END
            //EMAIL START
            string mailsetting = ConfigurationRegistry.Configuration["DefaultEmailSettings:setting"];
            // Email is sent only when DefaultEmailSettings:setting is configured. The value is
            // Base64 of "user:password" and is split at the first colon, so a password may itself
            // contain colons.
            if (!string.IsNullOrEmpty(mailsetting))
            {
                mailsetting = Encoding.UTF8.GetString(Convert.FromBase64String(mailsetting));
                var credentials = mailsetting.Split(':', 2);
                string Encryptedemail = credentials[0];
                string Encryptedpwd = credentials[1];
                // Port, default-credential and SSL settings are parsed from configuration on each
                // send; a missing or malformed value throws from int.Parse or bool.Parse.
                SmtpClient smtp = new SmtpClient(ConfigurationRegistry.Configuration["DefaultEmailSettings:smtpclient"])
                {
                    Port = int.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:port"]),
                    UseDefaultCredentials = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:defaultcredentials"]),
                    EnableSsl = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:enablessl"])
                };
                smtp.Credentials = new NetworkCredential(Encryptedemail, Encryptedpwd);
                await EmailHelper.SendAsync(smtp, reqObj.Email, "OTP for Registration-" + reqObj.TenantName, EmailMsg, null, Encryptedemail);
            }
            //EMAIL END
            string Otp = encryptedMobileOtp + "," +encryptedEmailOtp;
            // The pair is stored mobile first, email second, and VerifyOtpAsync relies on that
            // order. Passing reqObj.OtpId lets a later send overwrite the same row instead of
            // adding one.
            Requests.Otp OptRequest = new Requests.Otp { OtpId = reqObj.OtpId, EncrytedOtp = Otp };
            var OtpInfo = await SaveUserOtpAsync(request, OptRequest);
            if (OtpInfo.Status == ResponseStatus.Error) return 0;
            return OtpInfo.Result.OtpId;
        }

        /// <summary>
        /// Sends one six-digit registration code by email, SMS or both, and stores it encrypted as
        /// a single value. VerifyOtpAsync therefore finds it in the mobile slot and sets
        /// ContactConfirmed on a match. When both ContactOrEmail and ContactNumber are set, email
        /// goes to ContactOrEmail and SMS to ContactNumber. Otherwise a '@' in ContactOrEmail
        /// selects email, and anything else is treated as a phone number.
        /// </summary>
        public async Task<long> SendRegistrationOtpAsync(ActionRequest request, Requests.Otp obj)
        {
            var srequest = SelectRequest.FromRequest(request);
            string Otp = "123456";
            if (ConfigurationRegistry.IsProductionEnvironment())
                Otp = RandomNumberGenerator.GetInt32(0, 999999).ToString("D6");
            ITokenHelper keyProvider = DependencyConfig.Resolve<ITokenHelper>();
            var returnValue = await keyProvider.EncryptAsync(Otp);
            if (!string.IsNullOrEmpty(obj.ContactOrEmail) && !string.IsNullOrEmpty(obj.ContactNumber))
            {
                //MAIL START
                string EmailBody = ConfigurationRegistry.Configuration["DefaultTemplates:Email:RegistrationMessage"];
                // The email template's placeholder is spelled {{Otp}}, while the SMS template uses
                // {{OTP}}; each Replace fills only its own spelling.
                EmailBody = EmailBody.Replace("{{Otp}}", Otp);
                string mailsetting = ConfigurationRegistry.Configuration["DefaultEmailSettings:setting"];
                if (!string.IsNullOrEmpty(mailsetting))
                {
                    mailsetting = Encoding.UTF8.GetString(Convert.FromBase64String(mailsetting));
                    var credentials = mailsetting.Split(':', 2);
                    string Encryptedemail = credentials[0];
                    string Encryptedpwd = credentials[1];
                    SmtpClient smtp = new SmtpClient(ConfigurationRegistry.Configuration["DefaultEmailSettings:smtpclient"])
                    {
                        Port = int.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:port"]),
                        UseDefaultCredentials = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:defaultcredentials"]),
                        EnableSsl = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:enablessl"])
                    };
                    smtp.Credentials = new NetworkCredential(Encryptedemail, Encryptedpwd);
                    await EmailHelper.SendAsync(smtp, obj.ContactOrEmail, "Welcome " + obj.FirstName, EmailBody, null, Encryptedemail);
                }
                //MAIL END
                //SMS START
                string MessageBody = ConfigurationRegistry.Configuration["DefaultTemplates:Sms:RegistrationMessage"];
                MessageBody = MessageBody.Replace("{{OTP}}", Otp + " ");
                MessageBody = MessageBody.Replace("{{Name}}", obj.FirstName);
                MessageBody = MessageBody.Replace("{{NewLine}}", Environment.NewLine);
                //SMS SEND
                string SettingKey = ConfigurationRegistry.Configuration["AppSettings:DefaultSmsSetting"];
                SelectResponse<Infos.Setting> MessageSetting = await _commonManager.GetSettingByKeyAsync(srequest, SettingKey);
                string url = MessageSetting.Result.SettingValue;
                // The body is trimmed and URL-encoded because it becomes part of the provider
                // URL's query string; for example, a space turns into '+'.
                MessageBody = HttpUtility.UrlEncode(MessageBody.TrimEnd());
                url = url.Replace("{{mobileno}}", obj.ContactNumber).Replace("{{message}}", MessageBody);
                // ContactNumber was already required to be non-empty by the enclosing condition,
                // so this check always passes here.
                if (!string.IsNullOrEmpty(obj.ContactNumber))
                {
                    WebClient webClient = new WebClient();
                    var reader = new StreamReader(webClient.OpenRead(url));
                    var responseCode = reader.ReadToEnd();
                    Sms.Requests.Sms smsreq = new Sms.Requests.Sms();
                    smsreq.FromUserId = request.Identity.UserId;
                    smsreq.SmsBody = MessageBody;
                    smsreq.ToPhoneNumber = obj.ContactNumber;
                    smsreq.IsSystemGenerated = false;
                    smsreq.SenderName = MessageSetting.Result.SettingName;
                    smsreq.DeliveryReport = responseCode;
                    smsreq.ProviderName = MessageSetting.Result.SettingKey;
                    smsreq.Description = "Registration OTP";
                    smsreq.Url = url;
                    Sms.Requests.Sms.On_SmsSent(request, smsreq, responseCode);
                }
                //SMS END
            }
            else
            {
                // An empty ContactOrEmail has no '@' and falls into the SMS branch. There the
                // emptiness check skips sending, but the OTP is still saved.
                if (obj.ContactOrEmail.Contains('@'))
                {
                    //MAIL START
                    string EmailBody = ConfigurationRegistry.Configuration["DefaultTemplates:Email:RegistrationMessage"];
                    EmailBody = EmailBody.Replace("{{Otp}}", Otp);
                    string mailsetting = ConfigurationRegistry.Configuration["DefaultEmailSettings:setting"];
                    if (!string.IsNullOrEmpty(mailsetting))
                    {
                        mailsetting = Encoding.UTF8.GetString(Convert.FromBase64String(mailsetting));
                        var credentials = mailsetting.Split(':', 2);
                        string Encryptedemail = credentials[0];
                        string Encryptedpwd = credentials[1];
                        SmtpClient smtp = new SmtpClient(ConfigurationRegistry.Configuration["DefaultEmailSettings:smtpclient"])
                        {
                            Port = int.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:port"]),
                            UseDefaultCredentials = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:defaultcredentials"]),
                            EnableSsl = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:enablessl"])
                        };
                        smtp.Credentials = new NetworkCredential(Encryptedemail, Encryptedpwd);
                        await EmailHelper.SendAsync(smtp, obj.ContactOrEmail, "Welcome " + obj.FirstName, EmailBody, null, Encryptedemail);
                    }
                    //MAIL END
                }
                else
                {
                    //SMS START
                    string MessageBody = ConfigurationRegistry.Configuration["DefaultTemplates:Sms:RegistrationMessage"];
                    MessageBody = MessageBody.Replace("{{OTP}}", Otp + " ");
                    MessageBody = MessageBody.Replace("{{Name}}", obj.FirstName);
                    MessageBody = MessageBody.Replace("{{NewLine}}", Environment.NewLine);
                    //SMS SEND
                    string SettingKey = ConfigurationRegistry.Configuration["AppSettings:DefaultSmsSetting"];
                    SelectResponse<Infos.Setting> MessageSetting = await _commonManager.GetSettingByKeyAsync(srequest, SettingKey);
                    string url = MessageSetting.Result.SettingValue;
                    MessageBody = HttpUtility.UrlEncode(MessageBody.TrimEnd());
                    // In this branch ContactOrEmail holds the phone number placed in the URL.
                    url = url.Replace("{{mobileno}}", obj.ContactOrEmail).Replace("{{message}}", MessageBody);
                    if (!string.IsNullOrEmpty(obj.ContactOrEmail))
                    {
                        WebClient webClient = new WebClient();
                        var reader = new StreamReader(webClient.OpenRead(url));
                        var responseCode = reader.ReadToEnd();
                        Sms.Requests.Sms smsreq = new Sms.Requests.Sms();
                        smsreq.FromUserId = request.Identity.UserId;
                        smsreq.SmsBody = MessageBody;
                        smsreq.ToPhoneNumber = obj.ContactNumber;
                        smsreq.IsSystemGenerated = false;
                        smsreq.SenderName = MessageSetting.Result.SettingName;
                        smsreq.DeliveryReport = responseCode;
                        smsreq.ProviderName = MessageSetting.Result.SettingKey;
                        smsreq.Description = "Registration OTP";
                        smsreq.Url = url;
                        Sms.Requests.Sms.On_SmsSent(request, smsreq, responseCode);
                    }
                    //SMS END
                }
            }
            string OtpVal = returnValue;
            // The stored value is a single cipher with no comma, which is why VerifyOtpAsync
            // leaves EmailOtp empty for it.
            Requests.Otp OptRequest = new Requests.Otp { OtpId = obj.OtpId, EncrytedOtp = OtpVal };
            var OtpInfo = await SaveUserOtpAsync(request, OptRequest);
            if (OtpInfo.Status == ResponseStatus.Error) return 0;
            return OtpInfo.Result.OtpId;
        }

        /// <summary>
        /// Sends a password-reset code to the user found by obj.EllanoId through the UserName
        /// overload. Returns 2 for an inactive user, 0 for an unknown user or a failed save, and
        /// the OtpId otherwise. The '@' test on ContactOrEmail only chooses the channel; the code
        /// is sent to the user's stored Email or ContactNumber.
        /// </summary>
        public async Task<long> SendSecurityCodeAsync(ActionRequest request, Requests.Otp obj)
        {
            var srequest = SelectRequest.FromRequest(request);
            var userResponse = await GetUserAsync(srequest, obj.EllanoId);
            if (userResponse.Result != null && userResponse.Result.StatusId == (int)RowStatus.InActive)
            {
                return 2;
            }
            else if (userResponse.Result == null)
            {
                return 0;
            }
            Infos.User user = userResponse.Result;
            string Otp= "123456";
            if (ConfigurationRegistry.IsProductionEnvironment())
              Otp = RandomNumberGenerator.GetInt32(0, 999999).ToString("D6");;
            ITokenHelper keyProvider = DependencyConfig.Resolve<ITokenHelper>();
            var returnValue = await keyProvider.EncryptAsync(Otp);
            var Name = user.FirstName;
            // The ResetOTP email template builds both messages, with {{OTP}} and {{NewLine}}
            // filled and no URL encoding before the SMS URL substitution.
            string MessageBody = ConfigurationRegistry.Configuration["DefaultTemplates:Email:ResetOTP"];
            MessageBody = MessageBody.Replace("{{OTP}}", Otp);
            MessageBody = MessageBody.Replace("{{NewLine}}", Environment.NewLine);
            string MobileMsg = MessageBody;
            string EmailMsg = MessageBody;
            if (obj.ContactOrEmail.Contains('@'))
            {
                //MAIL START
                string mailsetting = ConfigurationRegistry.Configuration["DefaultEmailSettings:setting"];
                if (!string.IsNullOrEmpty(mailsetting))
                {
                    mailsetting = Encoding.UTF8.GetString(Convert.FromBase64String(mailsetting));
                    var credentials = mailsetting.Split(':', 2);
                    string Encryptedemail = credentials[0];
                    string Encryptedpwd = credentials[1];
                    SmtpClient smtp = new SmtpClient(ConfigurationRegistry.Configuration["DefaultEmailSettings:smtpclient"])
                    {
                        Port = int.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:port"]),
                        UseDefaultCredentials = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:defaultcredentials"]),
                        EnableSsl = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:enablessl"])
                    };
                    smtp.Credentials = new NetworkCredential(Encryptedemail, Encryptedpwd);
                    await EmailHelper.SendAsync(smtp, user.Email, "Reset your Password", EmailMsg, null, Encryptedemail);
                }
                //MAIL END
            }
            else
            {
                //SMS START
                string SettingKey = ConfigurationRegistry.Configuration["AppSettings:DefaultSmsSetting"];
                SelectResponse<Infos.Setting> MessageSetting = await _commonManager.GetSettingByKeyAsync(srequest, SettingKey);
                string url = MessageSetting.Result.SettingValue;
                url = url.Replace("{{mobileno}}", user.ContactNumber).Replace("{{message}}", MobileMsg);
                // SMS is skipped when the stored user has no contact number, and the OTP row is
                // still saved afterwards.
                if (!string.IsNullOrEmpty(user.ContactNumber))
                {
                    WebClient webClient = new WebClient();
                    var reader = new StreamReader(webClient.OpenRead(url));
                    var responseCode = reader.ReadToEnd();
                    Sms.Requests.Sms smsreq = new Sms.Requests.Sms();
                    smsreq.FromUserId = request.Identity.UserId;
                    smsreq.SmsBody = MobileMsg;
                    smsreq.ToPhoneNumber = obj.ContactNumber;
                    smsreq.IsSystemGenerated = false;
                    smsreq.SenderName = MessageSetting.Result.SettingName;
                    smsreq.DeliveryReport = responseCode;
                    smsreq.ProviderName = MessageSetting.Result.SettingKey;
                    smsreq.Description = "Reset Password OTP";
                    smsreq.Url = url;
                    Sms.Requests.Sms.On_SmsSent(request, smsreq, responseCode);
                }
                //SMS END
            }
            string OtpVal = returnValue;
            Requests.Otp OptRequest = new Requests.Otp { OtpId = obj.OtpId, EncrytedOtp = OtpVal };
            var OtpInfo = await SaveUserOtpAsync(request, OptRequest);
            if (OtpInfo.Status == ResponseStatus.Error) return 0;
            return OtpInfo.Result.OtpId;
        }

        /// <summary>
        /// Re-sends a code by email only, using a body template supplied by the caller. An empty
        /// template returns 0 before anything is generated. The code is random in every
        /// environment. A phone value in ContactOrEmail sends nothing, but the new cipher is still
        /// saved.
        /// </summary>
        public async Task<long> ReSendOtpAsync(ActionRequest request, Requests.Otp obj, string EmailBody)
        {
            SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
            if (string.IsNullOrEmpty(EmailBody)) return 0;
            string Otp = RandomNumberGenerator.GetInt32(0, 999999).ToString("D6");
            EmailBody = EmailBody.Replace("{{OTP}}", Otp);
            ITokenHelper keyProvider = DependencyConfig.Resolve<ITokenHelper>();
            var returnValue = await keyProvider.EncryptAsync(Otp);
            if (obj.ContactOrEmail.Contains('@'))
            {
                //MAIL START
                string mailsetting = ConfigurationRegistry.Configuration["DefaultEmailSettings:setting"];
                if (!string.IsNullOrEmpty(mailsetting))
                {
                    mailsetting = Encoding.UTF8.GetString(Convert.FromBase64String(mailsetting));
                    var credentials = mailsetting.Split(':', 2);
                    string Encryptedemail = credentials[0];
                    string Encryptedpwd = credentials[1];
                    SmtpClient smtp = new SmtpClient(ConfigurationRegistry.Configuration["DefaultEmailSettings:smtpclient"])
                    {
                        Port = int.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:port"]),
                        UseDefaultCredentials = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:defaultcredentials"]),
                        EnableSsl = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:enablessl"])
                    };
                    smtp.Credentials = new NetworkCredential(Encryptedemail, Encryptedpwd);
                    await EmailHelper.SendAsync(smtp, obj.ContactOrEmail, "Resend OTP ", EmailBody, null, Encryptedemail);
                }
                //MAIL END
            }
            string OtpVal = returnValue;
            Requests.Otp OptRequest = new Requests.Otp { OtpId = obj.OtpId, EncrytedOtp = OtpVal };
            // The save runs in common scope; the caller's original setting is put back after a
            // successful save.
            var isCommonRequest =  request.IsCommonRequest;
            request.IsCommonRequest = true;
            var OtpInfo = await SaveUserOtpAsync(request, OptRequest);
            if (OtpInfo.Status == ResponseStatus.Error) return 0;
            request.IsCommonRequest = isCommonRequest;
            return OtpInfo.Result.OtpId;
        }

        /// <summary>
        /// Sends the registration confirmation for a new tenant by SMS and email, using one message
        /// built from the TenantRegistrationMessage template. The user name slot reads
        /// "&lt;ContactNumber&gt; Or &lt;Email&gt;," and the password slot carries obj.Password.
        /// Always returns success; an empty ContactNumber skips SMS, and a missing mail setting
        /// skips email.
        /// </summary>
        public async Task<ActionResponse> SendTenantSuccessMsgAsync(ActionRequest request, Requests.User obj)
        {
            var srequest = SelectRequest.FromRequest(request);
            string Name = char.ToUpper(obj.FirstName[0]) + obj.FirstName.Substring(1) + " " + char.ToUpper(obj.LastName[0]) + obj.LastName.Substring(1);
            string MessageBody = ConfigurationRegistry.Configuration["DefaultTemplates:Email:TenantRegistrationMessage"];
            MessageBody = MessageBody.Replace("{{Name}}", Name);
            MessageBody = MessageBody.Replace("{{URL}}", "https://test.app.example ,");
            MessageBody = MessageBody.Replace("{{MainTenantName}}", obj.TenantName + " ");
            MessageBody = MessageBody.Replace("{{TenantName}}", obj.TenantName + ",");
            MessageBody = MessageBody.Replace("{{UserName}}", obj.ContactNumber + " Or " + obj.Email + ",");
            MessageBody = MessageBody.Replace("{{Password}}", obj.Password);
            MessageBody = MessageBody.Replace("{{NewLine}}", Environment.NewLine);
            //SMS START
            SelectResponse<Infos.Setting> MessageSetting = await _commonManager.GetSettingByKeyAsync(srequest, Settings.Pracharnama.ToString());
            string url = MessageSetting.Result.SettingValue;
            url = url.Replace("{{mobileno}}", obj.ContactNumber).Replace("{{message}}", MessageBody).Replace("{{Apikey}}", "").Replace("{{senderId}}", MessageSetting.Result.SettingName);
            if (!string.IsNullOrEmpty(obj.ContactNumber))
            {
                WebClient webClient = new WebClient();
                var reader = new StreamReader(webClient.OpenRead(url));
                var responseCode = reader.ReadToEnd();
                Sms.Requests.Sms smsreq = new Sms.Requests.Sms();
                smsreq.FromUserId = request.Identity.UserId;
                smsreq.SmsBody = MessageBody;
                smsreq.ToPhoneNumber = obj.ContactNumber;
                smsreq.IsSystemGenerated = false;
                smsreq.SenderName = MessageSetting.Result.SettingName;
                smsreq.DeliveryReport = responseCode;
                smsreq.ProviderName = MessageSetting.Result.SettingKey;
                smsreq.Description = "Tenant Registration Message";
                smsreq.Url = url;
                Sms.Requests.Sms.On_SmsSent(request, smsreq, responseCode);
            }
            //SMS END
            SelectResponse<Infos.Setting> settingInfo = await _commonManager.GetSettingByKeyAsync(srequest, Settings.EllanoMail.ToString());
            // Mail credentials here come from a stored setting whose value is plain
            // "user:password", split at the first colon, instead of the Base64 configuration value
            // the OTP senders decode.
            if (settingInfo.Result != null)
            {
                string[] values = settingInfo.Result.SettingValue.Split(':', 2);
                SmtpClient smtp = new SmtpClient(ConfigurationRegistry.Configuration["DefaultEmailSettings:smtpclient"])
                {
                    Port = int.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:port"]),
                    UseDefaultCredentials = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:defaultcredentials"]),
                    EnableSsl = bool.Parse(ConfigurationRegistry.Configuration["DefaultEmailSettings:enablessl"]),
                    Credentials = new NetworkCredential(values[0], values[1])
                };
                await EmailHelper.SendAsync(smtp, obj.Email, "Thank you for Registering with " + obj.TenantName, MessageBody, null, values[0]);
            }
            return ActionResponse.CreateSuccessResponse("Message Sent Successfully", null);
        }

        /// <summary>
        /// Inserts or updates an OTP row. OtpValidateDate is set to the current UTC time on every
        /// save, and that date starts the five-minute window checked by VerifyOtpAsync, so
        /// re-saving an existing OtpId restarts the window. On success the row is re-read through
        /// GetOtpAsync before commit.
        /// </summary>
        public async Task<ActionResponse<Infos.Otp>> SaveUserOtpAsync(ActionRequest request, Requests.Otp obj)
        {
            using var requestTrans = await request.BeginTransactionAsync();
            try
            {
                var identity = request.Identity;
                if (identity == null)
                {
                    return ActionResponse<Infos.Otp>.CreateErrorResponse(ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
                }
                var srequest = SelectRequest.FromRequest(request);
                OtpEntity OtpEntity = null;
                // OtpId 0 always creates a new row; a non-zero id that finds nothing also falls
                // back to an insert.
                if (obj.OtpId != 0)
                    OtpEntity = await _repository.GetAsync<OtpEntity>(srequest, obj.OtpId);
                if (OtpEntity == null)
                    OtpEntity = new OtpEntity { __IsNewEntity = true };
                else
                {
                    OtpEntity.__IsNewEntity = false;
                    OtpEntity.__Id = obj.OtpId;
                }

                OtpEntity.EncrytedOtp = obj.EncrytedOtp;
                OtpEntity.OtpValidateDate = DateTime.UtcNow;

                var result = await _repository.SaveAsync(request, OtpEntity);
                if (result.Status == ResponseStatus.Success)
                {
                    OtpEntity = result.Result;
                    var OtpInfo = await GetOtpAsync(srequest, OtpEntity.__Id);
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse<Infos.Otp>.CreateSuccessResponse("Otp Saved Successfuly", OtpInfo.Result);
                }
                else
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<Infos.Otp>.CreateErrorResponse("417", "Otp Save Failed");
                }
            }
            catch (Exception exp)
            {
                return ActionResponse<Infos.Otp>.CreateErrorResponse(GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, exp.Message.ToString()), exp.Message.ToString());
            }
        }

        /// <summary>
        /// Reads one OTP row by id, ANDed onto the request's existing filter; exceptions are turned
        /// into an error response.
        /// </summary>
        public async Task<SelectResponse<Infos.Otp>> GetOtpAsync(SelectRequest srequest, long OtpId)
        {
            try
            {
                Exp exp = Exp.Eq(Infos.Otp.Property.OtpId.ToString(), OtpId);
                exp = srequest.Filter() == null ? exp : srequest.Filter() & exp;
                srequest.Filter(exp);
                return await GetSingleAsync<Infos.Otp>(srequest);
            }
            catch (Exception exp)
            {
                return SelectResponse<Infos.Otp>.CreateErrorResponse(GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, exp.Message.ToString()), exp.Message.ToString());
            }
        }

        /// <summary>
        /// Checks a user-entered code against a stored OTP row. The response always has success
        /// status; callers read ContactConfirmed and EmailConfirmed. A missing row yields a null
        /// Result, and expiry is the only error.
        /// </summary>
        public async Task<ActionResponse<Infos.Otp>> VerifyOtpAsync(ActionRequest request, Requests.Otp otpObj)
        {
            var srequest = SelectRequest.FromRequest(request);
            long OtpId = otpObj.OtpId;
            // The entered code is trimmed, so " 004217 " is compared as "004217".
            string UserOtp = otpObj.UserOtp.Trim();
            var OtpInfo = await GetOtpAsync(srequest, Convert.ToInt64(OtpId));
            if (OtpInfo.Result != null)
            {
                // Both flags are cleared first, so only a match in this call can set either one.
                OtpInfo.Result.ContactConfirmed = false;
                OtpInfo.Result.EmailConfirmed = false;
                // Elapsed minutes are truncated to an int before the comparison: 5 min 59 s gives
                // 5 and is accepted, while 6 min 0 s gives 6 and expires.
                int timedifference = (int)DateTime.UtcNow.Subtract(OtpInfo.Result.OtpValidateDate).TotalMinutes;
                if (timedifference > 5) return ActionResponse<Infos.Otp>.CreateErrorResponse("2", "Otp Expired, Please click on Resend to get new OTP");
                // The stored value is either "mobile" or "mobile,email" ciphers; with a single
                // value there is no email code and EmailOtp stays empty.
                string[] OtpString = OtpInfo.Result.EncrytedOtp.Split(',');
                ITokenHelper keyProvider = DependencyConfig.Resolve<ITokenHelper>();
                var MobileOtp = await keyProvider.DecryptAsync(OtpString[0]);
                var EmailOtp = "";
                if (OtpString.Length>1)
                 EmailOtp =  await keyProvider.DecryptAsync(OtpString[1]);
                // The mobile code is tested first, so when both codes are equal only
                // ContactConfirmed is set. An empty EmailOtp never matches.
                if (MobileOtp == UserOtp)
                {
                    OtpInfo.Result.ContactConfirmed = true;
                }
                else if (EmailOtp == UserOtp && !string.IsNullOrEmpty(EmailOtp))
                {
                    OtpInfo.Result.EmailConfirmed = true;
                }
            }
            return ActionResponse<Infos.Otp>.CreateSuccessResponse("", OtpInfo.Result);
        }

        /// <summary>
        /// Signs a user in by UserName or, when UserName is empty, by EllanoId. UserName is matched
        /// against Email ignoring case or against ContactNumber exactly. Only Active users whose
        /// lock is off or already expired qualify. With a correct password an internal session is
        /// generated and attached as the result's Identity, and the tenant is marked logged in if
        /// it was not yet.
        /// </summary>
        public async Task<SelectResponse<Infos.User>> SignInAsync(SelectRequest request, string UserName, string Password, string EllanoId, bool ShouldLockout)
        {
            if (string.IsNullOrEmpty(UserName) && string.IsNullOrEmpty(EllanoId))
            {
                return SelectResponse<Infos.User>.CreateErrorResponse("500", "Invalid Login Details !");
            }
            DateTime dateTimeOffset = DateTime.UtcNow;
            // Example: LockOutEnabled true with LockOutEndDate 10:15 UTC is rejected at 10:10 and
            // accepted at 10:16.
            Exp exp = Exp.Eq(Infos.User.Property.StatusId.ToString(), (int)RowStatus.Active)
                    & (Exp.Eq(Infos.User.Property.LockOutEnabled.ToString(), false)
                        | Exp.Lt(Infos.User.Property.LockOutEndDate.ToString(), dateTimeOffset));
                if (!string.IsNullOrEmpty(UserName))
                    exp &= Exp.EqCaseInSensitive(Infos.User.Property.Email.ToString(), UserName) | Exp.Eq(Infos.User.Property.ContactNumber.ToString(), UserName);
                else
                    exp &= Exp.Eq(Infos.User.Property.EllanoId.ToString(), EllanoId);
            
            // The caller's filter is replaced, not combined, and the identity is swapped for an
            // empty AppIdentity before the query runs.
            request.Filter(exp);
            AppIdentity identity = new AppIdentity();
            request.Identity = identity;
            var response = await GetSingleAsync<Infos.User>(request);
            if (response.Result != null)
            {
                bool isValidPassword = SecurityProvider.VerifyPassword(Password, response.Result.PasswordHash, response.Result.SecurityStamp);
                if (!isValidPassword)
                {
                    // A wrong password returns an error, while a user who fails the filter comes
                    // back as a response with a null Result.
                    return SelectResponse<Infos.User>.CreateErrorResponse("500", "Invalid Password");
                }
                string username = response.Result.EllanoId;
                // GenerateSessionAsync is internal, so MaxSessionsPerUser does not limit this
                // path. A null identity produces a null Result, the same shape as no matching
                // user.
                identity = await GenerateSessionAsync(username);
                if (identity == null)
                {
                    response.Result = null;
                    return response;
                }
                response.Result.Identity = identity;
                // The tenant is flagged IsLoggedIn through ITenancyManager when the identity's
                // tenant is not flagged yet; the update request carries the new identity.
                if (!identity.Tenant.IsLoggedIn)
                {
                    var arequest = new ActionRequest { Identity = identity };
                    ITenancyManager _tenantmanager = DependencyConfig.Resolve<ITenancyManager>();
                    await _tenantmanager.UpdateTenantIsLoggedInAsync(arequest, true);
                }
            }
            return response;
        }
        /// <summary>
        /// Runs the same lookup and password check as SignInAsync but reports the outcome as a
        /// SessionResult. The session it builds is non-internal, so a tenant with a non-zero
        /// MaxSessionsPerUser can refuse it through SessionManager.Validate; that refusal is
        /// returned unchanged. A user who fails the filter gets "Identity Generation Failed !".
        /// </summary>
        public async Task<SessionResult> SignInNewAsync(SelectRequest request, string UserName, string Password, string EllanoId, bool ShouldLockout)
        {
            if (string.IsNullOrEmpty(UserName) && string.IsNullOrEmpty(EllanoId))
            {
                return SessionResult.Fail("Invalid Login Details !");
            }
            DateTime dateTimeOffset = DateTime.UtcNow;
            Exp exp = Exp.Eq(Infos.User.Property.StatusId.ToString(), (int)RowStatus.Active)
                    & (Exp.Eq(Infos.User.Property.LockOutEnabled.ToString(), false)
                        | Exp.Lt(Infos.User.Property.LockOutEndDate.ToString(), dateTimeOffset));
            if (!string.IsNullOrEmpty(UserName))
                exp &= Exp.EqCaseInSensitive(Infos.User.Property.Email.ToString(), UserName) | Exp.Eq(Infos.User.Property.ContactNumber.ToString(), UserName);
            else
                exp &= Exp.Eq(Infos.User.Property.EllanoId.ToString(), EllanoId);

            request.Filter(exp);
            AppIdentity identity = new AppIdentity();
            request.Identity = identity;
            var response = await GetSingleAsync<Infos.User>(request);
            if (response.Result != null)
            {
                bool isValidPassword = SecurityProvider.VerifyPassword(Password, response.Result.PasswordHash, response.Result.SecurityStamp);
                if (!isValidPassword)
                {
                    return SessionResult.Fail("Invalid Password");
                }
                string username = response.Result.EllanoId;
                // Tenant id 0 makes the identity manager fetch the user's identity without a
                // tenant id.
                var result = await _validateAndGenerateSessionAsync(username, 0, false);
                if (result.Status != SessionStatus.Success)
                {
                    return result;
                }
                identity = result.CurrentSession;             
                response.Result.Identity = identity;
                if (!identity.Tenant.IsLoggedIn)
                {
                    var arequest = new ActionRequest { Identity = identity };
                    ITenancyManager _tenantmanager = DependencyConfig.Resolve<ITenancyManager>();
                    await _tenantmanager.UpdateTenantIsLoggedInAsync(arequest, true);
                }
                return SessionResult.Success(result.CurrentSession);
            }
            return SessionResult.Fail("Identity Generation Failed !");
        }

        /// <summary>
        /// Replaces an existing session. The identity for sessionid is removed from
        /// IdentityRegistry, then a new non-internal session is created for the same EllanoId and
        /// tenant, so the session limit is checked for it. An unknown session id fails before
        /// anything is removed.
        /// </summary>
        public async Task<SessionResult> OverrideSessionAsync(string sessionid) {
            var identity = IdentityRegistry.GetIdentityBySessionId(sessionid);
            if(identity == null)
                return SessionResult.Fail("Invalid Session to Terminate");
            string ellanoid = identity.EllanoId;
            long tenantid = identity.TenantId;
            IdentityRegistry.RemoveIdentitySession(sessionid);
            return await _validateAndGenerateSessionAsync(ellanoid,tenantid, false);
        }

        /// <summary>
        /// Internal session without a tenant id; the session limit is not checked.
        /// </summary>
        public async Task<AppIdentity> GenerateSessionAsync(string username)
        {
            return await _generateSessionAsync(username, 0);
        }
        /// <summary>
        /// Internal session for the given tenant; tenantid 0 behaves like the one-argument
        /// overload.
        /// </summary>
        public async Task<AppIdentity> GenerateSessionAsync(string username, long tenantid)
        {
            return await _generateSessionAsync(username, tenantid);
        }
        private async Task<AppIdentity> _generateSessionAsync(string username, long tenantid)
        {
            var sessionResult = await _validateAndGenerateSessionAsync(username, tenantid, true);
            return sessionResult.CurrentSession;
        }
        /// <summary>
        /// Builds and registers a session the same way as the validated path, but with no
        /// session-limit check and no internal flag passed to the registry.
        /// </summary>
        private async Task<AppIdentity> _generateSession_oldAsync(string username, long tenantid)
        {
            string session = "";
            AppIdentity identity = new AppIdentity(username, 0);
            var srequest = new SelectRequest { Identity = identity };
            if (tenantid != 0)
            {
                identity = await _identityManager.GetIdentityAsync(srequest, username, tenantid);
            }
            else
            {
                identity = await _identityManager.GetIdentityAsync(srequest, username);
            }

            if (identity == null) return null;
            session = Guid.NewGuid().ToString();
            identity.SessionId = session;
            identity.ConfigureSettings();
            IdentityRegistry.AddIdentitySession(session, identity);
            return identity;
        }

        /// <summary>
        /// Core session builder. It fetches the identity with or without a tenant id. For an
        /// external new session (isinternal false and no session given) it checks the tenant's
        /// MaxSessionsPerUser when that is non-zero. A supplied session id is kept instead of a new
        /// GUID. The identity is configured and registered under the id, and isinternal is passed
        /// to the registry.
        /// </summary>
        private async Task<SessionResult> _validateAndGenerateSessionAsync(string username, long tenantid, bool isinternal, string session=null)
        {
            var isNewSession = String.IsNullOrEmpty(session);
            AppIdentity identity = new AppIdentity(username, 0);
            var srequest = new SelectRequest { Identity = identity };
            if (tenantid != 0)
            {
                identity = await _identityManager.GetIdentityAsync(srequest, username, tenantid);
            }
            else
            {
                identity = await _identityManager.GetIdentityAsync(srequest, username);
            }

            if (identity == null)
                return SessionResult.Fail("Failed to Generate Identity !");
            // Non-short-circuit & on two already-computed bools gives the same result as &&.
            // Example: ReGenerateIdentityAsync passes a session id, so isNewSession is false and
            // no limit check runs.
            if (!isinternal & isNewSession)
            {
                // A MaxSessionsPerUser of 0 means no limit, so validation is skipped.
                if (identity.Tenant.MaxSessionsPerUser != 0)
                {
                    var validateResult = SessionManager.Validate(identity.EllanoId, identity.TenantId, identity.Tenant.MaxSessionsPerUser);
                    if (validateResult.Status != SessionStatus.Success)
                    {
                        return validateResult;
                    }
                }
            }
            if (isNewSession)
                session = Guid.NewGuid().ToString();
            identity.SessionId = session;
            identity.ConfigureSettings();
            IdentityRegistry.AddIdentitySession(session, identity, isinternal);
            return SessionResult.Success(identity);
        }

        /// <summary>
        /// Rebuilds the identity behind an existing session under the same session id. Tenant id 0
        /// is passed, so the identity is fetched without the old session's tenant id. Returns null
        /// for an unknown session or a failed rebuild.
        /// </summary>
        public async Task<AppIdentity> ReGenerateIdentityAsync(string sessionid)
        {
            AppIdentity _oldIdentity = IdentityRegistry.GetIdentityBySessionId(sessionid);
            if(_oldIdentity == null) return _oldIdentity;
            var newIdentity = await _validateAndGenerateSessionAsync(_oldIdentity.EllanoId, 0, false, _oldIdentity.SessionId);
            if (newIdentity.Status == SessionStatus.Success) return newIdentity.CurrentSession;
            return null;
        }

        /// <summary>
        /// Finds the caller's secondary tenant through ICommonManager and builds a session in it.
        /// Returns null when there is no secondary tenant or no connected-tenant link.
        /// </summary>
        public async Task<AppIdentity> GenerateSecondaryIdentityAsync(Data.Request request)
        {
            long seTenantid = 0;
            var sreq = new SelectRequest { Identity = request.Identity };
            var secTenantRes = await _commonManager.GetSecondaryTenantAsync(sreq);
            var secTenant = secTenantRes.Result;
            if (secTenant == null)
                return null;
            seTenantid = secTenant.TenantId;
            return await _generateSecondaryIdentityAsync(request, seTenantid);
        }
        public async Task<AppIdentity> GenerateSecondaryIdentityAsync(Data.Request request, long tenantid)
        {
            return await _generateSecondaryIdentityAsync(request, tenantid);
        }
        /// <summary>
        /// Requires a connected-tenant link between the caller and the target tenant before
        /// creating an internal session for the caller's EllanoId in that tenant.
        /// </summary>
        private async Task<AppIdentity> _generateSecondaryIdentityAsync(Data.Request request, long tenantid)
        {
            var sreq = new SelectRequest { Identity = request.Identity };
            var secTenantRes = await _commonManager.GetConnectedTenantAsync(sreq, tenantid);
            var secTenant = secTenantRes.Result;
            if (secTenant == null)
                return null;
            return await GenerateSessionAsync(request.Identity.EllanoId, tenantid);
        }
        /// <summary>
        /// Uses the user's StaticSession token itself as the session id, so repeated calls register
        /// under the same key. The identity is fetched by UserName without a tenant id, registered,
        /// and then given its SessionId and settings on the same object.
        /// </summary>
        public async Task<AppIdentity> GenerateStaticSessionAsync(string Token)
        {
            var srequest = new SelectRequest { Identity = new AppIdentity() };
            var userInfo = await GetUserByTokenAsync(srequest, Token);
            if (userInfo.Result != null)
            {
                AppIdentity identity = await _identityManager.GetIdentityAsync(srequest, userInfo.Result.UserName);
                if (identity == null) return null;
                IdentityRegistry.AddIdentitySession(Token, identity);
                identity.SessionId = Token;
                identity.ConfigureSettings();
                return identity;
            }
            return null;
        }
        /// <summary>
        /// Builds a session for the anonymous user found by GetAnonymousUserAsync under a fresh
        /// GUID session id; returns null when no such user or identity exists.
        /// </summary>
        public async Task<AppIdentity> GenerateIdentityForAnonymousUserAsync()
        {
            var srequest = new SelectRequest { Identity = new AppIdentity() };
            var userInfo = await GetAnonymousUserAsync(srequest);
            if (userInfo.Result != null)
            {
                AppIdentity identity = new AppIdentity(userInfo.Result.UserName, 0);
                identity = await _identityManager.GetIdentityAsync(srequest, userInfo.Result.UserName);
                if (identity == null) return null;
                identity.SessionId = Guid.NewGuid().ToString();
                IdentityRegistry.AddIdentitySession(identity.SessionId, identity);
                identity.ConfigureSettings();
                identity.ConfigureSettings();
                return identity;
            }
            return null;
        }
        /// <summary>
        /// Builds an anonymous session for the tenant named at TemplateSettings:TenantName. The
        /// tenant lookup must find that tenant, because its Result is read without a null check.
        /// </summary>
        public async Task<AppIdentity> GenerateIdentityForParentAnonymousUserAsync()
        {
            string TenantName = ConfigurationRegistry.Configuration["TemplateSettings:TenantName"];
            var srequest = new SelectRequest { Identity = new AppIdentity() };
            var tenantinfo = await _commonManager.GetTenantByNameAsync(srequest, TenantName);
            var userInfo = await GetParentAnonymousUserAsync(srequest, tenantinfo.Result.TenantId);
            if (userInfo.Result != null)
            {
                AppIdentity identity = new AppIdentity(userInfo.Result.UserName, 0);
                identity = await _identityManager.GetIdentityAsync(srequest, userInfo.Result.UserName);
                if (identity == null) return null;
                identity.SessionId = Guid.NewGuid().ToString();
                identity.ConfigureSettings();
                IdentityRegistry.AddIdentitySession(identity.SessionId, identity);
                return identity;
            }
            return null;
        }
        /// <summary>
        /// Matches a user that is anonymous and whose PrimaryTenantId equals the given tenant,
        /// ANDed onto any existing filter.
        /// </summary>
        public async Task<SelectResponse<Infos.User>> GetParentAnonymousUserAsync(SelectRequest request, long Tenantid)
        {
            Exp exp = Exp.Eq(Infos.User.Property.IsAnonymousUser.ToString(), true);
            exp &= Exp.Eq(Infos.User.Property.PrimaryTenantId.ToString(), Tenantid);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);
            return await GetSingleAsync<Infos.User>(request);
        }
        /// <summary>
        /// Sets the tenant as default for the EllanoId stored on the tenant record, then fetches
        /// that EllanoId's identity without a tenant id and registers it under a new GUID. The
        /// default is set first, so the fetch runs after the change. Returns null if the tenant or
        /// the identity is not found.
        /// </summary>
        public async Task<AppIdentity> GenerateAdminAuthenticationAsync(long TenantId)
        {
            var srequest = new SelectRequest { Identity = new AppIdentity() };

            // The ActionRequest is built from the same empty-identity SelectRequest, so both calls
            // share that identity.
            var arequest = ActionRequest.FromRequest(srequest);
            var tenantInfo = await _commonManager.GetTenantAsync(srequest, TenantId);
            if (tenantInfo.Result != null)
            {
                await _commonManager.SetTenantAsDefaultAsync(arequest, TenantId, tenantInfo.Result.EllanoId);
                AppIdentity identity = await _identityManager.GetIdentityAsync(srequest, tenantInfo.Result.EllanoId);
                if (identity == null) return null;
                identity.SessionId = Guid.NewGuid().ToString();
                identity.ConfigureSettings();
                IdentityRegistry.AddIdentitySession(identity.SessionId, identity);
                return identity;
            }
            return null;
        }
        /// <summary>
        /// Works like GenerateStaticSessionAsync, but sets TenantId on the lookup identity after
        /// the token search, so the identity fetch runs with that tenant id on the request.
        /// </summary>
        public async Task<AppIdentity> GenerateStaticSessionbyTenantidAsync(string Token, int tenantid)
        {
            var srequest = new SelectRequest { Identity = new AppIdentity() };
            var userInfo = await GetUserByTokenAsync(srequest, Token);
            srequest.Identity.TenantId = tenantid;
            if (userInfo.Result != null)
            {
                AppIdentity identity = new AppIdentity(userInfo.Result.UserName, 0);
                identity = await _identityManager.GetIdentityAsync(srequest, userInfo.Result.UserName);
                if (identity == null) return null;
                IdentityRegistry.AddIdentitySession(Token, identity);
                identity.SessionId = Token;
                identity.ConfigureSettings();
                return identity;
            }
            return null;
        }
        /// <summary>
        /// Re-hashes the password of the user named in obj, with TenantId 0 for the lookup and the
        /// save. For an Active user it then clears the lockout through ResetUserAccessCountAsync.
        /// finally restores the tenant id on every path.
        /// </summary>
        public async Task<ActionResponse<Infos.User>> UpdatePasswordAsync(ActionRequest request, Requests.UpdatePassword obj)
        {
            long? tenantid = null;
            try
            {
                var identity = request.Identity;
                if (identity == null)
                {
                    return ActionResponse<Infos.User>.CreateErrorResponse(ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
                }
                tenantid = request.Identity.TenantId;
                request.Identity.TenantId = 0;
                using var requestTrans = await request.BeginTransactionAsync();
                var sRequest = SelectRequest.FromRequest(request);
                var userInfo = await GetUserAsync(sRequest, obj.UserName);
                if (userInfo.Result != null)
                {
                    var userEntity = await _repository.GetAsync<UserEntity>(sRequest, userInfo.Result.UserId);
                    if (userEntity != null)
                    {
                        userEntity.__IsNewEntity = false;
                        (string hashedPassword, string salt) = SecurityProvider.EncryptPassword(obj.Password, userEntity.SecurityStamp);
                        userEntity.PasswordHash = hashedPassword;
                        userEntity.SecurityStamp = salt;
                    }
                    var result = await _repository.SaveAsync(request, userEntity);
                    if (result.Status == ResponseStatus.Success)
                    {
                        userEntity = result.Result;
                        var userinfo = await GetUserAsync(sRequest, userEntity.__Id);
                        if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                        // The reset runs after commit and only for Active users. obj.UserName is
                        // passed as its EllanoId argument, which that method again matches against
                        // UserName.
                        if (userinfo.Result.StatusId == (int)RowStatus.Active) await ResetUserAccessCountAsync(request, obj.UserName, userinfo.Result.UserId);
                        request.Identity.TenantId = tenantid.Value;
                        return ActionResponse<Infos.User>.CreateSuccessResponse("Password Updated Successfully", userinfo.Result);
                    }
                    else
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<Infos.User>.CreateErrorResponse("417", "Password Updation Failed");
                    }
                }
                return ActionResponse<Infos.User>.CreateErrorResponse("", "User does not exist");
            }
            catch (Exception exp)
            {
                return ActionResponse<Infos.User>.CreateErrorResponse(GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, exp.Message.ToString()), exp.Message.ToString());
            }
            finally
            {
                if (tenantid.HasValue) request.Identity.TenantId = tenantid.Value;
            }
        }
        /// <summary>
        /// Sets AccessFailedCount on the entity with the given UserId. EllanoId only gates the
        /// update, by checking that some user matches it through the UserName lookup. Success is
        /// reported in either case.
        /// </summary>
        public async Task<ActionResponse> UpdateUserAccessCountAsync(ActionRequest req, string EllanoId, long UserId, int AccessCount)
        {
            SelectRequest sRequest = SelectRequest.FromRequest(req);
            var userInfo = await GetUserAsync(sRequest, EllanoId);
            if (userInfo.Result != null)
            {
                var userEntity = await _repository.GetAsync<UserEntity>(sRequest, UserId);
                userEntity.__IsNewEntity = false;
                userEntity.AccessFailedCount = AccessCount;
                var result = await _repository.SaveAsync(req, userEntity);
            }
            return ActionResponse.CreateSuccessResponse("User Updated Successfully", null);
        }
        /// <summary>
        /// Clears failed attempts and the lock flag, and sets LockOutEndDate to now, so the sign-in
        /// lock condition passes on both of its arms.
        /// </summary>
        public async Task<ActionResponse> ResetUserAccessCountAsync(ActionRequest req, string EllanoId, long UserId)
        {
            SelectRequest sRequest = SelectRequest.FromRequest(req);
            var userInfo = await GetUserAsync(sRequest, EllanoId);
            if (userInfo.Result != null)
            {
                var userEntity = await _repository.GetAsync<UserEntity>(sRequest, UserId);
                userEntity.__IsNewEntity = false;
                userEntity.AccessFailedCount = 0;
                userEntity.LockOutEnabled = false;
                userEntity.LockOutEndDate = DateTime.UtcNow;
                var result = await _repository.SaveAsync(req, userEntity);
            }
            return ActionResponse.CreateSuccessResponse("User Updated Successfully", null);
        }
        /// <summary>
        /// Reads every EllanoCommon_Users row with ispasswordencrypt false as a raw DataTable
        /// through _dbContext on the request's connection, passing the matching parameter with the
        /// SQL text.
        /// </summary>
        public async Task<DataTable> GetUsersAsync(SelectRequest srequest)
        {
            Exp filter = Exp.Eq("ispasswordencrypt", false);
            Select sql = new Select().From("EllanoCommon_Users").AllColumns().Where(filter);
            List<Parameter> parameters = new List<Parameter>();
            parameters.Add(new Parameter("ispasswordencrypt", false));
            return await _dbContext.GetTableAsync(GetConnection(srequest), sql.ToString(), InstructionType.Sql, parameters);
        }

        /// <summary>
        /// Bulk conversion exposed as an action. Each user row not yet flagged ispasswordencrypt
        /// has its passwordhash rewritten and the flag set to true, one UPDATE per row. It runs
        /// with TenantId 0 on both requests and restores the original afterwards.
        /// </summary>
        [ActionMethod(ApiName = "Enctypt Passwords", AppName = "platform", Description = "Enctypt Users Password", UniqueName = "ellano_common_enctyptpasswords", MethodName = "enctyptuserspassword", ModuleName = "users", PackageName = "ellano")]
        public async Task<ActionResponse> EnctyptPasswordsAsync(ActionRequest request)
        {
            var sRequest = SelectRequest.FromRequest(request);
            var oldtenantid = sRequest.Identity.TenantId;
            sRequest.Identity.TenantId = 0;
            request.Identity.TenantId = 0;
            Exp exp = Exp.Eq(Infos.User.Property.IsPasswordEncrypt.ToString(), false);
            sRequest.Filter(exp);
            DataTable dt = await GetUsersAsync(sRequest);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string passwordHash = dt.Rows[i]["passwordhash"].ToString();
                string userName = dt.Rows[i]["username"].ToString();
                long userid = Convert.ToInt64(dt.Rows[i]["userid"].ToString());
                // Rows with an empty passwordhash keep their false flag and are read again on the
                // next run.
                if (!string.IsNullOrEmpty(passwordHash))
                {
                    // The stored value is passed in as the password, and whatever the
                    // UpdatePassword constructor leaves in obj.Password is written back.
                    Ellano.Platform.Common.Requests.UpdatePassword obj = new Ellano.Platform.Common.Requests.UpdatePassword(userName, passwordHash, "", null);

                    Dictionary<string, object> updatepasswordparameter = new Dictionary<string, object>();
                    Dictionary<string, object> _values = new Dictionary<string, object>() { { "ispasswordencrypt", true }, { "passwordhash", obj.Password } };
                    Update userUpdate = new Update("EllanoCommon_Users")
                                              .Values(_values)
                                              .Where(Exp.Eq("userid", userid));
                    ActionResponse res = await _repository.ExecuteAsync(request, userUpdate);
                }
            }
            sRequest.Identity.TenantId = oldtenantid;
            request.Identity.TenantId = oldtenantid;
            return ActionResponse.CreateSuccessResponse("success");
        }

        /// <summary>
        /// Re-encrypts stored password values from oldkey to newkey for every row flagged
        /// ispasswordencrypt, using the ITokenHelper registered as "AESHelper". All updates share
        /// one transaction, committed once at the end when it was started here.
        /// </summary>
        public async Task UpdateEncryptedPasswordsAsync(ActionRequest arequest, string oldkey, string newkey)
        {
            var iscommon = arequest.IsCommonRequest;
            arequest.IsCommonRequest = true;
            using var requestTrans = await arequest.BeginTransactionAsync();
            var sRequest = SelectRequest.FromRequest(arequest);
            Select sql = new Select().From("EllanoCommon_Users").AllColumns().Where(Exp.Eq("ispasswordencrypt", true));
            List<Parameter> parameters = new List<Parameter> { new Parameter("ispasswordencrypt", true) };
            DataTable dt = await _dbContext.GetTableAsync(GetConnection(sRequest), sql.ToString(), InstructionType.Sql, parameters);
            ITokenHelper tokenHelper = DependencyConfig.Resolve<ITokenHelper>("AESHelper");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string passwordHash = dt.Rows[i]["passwordhash"].ToString();
                long userid = Convert.ToInt64(dt.Rows[i]["userid"].ToString());
                if (!string.IsNullOrEmpty(passwordHash))
                {
                    // Each value has to be currently encrypted under oldkey for this decrypt step
                    // to give back the plain value that is then encrypted under newkey.
                    passwordHash = await tokenHelper.DecryptAsync(passwordHash, oldkey);
                    passwordHash = await tokenHelper.EncryptAsync(passwordHash, newkey);
                    Dictionary<string, object> _values = new Dictionary<string, object>() { { "ispasswordencrypt", true }, { "passwordhash", passwordHash } };
                    Update userUpdate = new Update("EllanoCommon_Users")
                                              .Values(_values)
                                              .Where(Exp.Eq("userid", userid));
                    ActionResponse res = await _repository.ExecuteAsync(arequest, userUpdate);
                }
            }
            if (requestTrans.StartedLocal) await arequest.CommitTransactionAsync();

        }
        /// <summary>
        /// Tenant-specific anonymous session: the anonymous user whose PrimaryTenantId equals
        /// TenantId gets a fresh GUID session in IdentityRegistry. Returns null when no such user
        /// or identity exists.
        /// </summary>
        public async Task<AppIdentity> GenerateIdentityForAnonymousUserAsync(long TenantId)
        {
            var srequest = new SelectRequest { Identity = new AppIdentity() };
            var userInfo = await GetSupportAnonymousUserAsync(srequest, TenantId);
            if (userInfo.Result != null)
            {
                AppIdentity identity = new AppIdentity(userInfo.Result.UserName, 0);
                identity = await _identityManager.GetIdentityAsync(srequest, userInfo.Result.UserName);
                if (identity == null) return null;
                identity.SessionId = Guid.NewGuid().ToString();
                identity.ConfigureSettings();
                IdentityRegistry.AddIdentitySession(identity.SessionId, identity);
                return identity;
            }
            return null;
        }
    }
}
