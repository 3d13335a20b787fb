/*
 * Links users, identified by EllanoId, to tenants. Saving upserts one user-tenant row and may mark
 * it as the user's default. A bulk method adds a link for each tenant shared from a given tenant,
 * and two lookups read a user's default link or a link by its id. The lookups AND their condition
 * onto any filter already on the select request.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Common.Entities;
using Data = Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Common.Infos;
using System.Reflection;
using Ellano.Platform.Tenants.Localization;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager : Platform.Managers.BaseManager, ICommonManager
    {
        /// <summary>
        /// Upserts a user-tenant link; an id of zero, or one that is not found, creates a new row.
        /// Every field is copied from the request. After a save with a nonzero id the row is
        /// reloaded, and SetTenantAsDefaultAsync is called when IsDefault is set. Exceptions become
        /// error responses.
        /// </summary>
        public async Task<ActionResponse<UserTenant>> SaveUserTenantAsync(ActionRequest request, Common.Requests.UserTenant obj)
        {
            try
            {
                var security_identity = request.Identity;
                if (security_identity == null)
                {
                    return ActionResponse<UserTenant>.CreateErrorResponse(Resources.ErrorCodes.InvalidToken, AppMessages.InvalidToken);
                }
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                UserTenantEntity entity = null;
                if (obj.UserTenantId != 0)
                    entity = await _repository.GetAsync<UserTenantEntity>(sRequest, obj.UserTenantId);
                if (entity == null)
                {
                    entity = new Common.Entities.UserTenantEntity();
                    entity.__IsNewEntity = true;
                }
                else
                    entity.__IsNewEntity = false;
                entity.EllanoId = obj.EllanoId;
                entity.tenantid = obj.TenantId;
                entity.statusid = obj.StatusId;
                entity.IsDefault = obj.IsDefault;
                entity.TotalTickets = obj.TotalTickets;
                entity.TotalAnswered = obj.TotalAnswered;
                entity.PendingTickets = obj.PendingTickets;
                entity.AutoLogin = obj.AutoLogin;
                var data = await _repository.SaveAsync(request, entity);
                // A zero id after saving is reported as an error carrying the save's code.
                if (data.Result.__Id != 0)
                {
                    var info = await GetUserTenantAsync(sRequest, data.Result.__Id);
                    var response = info.Result;
                    if (obj.IsDefault)
                        await SetTenantAsDefaultAsync(request, obj.TenantId, obj.EllanoId);
                    
                    return ActionResponse<UserTenant>.CreateSuccessResponse("Success", response);
                }
                return ActionResponse<UserTenant>.CreateErrorResponse(data.Code, "User Tenant Update failed");
            }
            catch (Exception ex)
            {
                return ActionResponse<UserTenant>.CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message.ToString()),
                    ex.Message.ToString());
            }
        }

        /// <summary>
        /// Links UserName, as active and non-default, to the ToTenantId of each shared-tenant row
        /// returned for TenantId, excluding rows whose ToTenantId equals TenantId itself.
        /// UserTenantId stays at zero, so each iteration creates a new link. Results of the
        /// individual saves are not examined, and success is returned once the loop finishes.
        /// </summary>
        public async Task<ActionResponse> SaveSharedUserTenantsAsync(ActionRequest arequest, long TenantId, string UserName)
        {
            SelectRequest sRequest = SelectRequest.FromRequest(arequest);


            Exp exp = !Exp.Eq(SharedTenant.Property.ToTenantId.ToString(), TenantId);

            sRequest.Filter(exp);
            SelectResponse<List<SharedTenant>> sharedTenantInfo = await GetSharedTenantsAsync(sRequest, TenantId);
            for (int i = 0; i < sharedTenantInfo.Result.Count; i++)
            {
                long ToTenantId = sharedTenantInfo.Result[i].ToTenantId;
                Common.Requests.UserTenant usertenantreq = new Common.Requests.UserTenant()
                {
                    EllanoId = UserName,
                    TenantId = ToTenantId,
                    StatusId = 1,
                    IsDefault = false,
                };
                await SaveUserTenantAsync(arequest, usertenantreq);
            }
            return ActionResponse.CreateSuccessResponse("Success", null);
        }
        /// <summary>
        /// Finds the user's link marked IsDefault, forcing IsCommonRequest to true for the query
        /// and restoring it afterwards.
        /// </summary>
        public async Task<SelectResponse<UserTenant>> GetDefaultUserTenantAsync(SelectRequest srequest, string EllanoId)
        {
            bool isCommonRequest = srequest.IsCommonRequest;
            srequest.IsCommonRequest = true;
            Exp exp = Exp.Eq(UserTenant.Property.EllanoId.ToString(), EllanoId)
                & Exp.Eq(UserTenant.Property.IsDefault.ToString(), true);
            exp = (srequest.Filter() == null) ? exp : srequest.Filter() & exp;
            srequest.Filter(exp);

            var res = await GetSingleAsync<UserTenant>(srequest);
            srequest.IsCommonRequest = isCommonRequest;
            return res;
        }

        /// <summary>
        /// Unlike the other lookups, this returns null rather than an error response when the
        /// request has no identity, and it leaves IsCommonRequest unchanged.
        /// </summary>
        public async Task<SelectResponse<UserTenant>> GetUserTenantAsync(SelectRequest srequest, long UserTenantId)
        {
            var security_identity = srequest.Identity;
            if (security_identity == null)
            {
                return null;
            }
            Exp exp = Exp.Eq(UserTenant.Property.UserTenantId.ToString(), UserTenantId);
            exp = (srequest.Filter() == null) ? exp : srequest.Filter() & exp;
            srequest.Filter(exp);
            return await GetSingleAsync<UserTenant>(srequest);
        }
    }

}
