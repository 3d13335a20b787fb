/*
 * Provisions and maintains tenant records in the common store and reads tenants, tenant settings
 * and allocated-tenant rows back. Saving a tenant takes two saves: the first yields the generated
 * id, and the second writes a numeric code, database name and connection strings derived from that
 * id. The automatic path instead claims a pre-created database row, inserts the tenant through a
 * stored procedure and then flags the row as allocated. The read helpers set IsCommonRequest on
 * the request for the duration of the query and then restore it. They AND their own condition onto
 * any filter already on the request, and the combined filter stays on the request object
 * afterwards.
 */
using Ellano.Data;
using Ellano.Security.Principal;
using Ellano.Platform;
using Ellano.Platform.Data;
using Ellano.Platform.Common.Entities;
using Ellano.Platform.Common.Infos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Configurations;
using System.Security.Cryptography.X509Certificates;
using Ellano.Platform.Managers;
using Ellano.Platform.Common.Resources;
using Ellano.Data.Expressions;
using Ellano.Platform.Objects;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Dependency;
using Ellano.Platform.Tenants.Localization;
using Tenant = Ellano.Platform.Common.Infos.Tenant;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager : BaseManager, ICommonManager
    {
        /// <summary>
        /// Upserts a tenant from the request object. A nonzero TenantId that loads an entity
        /// updates that entity; otherwise a new entity is created, including when the id was
        /// nonzero but no row was found. Any exception is turned into an error response whose code
        /// is built from the class name, method name and message.
        /// </summary>
        public async Task<ActionResponse<Common.Infos.Tenant>> SaveCommonTenantAsync(ActionRequest request, Common.Requests.Tenant obj)
        {
            try
            {
                AppIdentity security_identity = request.Identity;
                // A missing identity is rejected before any database access, with the
                // invalid-token error.
                if (security_identity == null)
                {
                    return ActionResponse<Infos.Tenant>.CreateErrorResponse(Resources.ErrorCodes.InvalidToken, AppMessages.InvalidToken);
                }
                // The same select request is reused later by GetTenantAsync, which adds a TenantId
                // condition onto it.
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                TenantEntity entity = null;
                if (obj.TenantId != 0)
                    entity = await _repository.GetAsync<TenantEntity>(sRequest, obj.TenantId);
                if (entity == null)
                {
                    entity = new Common.Entities.TenantEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity.__IsNewEntity = false;
                    entity.__Id = obj.TenantId;
                }
                // Each listed field is copied exactly as given, so null or zero values in the
                // request overwrite stored ones; codes and connection strings are not taken from
                // the request on this path.
                entity.EllanoId = obj.EllanoId;
                entity.RDbVersion = obj.RDbVersion;
                entity.NsDbVersion = obj.NsDbVersion;
                entity.ADbVersion = obj.ADbVersion;
                entity.TenantName = obj.TenantName;
                entity.statusid = obj.StatusId;
                entity.AssignedTenantId = obj.AssignedTenantId;
                entity.IndustryId = obj.IndustryId;
                // First save; for a new entity this produces the id that the derived code below
                // depends on.
                ActionResponse<TenantEntity> data = await _repository.SaveAsync(request, entity);
                if (data.Status == ResponseStatus.Error)
                    return ActionResponse<Common.Infos.Tenant>.CreateErrorResponse(data.Code, "Common Tenant Update failed");
                entity = data.Result;
                // An id of zero after a successful save falls through to the final error return.
                if (entity.__Id != 0)
                {
                    var rdbtemplate = ConfigurationRegistry.Configuration["TemplateSettings:RdbTemplate"];
                    var dbprefix = ConfigurationRegistry.Configuration["TemplateSettings:Prefix"];
                    // A non-empty DbPrefix on the request overrides the configured prefix in both
                    // the database name and the template substitution.
                    if (!string.IsNullOrEmpty(obj.DbPrefix))
                        dbprefix = obj.DbPrefix;
                    var _password = ConfigurationRegistry.Configuration["TemplateSettings:Password"];
                    var _username = ConfigurationRegistry.Configuration["TemplateSettings:UserName"];
                    var prefix = "1";
                    // The code is the literal 1 followed by the id padded to at least four digits:
                    // id 42 gives 10042 and id 12345 gives 112345; with prefix app the database
                    // name becomes app_10042.
                    string code = prefix + entity.__Id.ToString("D4");
                    var dbname = dbprefix + "_" + code;
                    var dbusername = _username;
                    var dbpassword = _password;
                    // Each {{...}} placeholder in the configured connection-string template is
                    // replaced with the database name, prefix, user name and password.
                    var rdbConStr = rdbtemplate.Replace("{{dbname}}", dbname).Replace("{{prefix}}", dbprefix).Replace("{{username}}", dbusername).Replace("{{password}}", dbpassword);
                    // Convert.ToInt32 throws OverflowException once the code leaves int range; a
                    // ten-digit id such as 1000000000 gives 11000000000, and the catch returns
                    // that as an error response.
                    entity.DbCode = Convert.ToInt32(code);
                    entity.RDbConStr = rdbConStr;
                    // NsDbConStr and ADbConStr hold only the bare database name, whereas RDbConStr
                    // holds the fully expanded template.
                    entity.NsDbConStr = dbprefix + "_" + code;
                    entity.ADbConStr = dbprefix + "_" + code;
                    entity.ShortCode = code;
                    // The tenant is assigned to itself, replacing the AssignedTenantId copied from
                    // the request.
                    entity.AssignedTenantId = entity.__Id;
                    // Cleared so that the second save updates the row just written instead of
                    // inserting another one.
                    entity.__IsNewEntity = false;

                    ActionResponse<TenantEntity> updateTenant = await _repository.SaveAsync(request, entity);
                    if (updateTenant.Status == ResponseStatus.Error)
                        return ActionResponse<Common.Infos.Tenant>.CreateErrorResponse(updateTenant.Code, "Common Tenant Update failed");
                    // The tenant is reloaded through the read model, and the response carries
                    // whatever Result that lookup returns.
                    SelectResponse<Tenant> info = await GetTenantAsync(sRequest, entity.__Id);
                    Tenant response = info.Result;

                    return ActionResponse<Tenant>.CreateSuccessResponse("Success", response);
                }
                return ActionResponse<Common.Infos.Tenant>.CreateErrorResponse(data.Code, "Common Tenant Update failed");
            }
            catch (Exception ex)
            {
                return ActionResponse<Common.Infos.Tenant>.CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message.ToString()),
                    ex.Message.ToString());
            }
        }

        /// <summary>
        /// Provisions a tenant by claiming a pre-created database. It looks up an allocated-tenant
        /// row marked successful and not yet allocated, then inserts the tenant through
        /// proc_commontenantdbinsert using that row's tenant id and database name. Finally it flags
        /// the row as allocated. It returns 404 when no such row exists, and exceptions become
        /// error responses as in SaveCommonTenantAsync.
        /// </summary>
        public async Task<ActionResponse<Common.Infos.Tenant>> SaveCommonTenantAsync_Auto(ActionRequest request, Common.Requests.Tenant obj)
        {
            try
            {
                AppIdentity security_identity = request.Identity;
                if (security_identity == null)
                {
                    return ActionResponse<Infos.Tenant>.CreateErrorResponse(Resources.ErrorCodes.InvalidToken, AppMessages.InvalidToken);
                }
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                var rdbtemplate = ConfigurationRegistry.Configuration["TemplateSettings:RdbTemplate"];
                var dbprefix = ConfigurationRegistry.Configuration["TemplateSettings:Prefix"];
                if (!string.IsNullOrEmpty(obj.DbPrefix))
                    dbprefix = obj.DbPrefix;
                var _password = ConfigurationRegistry.Configuration["TemplateSettings:Password"];
                var _username = ConfigurationRegistry.Configuration["TemplateSettings:UserName"];
                var prefix = "1";
                bool isallocate = false;
                bool IsSuccess = true;
                // With isallocate false and IsSuccess true, this selects a single row with
                // IsSuccess = true and IsAllocated = false; the caller's filter is not applied to
                // that query.
                SelectResponse<AllocatedTenant> allocatedTenantInfo = await GetIsAllocateDbAsync(sRequest, isallocate, IsSuccess);
                if (allocatedTenantInfo.Result != null)
                {
                    string dbName = allocatedTenantInfo.Result.TenantName;
                    bool isAllocatedDb = allocatedTenantInfo.Result.IsAllocated;
                    long tenantId = allocatedTenantInfo.Result.TenantId;
                    long allocatedtenantid = allocatedTenantInfo.Result.AllocatedTenantid;
                    SelectResponse<Tenant> tenantInfo = new SelectResponse<Tenant>();
                    var dbusername = _username;
                    var dbpassword = _password;
                    // Uses the same code scheme as SaveCommonTenantAsync but takes the allocated
                    // row's TenantId, so 7 gives 10007.
                    string code = prefix + tenantId.ToString("D4");
                    int DbCode = Convert.ToInt32(code);
                    // Here the database name comes from the allocated row's TenantName instead of
                    // prefix and code; the prefix only fills {{prefix}}.
                    var rdbConStr = rdbtemplate.Replace("{{dbname}}", dbName).Replace("{{prefix}}", dbprefix).Replace("{{username}}", dbusername).Replace("{{password}}", dbpassword);
                    // When the row's TenantId is zero or the row is already allocated, nothing is
                    // written, and success is returned with tenantInfo still as newly constructed.
                    if (tenantId != 0 && isAllocatedDb == false)
                    {
                        List<Parameter> parameters = new List<Parameter>();
                        // The procedure receives the allocated row's tenant id both as p_tenantid
                        // and as p_assignedtenantid, so the new tenant points to itself.
                        var procedure = "proc_commontenantdbinsert";
                        parameters.Add(new Parameter("p_tenantid", tenantId));
                        parameters.Add(new Parameter("p_tenantname", obj.TenantName));
                        parameters.Add(new Parameter("p_shortcode", code));
                        parameters.Add(new Parameter("p_ellanoid", obj.EllanoId));
                        parameters.Add(new Parameter("p_rdbconstr", rdbConStr));
                        parameters.Add(new Parameter("p_adbconstr", dbName));
                        parameters.Add(new Parameter("p_nsdbconstr", dbName));
                        parameters.Add(new Parameter("p_rdbversion", obj.RDbVersion));
                        parameters.Add(new Parameter("p_adbversion", obj.ADbVersion));
                        parameters.Add(new Parameter("p_nsdbversion", obj.NsDbVersion));
                        parameters.Add(new Parameter("p_statusid", obj.StatusId));
                        parameters.Add(new Parameter("p_dbcode", DbCode));
                        parameters.Add(new Parameter("p_industryid", obj.IndustryId));
                        parameters.Add(new Parameter("p_assignedtenantid", tenantId));
                        ActionResponse result = await _repository.ExecuteProcedureAsync(request, procedure, parameters);
                        if (result.Status == ResponseStatus.Error)
                            return ActionResponse<Tenant>.CreateErrorResponse(result.Code, "Common Tenant Update failed");

                        // Marks the claimed row as allocated so that the next automatic
                        // provisioning picks a different row; this runs only after the procedure
                        // has succeeded.
                        Ellano.Data.Sql.Update sqlstatus = new Ellano.Data.Sql.Update("ellanocommon_allocatedtenants")
                            .Value("isallocated", true)
                            .Where(Exp.Eq("allocatedtenantid", allocatedtenantid));
                        // The tenant is reloaded whatever this update returns.
                        ActionResponse responses = await _repository.ExecuteAsync(request, sqlstatus);
                        tenantInfo = await GetTenantAsync(sRequest, tenantId);
                    }
                    // The success response carries the string 200 in place of a message.
                    return ActionResponse<Tenant>.CreateSuccessResponse("200", tenantInfo.Result);
                }
                return ActionResponse<Tenant>.CreateErrorResponse("404", "Template Tenant Database Not Available");
            }
            catch (Exception ex)
            {
                return ActionResponse<Common.Infos.Tenant>.CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message.ToString()),
                    ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sets a tenant's DbCode from a numeric string inside a transaction that is committed only
        /// when this call started it; under an outer transaction the caller commits. A non-numeric
        /// DbCode makes Convert.ToInt32 throw, which is not caught here, and early error returns
        /// leave the using block without committing.
        /// </summary>
        public async Task<ActionResponse> UpdateDbCodeAsync(ActionRequest request, long TenantId, string DbCode)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                var tenantEntity = await _repository.GetAsync<TenantEntity>(srequest, TenantId);
                if (tenantEntity == null)
                {
                    return ActionResponse.CreateErrorResponse("1", "no record is found.");
                }
                tenantEntity.DbCode = Convert.ToInt32(DbCode);
                var response = await _repository.SaveAsync(request, tenantEntity);
                if (response.Status == ResponseStatus.Error)
                    return ActionResponse.CreateErrorResponse(response.Code, "DbCode update failed");
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
            }
            return ActionResponse.CreateSuccessResponse("updated");
        }

        /// <summary>
        /// Partially updates an existing tenant. Each string field is replaced only when non-empty
        /// and each numeric field only when nonzero, so no field can be cleared to empty or zero
        /// through this method. The lookup and save run with the identity's TenantId forced to 0.
        /// Because the new request carries the caller's Identity object, the original TenantId is
        /// put back before every return and before rethrowing.
        /// </summary>
        [ActionMethod(ApiName = "Update Common Tenant", PackageName = "ellano",
           ModuleName = "common", AppName = "platform", MethodName = "updatecommontenant"
           , Description = "Update Common Tenant"
           )]
        public async Task<ActionResponse<Common.Infos.Tenant>> UpdateCommonTenantAsync(ActionRequest arequest, Common.Requests.Tenant obj)
        {
            ActionRequest request = new ActionRequest() { Identity = arequest.Identity };
            var PrevTenantId = request.Identity.TenantId;
            try
            {
                TenantEntity entity = new TenantEntity();
                // TenantId is zeroed before FromRequest, so both the select and the save below run
                // with no tenant id on the identity.
                request.Identity.TenantId = 0;
                SelectRequest srequest = SelectRequest.FromRequest(request);

                // A zero TenantId is reported as Tenant not found with code 500; an id with no
                // matching row is reported as Tenant Info not found.
                if (obj.TenantId != 0)
                {
                    entity = await _repository.GetAsync<TenantEntity>(srequest, obj.TenantId);

                    if (entity != null)
                    {
                        entity.TenantName = !string.IsNullOrEmpty(obj.TenantName) ? obj.TenantName : entity.TenantName;
                        entity.ShortCode = !string.IsNullOrEmpty(obj.ShortCode) ? obj.ShortCode : entity.ShortCode;
                        entity.EllanoId = !string.IsNullOrEmpty(obj.EllanoId) ? obj.EllanoId : entity.EllanoId;
                        entity.ADbConStr = !string.IsNullOrEmpty(obj.ADbConStr) ? obj.ADbConStr : entity.ADbConStr;
                        entity.ADbVersion = obj.ADbVersion != 0 ? obj.ADbVersion : entity.ADbVersion;
                        entity.RDbConStr = !string.IsNullOrEmpty(obj.RDbConStr) ? obj.RDbConStr : entity.RDbConStr;
                        entity.RDbVersion = obj.RDbVersion != 0 ? obj.RDbVersion : entity.RDbVersion;
                        entity.NsDbConStr = !string.IsNullOrEmpty(obj.NsDbConStr) ? obj.NsDbConStr : entity.NsDbConStr;
                        entity.NsDbVersion = obj.NsDbVersion != 0 ? obj.NsDbVersion : entity.NsDbVersion;
                        entity.DbCode = obj.DbCode != 0 ? obj.DbCode : entity.DbCode;
                        entity.AssignedTenantId = obj.AssignedTenantId != 0 ? obj.AssignedTenantId : entity.AssignedTenantId;
                        entity.IndustryId = obj.IndustryId != 0 ? obj.IndustryId : entity.IndustryId;
                        entity.BaseUri = !string.IsNullOrEmpty(obj.BaseUri) ? obj.BaseUri : entity.BaseUri;
                        entity.AdminAuthToken = !string.IsNullOrEmpty(obj.AdminAuthToken) ? obj.AdminAuthToken : entity.AdminAuthToken;
                        var res = await _repository.SaveAsync(request, entity);
                        request.Identity.TenantId = PrevTenantId;
                        if (res.Status == ResponseStatus.Error)
                        {
                            return ActionResponse<Common.Infos.Tenant>.CreateErrorResponse(res.Code, "Common tenant updation failed");
                        }
                        // Success carries a null result, so callers that need the updated tenant
                        // must query it separately.
                        return ActionResponse<Common.Infos.Tenant>.CreateSuccessResponse("Common tenant Updated Successfully", null);
                    }
                    request.Identity.TenantId = PrevTenantId;
                    return ActionResponse<Common.Infos.Tenant>.CreateErrorResponse("500", "Tenant Info not found"); ;
                }
                request.Identity.TenantId = PrevTenantId;
                return ActionResponse<Common.Infos.Tenant>.CreateErrorResponse("500", "Tenant not found"); ;

            }
            catch (Exception)
            {
                request.Identity.TenantId = PrevTenantId;
                throw;
            }

        }
        //TenantSetting
        public async Task<ActionResponse<TenantSetting>> SaveTenantSettingsAsync(ActionRequest request, Common.Requests.TenantSetting obj)
        {
            // Upserts one setting keyed by SettingName and TenantId in the common store. An
            // existing row is loaded by its SettingId and only its SettingValue changes, while a
            // new row also takes RefGuid. IsCommonRequest is forced true and restored on both
            // returns, and the commit, called with false, happens only when this call opened the
            // transaction.
            bool isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            // The select request is built after the flag is set, so the lookup also runs as a
            // common request.
            SelectRequest srequest = SelectRequest.FromRequest(request);
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectResponse<TenantSetting> tensetinfo = await GetTenantSettingAsync(srequest, obj.SettingName, obj.TenantId);
                Entities.TenantSettingEntity entity;
                if (tensetinfo.Result == null)
                {
                    entity = new Entities.TenantSettingEntity();
                    entity.__IsNewEntity = true;
                    entity.SettingName = obj.SettingName;
                    entity.RefGuid = obj.RefGuid;
                    entity.tenantid = obj.TenantId;
                }
                else
                {
                    entity = await _repository.GetAsync<Entities.TenantSettingEntity>(srequest, tensetinfo.Result.SettingId);
                }
                entity.SettingValue = obj.SettingValue;
                var subres = await _repository.SaveAsync(request, entity);
                if (subres.Status == ResponseStatus.Error)
                {
                    request.IsCommonRequest = isCommon;
                    return ActionResponse<TenantSetting>.CreateErrorResponse(subres.Code, "Tenant Setting Update failed");
                }
                entity = subres.Result;
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync(false);
                request.IsCommonRequest = isCommon;
                return ActionResponse<TenantSetting>.CreateSuccessResponse("Success", null);
            }
        }

        /// <summary>
        /// Finds the setting whose SettingName and TenantId both match, ANDed onto any existing
        /// filter; the combined filter remains on the request after the call.
        /// </summary>
        public async Task<SelectResponse<TenantSetting>> GetTenantSettingAsync(SelectRequest request, string settingname, long TenantId)
        {
            bool isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            Exp exp = Exp.Eq(TenantSetting.Property.SettingName.ToString(), settingname);
            exp &= Exp.Eq(TenantSetting.Property.TenantId.ToString(), TenantId);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);
            var result = await base.GetSingleAsync<TenantSetting>(request);
            request.IsCommonRequest = isCommon;
            return result;
        }

        /// <summary>
        /// Fetches one tenant by id from the common store; any filter already on srequest is ANDed
        /// in, so both conditions must hold.
        /// </summary>
        public async Task<SelectResponse<Tenant>> GetTenantAsync(SelectRequest srequest, long TenantId)
        {
            bool isCommon = srequest.IsCommonRequest;
            srequest.IsCommonRequest = true;
            Exp exp = Exp.Eq(Tenant.Property.TenantId.ToString(), TenantId);
            exp = srequest.Filter() == null ? exp : srequest.Filter() & exp;
            srequest.Filter(exp);
            var result = await base.GetSingleAsync<Tenant>(srequest);
            srequest.IsCommonRequest = isCommon;
            return result;
        }

        /// <summary>
        /// Follows the same pattern, keyed on an exact TenantName match.
        /// </summary>
        public async Task<SelectResponse<Tenant>> GetTenantByNameAsync(SelectRequest request, string TenantName)
        {
            bool isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            Exp exp = Exp.Eq(Tenant.Property.TenantName.ToString(), TenantName);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);
            var result = await base.GetSingleAsync<Tenant>(request);
            request.IsCommonRequest = isCommon;
            return result;
        }

        /// <summary>
        /// Returns every tenant matching whatever filter the caller set, without adding any
        /// condition of its own.
        /// </summary>
        public async Task<SelectResponse<List<Tenant>>> GetTenantsAsync(SelectRequest request)
        {
            bool isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            var result = await base.GetListAsync<Tenant>(request);
            request.IsCommonRequest = isCommon;
            return result;
        }

        /// <summary>
        /// Returns a single tenant flagged IsSecondaryTenant; when several rows match,
        /// GetSingleAsync decides which one is returned.
        /// </summary>
        public async Task<SelectResponse<Tenant>> GetSecondaryTenantAsync(SelectRequest request)
        {
            bool isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            Exp exp = Exp.Eq(Tenant.Property.IsSecondaryTenant.ToString(), true);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);
            var result = await base.GetSingleAsync<Tenant>(request);
            request.IsCommonRequest = isCommon;
            return result;
        }

        /// <summary>
        /// Returns a single allocated-tenant row with the given IsAllocated value, ANDed onto the
        /// request's current filter.
        /// </summary>
        public async Task<SelectResponse<AllocatedTenant>> GetAllocateTenantAsync(SelectRequest request, bool Allocated)
        {
            bool isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            Exp exp = Exp.Eq(AllocatedTenant.Property.IsAllocated.ToString(), Allocated);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);
            var result = await base.GetSingleAsync<AllocatedTenant>(request);
            request.IsCommonRequest = isCommon;
            return result;
        }

        /// <summary>
        /// Swaps the caller's filter for an IsSuccess condition and lets GetAllocateTenantAsync AND
        /// the IsAllocated condition onto it. It then reinstates the saved filter, so the caller's
        /// original filter is not used in this query but remains on the request afterwards.
        /// </summary>
        public async Task<SelectResponse<AllocatedTenant>> GetIsAllocateDbAsync(SelectRequest request, bool Allocated, bool IsSuccess)
        {
            var filter = request.Filter();
            request.Filter(Exp.Eq(AllocatedTenant.Property.IsSuccess.ToString(), IsSuccess));
            var result = await GetAllocateTenantAsync(request, Allocated);
            request.Filter(filter);
            return result;
        }
    }
}
