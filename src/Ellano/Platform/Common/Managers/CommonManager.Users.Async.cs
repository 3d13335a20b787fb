/*
 * Holds the user and device operations of the partial `CommonManager`, plus a few lookups for
 * support tenants, support users and connected tenants. Most methods change shared request state
 * before querying and put it back before returning: either `IsCommonRequest` is set to true, or
 * `Identity.TenantId` is zeroed. `SaveUserDevicesAsync` is the main path. It resolves
 * push-notification app credentials, syncs them into tenant settings, looks up any existing device
 * by unique id, then hands off to `SaveUserDeviceAsync`. `DeleteUserDevicesAsync` lists a user's
 * active devices through `GetUserDevicesAsync` and removes each one in turn.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Configurations;
using Ellano.Dependency;
using Ellano.Platform.Common.Entities;
using Ellano.Platform.Common.Enums;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Tenants.Localization;
using Ellano.Platform.Membership.Resources;
using Ellano.Data.Expressions;
using Ellano.Data;
using TenantSettings = Ellano.Platform.Common.Resources.TenantSettings;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager : BaseManager, ICommonManager
    {
        /// <summary>
        /// Returns the tenant's `SkipNumberValidation` flag. It defaults to true when no
        /// `SupportTenants` row matches, and gives false if the query throws.
        /// </summary>
        public async Task<bool> IsSkipMobileNumberValidationEnabled(SelectRequest srequest, long TenantId)
        {
            bool isCommon = srequest.IsCommonRequest;
            bool isSkipMobNumValidEnabled = true;
            try
            {
                srequest.IsCommonRequest = true;
                // ANDs the tenant id onto whatever filter the caller already set, and writes it
                // back into `srequest`. The combined filter stays on the caller's request after
                // return.
                Exp exp = srequest.Filter() & Exp.Eq(SupportTenants.Property.TenantId.ToString(), TenantId);
                srequest.Filter(exp);
                SelectResponse<SupportTenants> response = await GetSingleAsync<SupportTenants>(srequest);
                if (response != null && response.Result != null)
                    isSkipMobNumValidEnabled = response.Result.SkipNumberValidation;
            }
            catch (Exception)
            {

                isSkipMobNumValidEnabled = false;
            }

            // Restores the caller's flag after the try/catch, so it runs on both the success path
            // and the exception path.
            srequest.IsCommonRequest = isCommon;
            
            return isSkipMobNumValidEnabled;


        }
        public async Task<SelectResponse<SupportUser>> GetSupportUserAsync(SelectRequest srequest, string SessionId)
        {
            // Combines any existing filter with the session id equality and returns the single
            // matching support user.
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(SupportUser.Property.SessionId.ToString(), SessionId);
            srequest.Filter(exp);
            return await GetSingleAsync<SupportUser>(srequest);
        }
        [SelectMethod(ApiName = "get common support user", AppName = "platform", Description = "get common support user by userid", UniqueName = "ellano_platform_common_getcommonsupportuser", MethodName = "getcommonsupportuser", ModuleName = "common", PackageName = "ellano", ParamName1 = "userid")]
        public async Task<SelectResponse<SupportUser>> GetSupportUserAsync(SelectRequest srequest, long UserId)
        {
            // Zeroes the tenant id for the duration of the query so the lookup is not scoped to
            // the caller's tenant. The original id is put back afterwards.
            long tenantid = srequest.Identity.TenantId;
            srequest.Identity.TenantId = 0;
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(SupportUser.Property.UserId.ToString(), UserId);
            srequest.Filter(exp);
            var result = await GetSingleAsync<SupportUser>(srequest);
            srequest.Identity.TenantId = tenantid;
            return result;
        }

        /// <summary>
        /// Looks up one support user by `EllanoId` with the tenant id zeroed, using
        /// `GetSingleAsync` as the `UserId` overload does. Only a single match is returned.
        /// </summary>
        public async Task<SelectResponse<SupportUser>> GetSupportUsersAsync(SelectRequest srequest, string ellanoid)
        {
            long tenantid = srequest.Identity.TenantId;
            srequest.Identity.TenantId = 0;
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(SupportUser.Property.EllanoId.ToString(), ellanoid);
            srequest.Filter(exp);
            var result = await GetSingleAsync<SupportUser>(srequest);
            srequest.Identity.TenantId = tenantid;
            return result;
        }        

        [ActionMethod(ApiName = "Save User Devices", PackageName = "ellano", ModuleName = "platform", AppName = "common", MethodName = "saveuserdevices", Description = "To Save User Devices")]
        public async Task<ActionResponse<UserDevice>> SaveUserDevicesAsync(ActionRequest request, Requests.UserDevice obj)
        {
            // Captured before any lookup, because this id is used below for the tenant query, both
            // tenant settings and the device record.
            long tenantid = request.Identity.TenantId;
            bool IsCommon = request.IsCommonRequest;
            // Forced to true for every lookup and save below; both return paths restore the
            // caller's value.
            request.IsCommonRequest = true;
            SelectRequest SelectRequest = SelectRequest.FromRequest(request);
            string AppId = "";
            string AppAuthToken = "";
             
            // Credentials only come from domain settings or configuration when a domain name is
            // supplied; otherwise `obj` keeps the `AppId` and `AppAuthToken` it arrived with.
            if (!String.IsNullOrEmpty(obj.DomainName))
            {
                SelectResponse<List<Domainsettings>> domainsettings = await GetDomainSettingsAsync(SelectRequest, obj.DomainName);
                
                if (domainsettings.Result.Count > 0)
                {
                    // Matches the setting type name case-insensitively. `Find` plus `?.` yields
                    // null when no setting has that name, which the null-or-empty check below
                    // treats as missing.
                    AppId = domainsettings.Result.Find(x => x.SettingtypeName?.ToLower() == "appid")?.SettingValue;
                    AppAuthToken = domainsettings.Result.Find(x => x.SettingtypeName?.ToLower() == "appauthtoken")?.SettingValue;
                }
                else
                {
                    // Configuration is the fallback only when the domain has no settings at all. A
                    // domain that has settings but lacks one of the two keys leaves that value
                    // null instead.
                    AppId = ConfigurationRegistry.Configuration["AndroidSettings:AppId"];
                    AppAuthToken = ConfigurationRegistry.Configuration["AndroidSettings:AppAuthToken"];
                }
            }
            // Both values must be present to overwrite `obj`, so a half-resolved pair never
            // replaces the caller's own credentials.
            if (!String.IsNullOrEmpty(AppId) && !string.IsNullOrEmpty(AppAuthToken))
            {
                    obj.AppId = AppId;
                   obj.AppAuthToken = AppAuthToken;
            }
            IUserManager cmanager = DependencyConfig.Resolve<IUserManager>();
            // Loads the caller's user record, whose `VersionGuid` later becomes the device's
            // `RefGuid`. It is read unconditionally, so a request without an `EllanoId` still
            // reaches this call.
            SelectResponse<Infos.User> cntctinfo = await cmanager.GetUserAsync(SelectRequest, request.Identity.EllanoId);
            SelectResponse<Infos.Tenant> teninfo = await GetTenantAsync(SelectRequest, tenantid);            
            SelectResponse<UserDevice> Deviceinfo = new SelectResponse<UserDevice>();
            // Tenant settings are synced only when both credentials are known. This is also the
            // only place where the device type text is turned into a `DeviceTypeId`.
            if (!String.IsNullOrEmpty(obj.AppAuthToken) && !string.IsNullOrEmpty(obj.AppId))
            {
                string fcmsettingName = TenantSettings.AndroidFCMServerKey;
                string sendersetting = TenantSettings.AndroidSenderId;
                // `Enum.Parse` accepts a `UserDeviceTypes` member name or a numeric string and
                // throws for anything else, so an unknown device type aborts the whole save.
                obj.DeviceTypeId = (int)Enum.Parse(typeof(UserDeviceTypes), obj.DeviceType);
                SelectResponse<TenantSetting> fcmsettinginfo = await GetTenantSettingAsync(SelectRequest, fcmsettingName, tenantid);
                // Writes the FCM server key setting only when it is missing or differs from the
                // incoming token. Repeated calls with the same token cause no writes.
                if (fcmsettinginfo.Result == null || fcmsettinginfo.Result.SettingValue != obj.AppAuthToken)
                {
                    Requests.TenantSetting tenantsetting = new Requests.TenantSetting
                    {
                        SettingName = fcmsettingName,
                        SettingValue = obj.AppAuthToken,
                        RefGuid = teninfo.Result.VersionGuid,
                        TenantId = tenantid
                    };
                    await SaveTenantSettingsAsync(request, tenantsetting);
                }

                SelectResponse<TenantSetting> sendersettinginfo = await GetTenantSettingAsync(SelectRequest, sendersetting, tenantid);
                // The same compare-then-write rule applies to the sender id setting, which stores
                // the `AppId`.
                if (sendersettinginfo.Result == null || sendersettinginfo.Result.SettingValue != obj.AppId)
                {
                    Requests.TenantSetting tenantsetting = new Requests.TenantSetting
                    {
                        SettingName = sendersetting, 
                        SettingValue = obj.AppId,
                        RefGuid = teninfo.Result.VersionGuid,
                        TenantId = tenantid,                        
                    };
                    await SaveTenantSettingsAsync(request, tenantsetting);
                }
            }
            // A device record needs both a push token and a device unique id. Without either, the
            // method returns error code "1" and saves nothing.
            if (!string.IsNullOrEmpty(obj.Token) && !string.IsNullOrEmpty(obj.DeviceUniqueId))
            {



                Requests.UserDevice req = new Requests.UserDevice
                {
                    DeviceName = obj.DeviceName,
                    DeviceTypeId = obj.DeviceTypeId,
                    IsDefault = obj.IsDefault,
                    RefGuid = cntctinfo.Result.VersionGuid,
                    TenantId = tenantid,
                    AppId = obj.AppId,
                    Token = obj.Token,
                    EllanoId = string.IsNullOrEmpty(obj.EllanoId) ? request.Identity.EllanoId : obj.EllanoId,
                    DeviceUniqueId = obj.DeviceUniqueId


                };
                // Looks up the device by unique id alone; the common-request flag is set here, and
                // no status filter is applied. A previously registered device, active or not, is
                // therefore updated in place rather than duplicated.
                Deviceinfo = await GetUserDeviceAsync(SelectRequest, obj.DeviceUniqueId);
                if (Deviceinfo.Result != null)
                {
                   
                    // A nonzero `UserDeviceId` makes `SaveUserDeviceAsync` load and update that
                    // row. Zero, the default, makes it insert a new one.
                    req.UserDeviceId = Deviceinfo.Result.UserDeviceId;

                }
                ActionResponse<UserDevice> result = await SaveUserDeviceAsync(request, req);
                request.IsCommonRequest = IsCommon;
                // The success response carries only the message from the inner save, not the saved
                // device.
                return ActionResponse<UserDevice>.CreateSuccessResponse(result.Message);
            }
            request.IsCommonRequest = IsCommon;
            return ActionResponse<UserDevice>.CreateErrorResponse("1", "Values can not be null");
        }
        /// <summary>
        /// Inserts or updates one device row inside a request transaction. It fails with an
        /// invalid-token error when the request has no identity.
        /// </summary>
        public async Task<ActionResponse<UserDevice>> SaveUserDeviceAsync(ActionRequest request, Requests.UserDevice obj)
        {
            bool isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            if (request.Identity == null)
            {
                request.IsCommonRequest = isCommon;
                return ActionResponse<UserDevice>.CreateErrorResponse(ErrorCodes.InvalidToken, AppMessages.InvalidToken);

            }
            SelectRequest SelectRequest = SelectRequest.FromRequest(request);
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {

                Entities.UserDeviceEntity entity;
                // Zero means new. Any other id is fetched from the repository, so the row must
                // already exist.
                if (obj.UserDeviceId == 0)
                {
                    entity = new UserDeviceEntity
                    {
                        __IsNewEntity = true
                    };
                }
                else
                {
                    entity = await _repository.GetAsync<Entities.UserDeviceEntity>(SelectRequest, obj.UserDeviceId);
                }

                // Empty string fields below leave the stored values untouched on update. For
                // example, an update that sends only a new `Token` keeps the existing `DeviceName`
                // and `AppId`.
                entity.EllanoId = string.IsNullOrEmpty(obj.EllanoId) ? request.Identity.EllanoId : obj.EllanoId;
                if (!string.IsNullOrEmpty(obj.DeviceUniqueId))
                {
                    entity.DeviceUniqueId = obj.DeviceUniqueId;
                }
                if (!string.IsNullOrEmpty(obj.AppId))
                {
                    entity.AppId = obj.AppId;
                }
                if (!string.IsNullOrEmpty(obj.DeviceName))
                {
                    entity.DeviceName = obj.DeviceName;
                }
                if (!string.IsNullOrEmpty(obj.Token))
                {
                    entity.Token = obj.Token;
                }
                
                // Unlike the string fields, these four are always overwritten. Saving also sets
                // the row active again, even if it was inactive.
                entity.DeviceTypeId = obj.DeviceTypeId;
                entity.RefGuid = obj.RefGuid;
                entity.tenantid = obj.TenantId;
                entity.statusid = (int)RowStatus.Active;
                ActionResponse<UserDeviceEntity> subres = await _repository.SaveAsync<UserDeviceEntity>(request, entity);
                entity = subres.Result;
                // Commits only when this call opened the transaction. Inside an outer transaction,
                // the outer owner decides when to commit.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                request.IsCommonRequest = isCommon;
                return ActionResponse<UserDevice>.CreateSuccessResponse("Device saved Successfully");
            }
        }
        [ActionMethod(ApiName = "Update User Device Status", PackageName = "ellano", ModuleName = "common", AppName = "platform", MethodName = "updateuserdevicestatus", Description = "To Update  User Device Status", ParamName1 = "deviceuniqueid", ParamName2 = "status")]
        public async Task<ActionResponse> ChangeUserDeviceStatusAsync(ActionRequest arequest, string deviceuniqueid, RowStatus status)
        {
            return ActionResponse.CreateSuccessResponse("Device saved Successfully");
        }

        /// <summary>
        /// Returns only active devices for the given `EllanoId`, across tenants because the tenant
        /// id is zeroed during the query.
        /// </summary>
        public async Task<IEnumerable<UserDevice>> GetUserDevicesAsync(SelectRequest request, string EllanoId)
        {
            long tenantid = request.Identity.TenantId;
            request.Identity.TenantId = 0;
            Exp exp = Exp.Eq(UserDevice.Property.EllanoId.ToString(), EllanoId);
            exp &= Exp.Eq(UserDevice.Property.StatusId.ToString(), (int)Ellano.Platform.Data.RowStatus.Active);
            // Prepends any caller-supplied filter when one exists; a null filter means only the
            // `EllanoId` and status conditions apply.
            exp = (request.Filter() == null ? exp : (request.Filter() & exp));
            request.Filter(exp);
            var list = await GetListAsync<UserDevice>(request);
            request.Identity.TenantId = tenantid;
            return list.Result;
        }


        /// <summary>
        /// Finds a device by unique id with no status or user condition added, so a device owned by
        /// another user is found too.
        /// </summary>
        public async Task<SelectResponse<UserDevice>> GetUserDeviceAsync(SelectRequest request, string DeviceUniqueId)
        {
            bool isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            Exp exp = Exp.Eq(UserDevice.Property.DeviceUniqueId.ToString(), DeviceUniqueId);
            exp = (request.Filter() == null ? exp : (request.Filter() & exp));
            request.Filter(exp);
            var result = await GetSingleAsync<UserDevice>(request);
            request.IsCommonRequest = isCommon;
            return result;
        }



        /// <summary>
        /// Deletes by primary key with the tenant id zeroed. It is used only by
        /// `DeleteUserDevicesAsync`.
        /// </summary>
        private async Task<ActionResponse<UserDevice>> DeleteUserDeviceAsync(ActionRequest request, long UserDeviceId)
        {
            long tenantid = request.Identity.TenantId;
            request.Identity.TenantId = 0;
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                await _repository.DeleteAsync<Entities.UserDeviceEntity>(request, UserDeviceId);
                // As in the save path, the commit happens only if this call started the
                // transaction.
                if(requestTrans.StartedLocal)await request.CommitTransactionAsync();
            }
            request.Identity.TenantId = tenantid;
            
            return ActionResponse<UserDevice>.CreateSuccessResponse("UserDevice Deleted successfully");
        }
        [ActionMethod(ApiName = "Delete User Devices", PackageName = "ellano", ModuleName = "common", AppName = "platform", MethodName = "deleteuserdevices", Description = "To Delete User Devices", ParamName1 = "ellanoid")]
        public async Task<ActionResponse> DeleteUserDevicesAsync(ActionRequest request, string EllanoId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // Only active devices are listed, so inactive rows for the user are left in place.
            IEnumerable<UserDevice> devicesInfo = await GetUserDevicesAsync(srequest,EllanoId);
            foreach (UserDevice deviceinfo in devicesInfo)
            {
                // Skips entries whose id is zero. Each remaining device is deleted in its own
                // transaction scope unless an outer transaction is already open.
                if (deviceinfo.UserDeviceId != 0)
                {
                    await DeleteUserDeviceAsync(request, deviceinfo.UserDeviceId);
                }
            }
            // Reports success whether any devices were found or not; an id with no devices still
            // gets this message.
            return ActionResponse.CreateSuccessResponse("User Devices Removed Successfully");
        }

        [ActionMethod(ApiName = "refresh connected tenants", AppName = "platform", Description = "refresh connected tenants", UniqueName = "ellano_platform_tenants_refreshconnectedtenants", MethodName = "refreshconnectedtenants", ModuleName = "tenants", PackageName = "ellano")]
        public async Task<ActionResponse<List<UserConnectedTenant>>> RefreshConnectedTenantsAsync(ActionRequest request)
        {
            // Copies the current tenant's common connected-tenant record into a
            // user-connected-tenant row, at most once per child tenant.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    long tenantId = request.Identity.TenantId;
                    List<ConnectedTenant> connectedTenantsList = new List<ConnectedTenant>();
                    // The current tenant is the child tenant; an existing row for it means the
                    // copy was already made, so the method returns without writing.
                    SelectResponse<UserConnectedTenant> connectedTntInfo = await GetUserConnectedTenantAsync(srequest, tenantId);
                    if (connectedTntInfo.Result != null)
                    {
                        return ActionResponse<List<UserConnectedTenant>>.CreateSuccessResponse("Connected Tenants Already Refreshed.");
                    }
                    SelectResponse<ConnectedTenant> cmnConnectedTntInfo = await GetConnectedTenantAsync(srequest, tenantId);
                    // A successful lookup that finds nothing is reported as a successful refresh,
                    // although no row is saved.
                    if (cmnConnectedTntInfo.Result == null && cmnConnectedTntInfo.Status == ResponseStatus.Success)
                    {
                        return ActionResponse<List<UserConnectedTenant>>.CreateSuccessResponse("Connected Tenants Refreshed Successfully.");
                    }
                    if (cmnConnectedTntInfo.Status == ResponseStatus.Failure)
                    {
                        // Passes the lookup's own error code through to the caller.
                        return ActionResponse<List<UserConnectedTenant>>.CreateErrorResponse(cmnConnectedTntInfo.Code, "Connected Tenant Refresh Failed");
                    }
                    // `__IsNewEntity` forces an insert, and the lines of business, portals and
                    // status are copied verbatim from the common record.
                    UserConnectedTenantEntity entity = new UserConnectedTenantEntity
                    {
                        __IsNewEntity = true,
                        ParentTenantId = cmnConnectedTntInfo.Result.ParentTenantId,
                        ChildTenantId = cmnConnectedTntInfo.Result.ChildTenantId,
                        statusid = cmnConnectedTntInfo.Result.StatusId,
                        Lobs = cmnConnectedTntInfo.Result.Lobs,
                        Portals = cmnConnectedTntInfo.Result.Portals
                    };
                    ActionResponse<UserConnectedTenantEntity> result = await _repository.SaveAsync<UserConnectedTenantEntity>(request, entity);
                    // A zero `__Id` after the save is treated as a failed insert. The transaction
                    // is rolled back and the save response's code is returned.
                    if (entity.__Id == 0)
                    {
                        if(requestTrans.StartedLocal)await request.RollbackTransactionAsync();
                        return ActionResponse<List<UserConnectedTenant>>.CreateErrorResponse(result.Code, "Connected Tenant Refresh Failed");
                    }
                    if(requestTrans.StartedLocal)await request.CommitTransactionAsync();
                    return ActionResponse<List<UserConnectedTenant>>.CreateSuccessResponse("Connected Tenants Refreshed Successfully.");
                }
                catch (Exception ex)
                {
                    if(requestTrans.StartedLocal)await request.RollbackTransactionAsync();
                    // Any exception rolls back a locally started transaction and is reported with
                    // code "417" and the exception's message.
                    return ActionResponse<List<UserConnectedTenant>>.CreateErrorResponse("417", ex.Message);

                }
            }
        }


        /// <summary>
        /// ANDs the child tenant id onto the caller's filter and returns the single match.
        /// </summary>
        public async Task<SelectResponse<UserConnectedTenant>> GetUserConnectedTenantAsync(SelectRequest srequest, long childTenantId)
        {
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(UserConnectedTenant.Property.ChildTenantId.ToString(), childTenantId);
            srequest.Filter(exp);
            return await GetSingleAsync<UserConnectedTenant>(srequest);
        }

    }
}
