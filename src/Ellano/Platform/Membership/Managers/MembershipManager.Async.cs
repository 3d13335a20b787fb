/*
 * Reads and saves membership users through filtered queries on a shared SelectRequest, and keeps a
 * matching NsUser record in step with each saved user. Every lookup adds one condition and ANDs it
 * onto any filter already on the request. That request object is then changed for any later caller
 * that reuses it. Writes load or create an entity, copy fields from the incoming request object,
 * and save through the repository. SaveUserAsync chains into SaveNsUserAsync inside one
 * transaction. The NsUser methods clear the identity's TenantId to 0 while they query and write it
 * back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Data.Expressions;
using Ellano.Platform.Tenants.Localization;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Membership.Entities;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Requests;
using Ellano.Security.Principal;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Tenants.Managers;
using Ellano.Dependency;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using System.Dynamic;
using System.Linq;
using User = Ellano.Platform.Membership.Infos.User;
using NsUser = Ellano.Platform.Membership.Infos.NsUser;

namespace Ellano.Platform.Membership.Managers
{
    /// <summary>
    /// The class is split across partial files; _repository, _nsRepository, GetSingleAsync,
    /// GetListAsync and GetErrorCodeAsync come from BaseManager or other parts of the class.
    /// </summary>
    internal class MembershipManager : BaseManager, IMembershipManager
    {
        public async Task<SelectResponse<User>> GetUserAsync(SelectRequest srequest, long UserId)
        {
            // The condition is ANDed onto any caller filter and stored back with
            // srequest.Filter(...). A request that already filters on tenant and UserId 42
            // therefore ends up as tenant AND UserId = 42.
            var filterExpression = Exp.Eq(User.Property.UserId.ToString(), UserId);
            filterExpression = srequest.Filter() == null ? filterExpression : srequest.Filter() & filterExpression;
            srequest.Filter(filterExpression);
            return await GetSingleAsync<User>(srequest);
        }

        public async Task<SelectResponse<List<User>>> GetUsersAsync(SelectRequest srequest)
        {
            return await GetListAsync<User>(srequest);
        }

        /// <summary>
        /// Same pattern as the UserId lookup, matching EmailAddress exactly.
        /// </summary>
        public async Task<SelectResponse<User>> GetUserAsync(SelectRequest srequest, string Email)
        {
            var filterExpression = Exp.Eq(User.Property.EmailAddress.ToString(), Email);
            filterExpression = srequest.Filter() == null ? filterExpression : srequest.Filter() & filterExpression;
            srequest.Filter(filterExpression);
            return await GetSingleAsync<User>(srequest);
        }

        /// <summary>
        /// Same pattern, matching UserName exactly.
        /// </summary>
        public async Task<SelectResponse<User>> GetUserByNameAsync(SelectRequest srequest, string UserName)
        {
            var filterExpression = Exp.Eq(User.Property.UserName.ToString(), UserName);
            filterExpression = srequest.Filter() == null ? filterExpression : srequest.Filter() & filterExpression;
            srequest.Filter(filterExpression);
            return await GetSingleAsync<User>(srequest);
        }

        /// <summary>
        /// Same pattern, matching EllanoId exactly; GetUserByPhoneorMailFromCommonAsync later uses
        /// this id to look the user up in IUserManager.
        /// </summary>
        public async Task<SelectResponse<User>> GetUserByEllanoIdAsync(SelectRequest srequest, string EllanoId)
        {
            var filterExpression = Exp.Eq(User.Property.EllanoId.ToString(), EllanoId);
            filterExpression = srequest.Filter() == null ? filterExpression : srequest.Filter() & filterExpression;
            srequest.Filter(filterExpression);
            return await GetSingleAsync<User>(srequest);
        }

        public async Task<ActionResponse<User>> SaveUserAsync(ActionRequest request, Requests.User obj)
        {
            AppIdentity identity;
            identity = request.Identity;
            if (identity == null)
            {
                // A request without an identity is refused before any transaction opens, so there
                // is nothing to roll back.
                return ActionResponse<User>.CreateErrorResponse(code: null, message: AppMessages.InvalidToken);
            }
            // BeginTransactionAsync may join a transaction the caller already opened. StartedLocal
            // is checked before each commit or rollback so that only the method that opened the
            // transaction ends it.
            using var requestTrans = await request.BeginTransactionAsync(methodName: nameof(SaveUserAsync));
            try
            {
                var sRequest = SelectRequest.FromRequest(request);
                UserEntity userEntity = null;
                // UserId 0 means a new user. A nonzero id that finds no row also falls through to
                // a new entity. For example, UserId 42 found gives an update of row 42, while
                // UserId 42 missing gives an insert.
                if (obj.UserId != 0)
                    userEntity = await _repository.GetAsync<UserEntity>(sRequest, obj.UserId);
                if (userEntity == null)
                    userEntity = new UserEntity() { __IsNewEntity = true };
                else
                {
                    // Existing rows are flagged as not new and given the requested id so the
                    // repository updates them rather than inserting.
                    userEntity.__IsNewEntity = false;
                    userEntity.__Id = obj.UserId;
                }
                // Only these five fields are copied; columns such as theme, dates or
                // DefaultFilterColumn are left as loaded, or at their defaults for a new entity.
                userEntity.UserName = obj.UserName;
                userEntity.PhoneNumber = obj.PhoneNumber;
                userEntity.EmailAddress = obj.EmailAddress;
                userEntity.DefaultTenantId = obj.DefaultTenantId;
                userEntity.EllanoId = obj.EllanoId;
                var result = await _repository.SaveAsync<UserEntity>(request, userEntity);
                if (result.Status == ResponseStatus.Success)
                {
                    // The saved entity replaces the local one so that __Id holds the key generated
                    // for a new row. That key is then used to re-read the user as an Infos.User.
                    userEntity = result.Result;
                    //Get User
                    SelectResponse<Infos.User> userInfo = await GetUserAsync(sRequest, userEntity.__Id);

                    #region Save User in Ns_User Table
                    // The NsUser copy carries the same contact and tenant fields. RefId is set to
                    // the saved user's id, and SaveNsUserAsync uses it to find an existing NsUser
                    // row.
                    Requests.NsUser ns_user = new Requests.NsUser()
                    {
                        PhoneNumber = obj.PhoneNumber,
                        EmailAddress = obj.EmailAddress,
                        EllanoId = obj.EllanoId,
                        DefaultTenantId = obj.DefaultTenantId,
                        UserName = obj.UserName,
                        RefId = userInfo.Result.UserId
                    };
                    // SaveNsUserAsync runs on the same ActionRequest and so inside the same
                    // transaction. A failure there rolls back the user save as well.
                    ActionResponse<NsUser> saveNsUserInfo = await SaveNsUserAsync(request, ns_user);
                    #endregion

                    // Only an explicit Error status counts as failure here; any other status goes
                    // on to commit.
                    if (saveNsUserInfo.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync(nameof(SaveUserAsync));
                        return ActionResponse<Infos.User>.CreateErrorResponse(code: "2", message: "Issue in Ns User Saving.");
                    }
                    else
                    {
                        // The commit happens only after both the user and the NsUser writes have
                        // gone through.
                        if (requestTrans.StartedLocal)
                            await request.CommitTransactionAsync(nameof(SaveUserAsync));

                        return ActionResponse<Infos.User>.CreateSuccessResponse(message: "User Saved Successfuly", result: userInfo.Result);
                    }
                }
                else
                {
                    // A failed user save returns code 417 and never reaches the NsUser step.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync(nameof(SaveUserAsync));
                    return ActionResponse<Infos.User>.CreateErrorResponse(code: "417", message: "User Save Failed");
                }
            }
            catch (Exception ex)
            {
                if (requestTrans.StartedLocal)
                    await request.RollbackTransactionAsync(nameof(SaveUserAsync));
                // Any exception in the chain, including one from the re-read or the NsUser save,
                // rolls back a locally started transaction. The error code comes from
                // GetErrorCodeAsync using the class name, method name and exception message.
                return ActionResponse<Infos.User>.CreateErrorResponse(code: GetErrorCodeAsync(GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), message: ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sets only EllanoId on an existing user, without opening a transaction of its own.
        /// </summary>
        public async Task<ActionResponse> UpdateUserAsync(ActionRequest req, long UserId, string EllanoId)
        {
            var sRequest = new SelectRequest(req.Transaction) { Identity = req.Identity };
            // The Infos lookup serves as an existence check before the entity is loaded for
            // writing.
            SelectResponse<Infos.User> userInfo = await GetUserAsync(sRequest, UserId);
            if (userInfo.Result != null)
            {
                UserEntity userEntity = await _repository.GetAsync<UserEntity>(sRequest, UserId);
                userEntity.__IsNewEntity = false;
                userEntity.__Id = UserId;
                userEntity.EllanoId = EllanoId;
                var result = await _repository.SaveAsync<UserEntity>(req, userEntity);
            }
            // The success response is returned whether or not the user was found and whatever the
            // save result was.
            return ActionResponse.CreateSuccessResponse("User Updated Successfully");
        }

        public async Task<SelectResponse<Infos.User>> GetUserByPhoneorMailAsync(SelectRequest srequest, string PhoneOrMail)
        {
            // A TenantId of 0 means the identity's current tenant is left unchanged.
            return await GetUserByPhoneorMailAsync(srequest, PhoneOrMail, 0);
        }

        public async Task<SelectResponse<Infos.User>> GetUserByPhoneorMailAsync(SelectRequest srequest, string PhoneOrMail, long TenantId)
        {
            try
            {
                AppIdentity identity = srequest.Identity;
                if (identity == null)
                {
                    return SelectResponse<Infos.User>.CreateErrorResponse(code: "500", message: "Identity is null");
                }
                else
                {
                    // A nonzero TenantId overwrites the tenant on the request's identity and is
                    // not restored. Callers that reuse the identity see the new tenant after this
                    // returns.
                    if (TenantId != 0)
                    {
                        identity.TenantId = TenantId;
                    }
                }
                // One search string is checked against both PhoneNumber and EmailAddress, so a
                // user matches whichever of the two it equals.
                var filterExpression = Exp.Or(Exp.Eq(User.Property.PhoneNumber.ToString(), PhoneOrMail), Exp.Eq(User.Property.EmailAddress.ToString(), PhoneOrMail));
                filterExpression = srequest.Filter() == null ? filterExpression : srequest.Filter() & filterExpression;
                srequest.Filter(filterExpression);

                var result = await GetSingleAsync<Infos.User>(srequest);
                // No match is turned into an error that keeps the lookup's code but replaces the
                // message.
                if (result.Result == null)
                {
                    return SelectResponse<Infos.User>.CreateErrorResponse(code: result.Code, message: "Email/Phonenumber does not exist in selected Tenant");
                }

                return result;


            }
            catch (Exception ex)
            {
                return SelectResponse<Infos.User>.CreateErrorResponse(code: GetErrorCodeAsync(GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), message: ex.Message.ToString());
            }
        }

        /// <summary>
        /// The return values are inverted here. A user found in IUserManager by EllanoId produces
        /// an error, and a user not found there produces success carrying the membership record.
        /// </summary>
        public async Task<SelectResponse<Infos.User>> GetUserByPhoneorMailFromCommonAsync(SelectRequest srequest, string PhoneOrMail, long TenantId)
        {
            var userInfo = await GetUserByPhoneorMailAsync(srequest, PhoneOrMail, TenantId: TenantId);

            // Any failure of the phone or email lookup, including no match, is reported with code
            // 500 and the lookup's message.
            if (userInfo.Status == ResponseStatus.Error)
            {
                return SelectResponse<Infos.User>.CreateErrorResponse("500", userInfo.Message);
            }
            var info = userInfo.Result;
            // The tenant is cleared to 0 before the IUserManager lookup and stays 0 on the
            // identity afterwards.
            srequest.Identity.TenantId = 0;

            // IUserManager is resolved from the dependency container on each call rather than
            // injected.
            IUserManager _userManager = DependencyConfig.Resolve<IUserManager>();
            var data = await _userManager.GetUserAsync(srequest, info.EllanoId);
            if (data.Result != null)
            {
                return SelectResponse<Infos.User>.CreateErrorResponse(code: data.Code, message: "You are already a Registered User!");
            }
            // The success response takes its message and TotalRecords from the IUserManager lookup
            // that found nothing, while the result is the membership user.
            return SelectResponse<Infos.User>.CreateSuccessResponse(message: data.Message, result: info, totalRecords: data.TotalRecords);

        }

        public async Task<SelectResponse<List<User>>> GetUsersAsync(SelectRequest srequest, string term)
        {
            // An empty term and the literal text "undefined" both skip the name filter and list
            // every user the existing filter allows.
            if (term != "" && term != "undefined")
            {
                // The LIKE condition on UserName is ANDed onto the request's current filter.
                var filterExpression = srequest.Filter() & Exp.Like(User.Property.UserName.ToString(), term);
                srequest.Filter(filterExpression);
            }

            return await GetListAsync<User>(srequest);
        }

        public async Task<SelectResponse<List<Option>>> GetAllUsersAsync(SelectRequest srequest, string term, string authtoken)
        {
            var responseResult = new SelectResponse<List<Option>>();
            try
            {
                SelectResponse<List<Ellano.Platform.Membership.Infos.User>> info = await GetUsersAsync(srequest, term);

                List<Option> options = new();
                // A non-empty list gets an extra "All" entry with value "0" after the users. An
                // empty list yields a single "No Data found" entry with an empty value, so the
                // result is never empty.
                if (info.Result.Count() > 0)
                {
                    options = info.Result.Select(obj => new Option(obj.UserName, obj.UserId.ToString())).ToList();
                    options.Add(new Option("All", "0"));
                }
                else
                    options.Add(new Option("No Data found", ""));

                responseResult.Result = options;
                // TotalRecords is always set to 10, whatever the number of options.
                responseResult.TotalRecords = 10;
                return responseResult;
            }
            catch (Exception)
            {

                // Exceptions are rethrown unchanged, so callers handle lookup failures themselves.
                throw;
            }

        }

        /// <summary>
        /// The ActionMethod attribute registers this method under the listed app, module and method
        /// names.
        /// </summary>
        [ActionMethod(AppName = "platform", ApiName = "update user details", ModuleName = "membership", MethodName = "updateuserdetails", PackageName = "ellano", UniqueName = "ellano_platform_update_user_details", Description = "update user details")]
        public async Task<ActionResponse> UpdateUserDetailsAsync(ActionRequest req, Requests.User obj)
        {
            var sRequest = new SelectRequest(req.Transaction) { Identity = req.Identity };
            SelectResponse<Infos.User> userInfo = await GetUserAsync(sRequest, obj.UserId);
            // Nothing is written when the user is not found, yet the same success response is
            // still returned.
            if (userInfo.Result != null)
            {
                UserEntity userEntity = await _repository.GetAsync<UserEntity>(sRequest, obj.UserId);
                userEntity.__IsNewEntity = false;
                userEntity.__Id = obj.UserId;
                userEntity.FromDate = obj.FromDate;
                userEntity.ToDate = obj.ToDate;
                userEntity.DefaultFilterColumn = obj.DefaultFilterColumn;
                var result = await _repository.SaveAsync<UserEntity>(req, userEntity);
                // After a successful save, the in-memory identity takes the new date range and
                // filter column so the current session sees them without reloading.
                if (result.Status == ResponseStatus.Success && req.Identity != null)
                {
                    req.Identity.FromDate = obj.FromDate;
                    req.Identity.ToDate = obj.ToDate;
                    req.Identity.GlobalDateRangeTypeId = obj.DefaultFilterColumn;
                    // The identity registry is updated only when a session id is present;
                    // otherwise only the identity object on this request changes.
                    if (!string.IsNullOrEmpty(req?.Identity?.SessionId))
                    {
                        IdentityRegistry.UpdateIdentity(req.Identity.SessionId, req.Identity);
                    }
                }
            }
            return ActionResponse.CreateSuccessResponse("User Updated Successfully");
        }

        public async Task<ActionResponse<User>> UpdateUserThemeAsync(ActionRequest request, Requests.User obj)
        {
            try
            {
                // The using block disposes the transaction handle on every return path inside it.
                using (var requestTrans = await request.BeginTransactionAsync(nameof(UpdateUserThemeAsync)))
                {
                    var sRequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                    UserEntity userEntity = await _repository.GetAsync<UserEntity>(sRequest, obj.UserId);
                    if (userEntity != null)
                    {
                        // Only theme and display mode are changed; __Id is not set here, unlike
                        // the other update methods, and the entity keeps whatever id the
                        // repository loaded.
                        userEntity.__IsNewEntity = false;
                        userEntity.ThemeId = obj.ThemeId;
                        userEntity.DisplayModeId = obj.DisplayModeId;
                        var result = await _repository.SaveAsync<UserEntity>(request, userEntity);
                        if (result.Status == ResponseStatus.Success)
                        {
                            userEntity = result.Result;
                            if (requestTrans.StartedLocal)
                                await request.CommitTransactionAsync(nameof(UpdateUserThemeAsync));
                            // The success response carries no user object.
                            return ActionResponse<User>.CreateSuccessResponse(message: "User Updated Successfully");
                        }
                        else
                        {
                            if (requestTrans.StartedLocal)
                                await request.RollbackTransactionAsync(nameof(UpdateUserThemeAsync));
                            return ActionResponse<User>.CreateErrorResponse(code: "417", message: "User Updation Failed");
                        }
                    }
                    else
                    {
                        // A missing user rolls back a local transaction and returns an empty error
                        // code.
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync(nameof(UpdateUserThemeAsync));
                        return ActionResponse<User>.CreateErrorResponse(code: "", message: "User does not exist");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are caught outside the using block, so only the disposal of the
                // handle follows. There is no explicit rollback call on this path.
                return ActionResponse<User>.CreateErrorResponse(code: "417", message: ex.Message.ToString());

            }
        }


        public async Task<ActionResponse<NsUser>> SaveNsUserAsync(ActionRequest request, Requests.NsUser obj)
        {
            // The message here is the name of the InvalidToken resource, not its localized text.
            if (request.Identity == null) return ActionResponse<NsUser>.CreateErrorResponse("1", nameof(AppMessages.InvalidToken));
            long tenantid;
            // The caller's tenant is saved and the identity's tenant is set to 0 for the lookups,
            // tenant read and save below. It is written back only at the end of the normal path.
            tenantid = request.Identity.TenantId;
            request.Identity.TenantId = 0;
            var srequest = SelectRequest.FromRequest(request);
            // Looks for an existing NsUser by RefId, the id of the membership user, so repeated
            // saves of one user update the same NsUser row.
            SelectResponse<NsUser> userInfo = await GetNsUserAsync(srequest, obj.RefId);
            NsUserEntity entity;
            if (userInfo.Result != null)
            {
                // The repository load uses the found record's UserId as the NsUser key.
                entity = await _nsRepository.GetAsync<NsUserEntity>(srequest, userInfo.Result.UserId);
            }
            else
            {
                entity = new NsUserEntity() { __IsNewEntity = true };
            }
            ICommonManager _commonManager = DependencyConfig.Resolve<ICommonManager>();
            ITenancyManager _tenantManager = DependencyConfig.Resolve<ITenancyManager>();
            // Reads the default tenant so its name can be stored on the NsUser row; if no tenant
            // is found, TenantName keeps its current value.
            SelectResponse<Common.Infos.Tenant> tenantInfo = await _commonManager.GetTenantAsync(srequest, obj.DefaultTenantId);
            entity.PhoneNumber = obj.PhoneNumber;
            entity.EmailAddress = obj.EmailAddress;
            entity.EllanoId = obj.EllanoId;
            entity.Cin = obj.Cin;

            entity.DefaultTenantId = obj.DefaultTenantId;
            entity.RefId = obj.RefId;
            if (tenantInfo.Result != null) entity.TenantName = tenantInfo.Result.TenantName;

            // The save result is not checked, so this method reports success even if the write
            // failed.
            await _nsRepository.SaveAsync<NsUserEntity>(request, entity);

            // The record is read back after saving through GetNsUserAsync with the entity's id,
            // and that read is what the response returns.
            SelectResponse<NsUser> Userinfo = await GetNsUserAsync(srequest, entity.__Id);
            NsUser sobj = Userinfo.Result;
            request.Identity.TenantId = tenantid;
            return ActionResponse<NsUser>.CreateSuccessResponse("saved success", sobj);

        }

        public async Task<SelectResponse<NsUser>> GetNsUserAsync(SelectRequest srequest, string UserId)
        {
            long tenantid;
            // Each NsUser query follows the same pattern: save the tenant, set it to 0, run the
            // query, then restore it. An exception during the query leaves the tenant at 0.
            tenantid = srequest.Identity.TenantId;
            srequest.Identity.TenantId = 0;
            // The UserId is passed as a string here, while the long overload below matches on
            // RefId instead.
            var filterExpression = Exp.Eq(NsUser.Property.UserId.ToString(), UserId);
            filterExpression = srequest.Filter() == null ? filterExpression : srequest.Filter() & filterExpression;
            srequest.Filter(filterExpression);
            var result = await GetSingleAsync<NsUser>(srequest);
            srequest.Identity.TenantId = tenantid;
            return result;
        }

        /// <summary>
        /// Selects by RefId, the id of the membership user that the NsUser row mirrors.
        /// </summary>
        public async Task<SelectResponse<NsUser>> GetNsUserAsync(SelectRequest srequest, long RefId)
        {
            long tenantid;
            tenantid = srequest.Identity.TenantId;
            srequest.Identity.TenantId = 0;
            var filterExpression = Exp.Eq(NsUser.Property.RefId.ToString(), RefId);
            filterExpression = srequest.Filter() == null ? filterExpression : srequest.Filter() & filterExpression;
            srequest.Filter(filterExpression);
            var result = await GetSingleAsync<NsUser>(srequest);
            srequest.Identity.TenantId = tenantid;
            return result;
        }

        public async Task<SelectResponse<NsUser>> GetNsUserAsync(SelectRequest srequest, string ContactNumber, string Email)
        {
            long tenantid;
            tenantid = srequest.Identity.TenantId;
            srequest.Identity.TenantId = 0;

            var filterExpression = Exp.Or(Exp.Eq(NsUser.Property.PhoneNumber.ToString(), ContactNumber), Exp.EqCaseInSensitive(NsUser.Property.EmailAddress.ToString(), Email));
            filterExpression = srequest.Filter() == null ? filterExpression : srequest.Filter() & filterExpression;
            srequest.Filter(filterExpression);

            var data = await GetSingleAsync<NsUser>(srequest);
            // The tenant is restored on both the not-found path and the found path before
            // returning.
            if (data.Result == null)
            {
                srequest.Identity.TenantId = tenantid;
                return SelectResponse<NsUser>.CreateErrorResponse(code: data.Code, message: "Email/Phonenumber doesn't exist");
            }
            srequest.Identity.TenantId = tenantid;
            return data;

        }

        /// <summary>
        /// Lists every NsUser row matching the phone or email, which can be more than one when a
        /// contact has several tenant entries.
        /// </summary>
        public async Task<SelectResponse<List<NsUser>>> GetNsTenantsAsync(SelectRequest srequest, string ContactNumber, string Email)
        {
            long tenantid;
            tenantid = srequest.Identity.TenantId;
            srequest.Identity.TenantId = 0;
            var filterExpression = Exp.Or(Exp.Eq(NsUser.Property.PhoneNumber.ToString(), ContactNumber), Exp.EqCaseInSensitive(NsUser.Property.EmailAddress.ToString(), Email));
            filterExpression = srequest.Filter() == null ? filterExpression : srequest.Filter() & filterExpression;
            srequest.Filter(filterExpression);
            var data = await GetListAsync<NsUser>(srequest);
            // Only a null list counts as not found here; an empty list is returned as a normal
            // result.
            if (data.Result == null)
            {
                srequest.Identity.TenantId = tenantid;
                return SelectResponse<List<NsUser>>.CreateErrorResponse(code: data.Code, message: "Email/Phonenumber doesn't exist");
            }
            var result = await GetListAsync<NsUser>(srequest);
            srequest.Identity.TenantId = tenantid;
            // The first list result is the one returned; the second query's result is not used.
            return data;
        }
    }
}
