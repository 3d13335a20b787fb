/*
 * Manages tenant records. SaveTenant inserts or updates a tenant inside a request transaction,
 * then reads it back through GetTenant(SelectRequest, long), which limits any filter the caller
 * set to a single tenant id. UpdateFileProvider writes a file provider id onto the caller's own
 * tenant row. The GetTenant overload without an id reads that row, adds the provider's name and
 * returns the row as serialized JSON text. Both file-region methods take the tenant from the
 * request identity, not from a parameter.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Tenants.Entities;
using Ellano.Platform.Tenants.Infos;

namespace Ellano.Platform.Tenants.Managers
{
    public class TenancyManager : BaseManager, ITenancyManager
    {
        #region Tenant

        /// <summary>
        /// Works as an upsert: it loads by obj.TenantId and, when nothing is found, builds a new
        /// entity flagged __IsNewEntity. Commit and rollback happen only when this call opened the
        /// transaction (StartedLocal), so an enclosing caller's transaction is left for that caller
        /// to finish. Any exception becomes a "400" error response instead of propagating.
        /// </summary>
        public ActionResponse<Tenant> SaveTenant(ActionRequest request, Requests.Tenant obj)
        {
            using RequestTransaction reqTransaction = request.BeginTransaction();
            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                TenantEntity tenantEntity = null;

                tenantEntity = _repository.Get<TenantEntity>(srequest, obj.TenantId);
                if (tenantEntity == null)
                    tenantEntity = new TenantEntity { __IsNewEntity = true };

                // The id is assigned even for a new entity, so an insert uses the id the caller
                // supplied.
                tenantEntity.__Id = obj.TenantId;
                tenantEntity.CmsUrl = obj.CmsUrl;
                tenantEntity.ShortCode = obj.ShortCode;
                tenantEntity.TenantName = obj.TenantName;
                // The date and time format enums are stored as their integer values.
                tenantEntity.DateFormatId = (int)obj.DateFormat;
                tenantEntity.TimeFormatId = (int)obj.TimeFormat;
                tenantEntity.TimezoneOffset = obj.TimezoneOffset;
                tenantEntity.ContactGroup = obj.ContactGroup;
                tenantEntity.ParentId = obj.ParentId;
                tenantEntity.IsConfigured = obj.IsConfigured;

                _repository.Save(request, tenantEntity);

                // The read-back runs before the commit, inside the same transaction, so it sees
                // the row just saved. It reuses srequest, which GetTenant changes by adding a
                // tenant filter.
                var newresponse = GetTenant(srequest, tenantEntity.__Id);
                if (reqTransaction.StartedLocal)
                    request.CommitTransaction();

                return ActionResponse<Tenant>.CreateSuccessResponse("Tenant saved Successfuly", newresponse.Result);
            }
            catch (Exception ex)
            {
                if (reqTransaction.StartedLocal)
                    request.RollbackTransaction();

                return ActionResponse<Tenant>.CreateErrorResponse("400", "Tenant Creation Failed " + ex.Message.ToString());
            }
            finally
            {
            }
        }
        public SelectResponse<Tenant> GetTenant(SelectRequest request, long TenantId)
        {
            // backward compatability for cases in which front end doesn't pass tenantid

            long tenantId = TenantId;
            // For example, a TenantId of 0 falls back to the identity's tenant, so a request from
            // tenant 12 reads tenant 12.
            if (tenantId == 0)
                tenantId = request.Identity.TenantId;

            //adding tenantid filter
            var tenantFilter = Exp.Eq(Platform.Tenants.Infos.Tenant.Property.TenantId.ToString(), tenantId);
            // Any existing filter is ANDed with the tenant condition and written back onto the
            // request, so the caller's SelectRequest keeps the tenant filter after this call.
            tenantFilter = request.Filter() == null ? tenantFilter : request.Filter() & tenantFilter;
            request.Filter(tenantFilter);

            var response = GetSingle<Tenant>(request);
            return response;
        }
        /// <summary>
        /// Unlike the overload above, this adds no tenant condition and returns whatever single row
        /// the caller's own filter selects.
        /// </summary>
        public SelectResponse<Tenant> _GetTenant(SelectRequest request)
        {
            var response = GetSingle<Tenant>(request);
            return response;
        }

        #endregion

        #region Files
        [ActionMethod(ApiName = "update fileprovider", AppName = "platform", Description = "update fileprovider for tenant", UniqueName = "ellano_tenant_fileprovider_update", MethodName = "updatefileprovider", ModuleName = "files", PackageName = "ellano", ParamName1 = "fileproviderid")]
        public ActionResponse UpdateFileProvider(ActionRequest request, long fileproviderid)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            var tenantId = srequest.Identity.TenantId;
            // The WHERE clause uses the identity's tenant id, so only the caller's own tenant row
            // is changed.
            var updateQuery = new Update("ellano_tenants");
            updateQuery.Values(new Dictionary<string, object> { { "fileproviderid", fileproviderid } }).Where(Exp.Eq("tenantid", tenantId));
            var response = _repository.Execute(request, updateQuery);
            // Only a ServerError status maps to "417"; every other status is reported as success.
            if (response.Status == ResponseStatus.ServerError)
                return ActionResponse.CreateErrorResponse("417", response.Message);
            return ActionResponse.CreateSuccessResponse("Cloud Setting Saved Successfully");
        }
        [SelectMethod(ApiName = "get tenants by tenantid", AppName = "platform", Description = "get tenants", UniqueName = "ellano_platform_files_gettenants", MethodName = "gettenant", ModuleName = "files", PackageName = "ellano")]
        public SelectResponse GetTenant(SelectRequest srequest)
        {
            var tenantcondition = srequest.Filter();
            var tenantId = srequest.Identity.TenantId;
            Select tenantquery = new Select().AllColumns().From(new string[] { "ellano_tenants" }).Where("tenantid", tenantId);
            var tenantparams = new List<Parameter>();
            tenantparams.Add(new Parameter("@tenantid", tenantId));
            var tenantresult = GetDataTable(srequest, tenantquery, tenantparams);
            // The tenant lookup reads Rows[0], so a missing tenant row throws here.
            var fileproviderid = tenantresult.Rows[0]["fileproviderid"];

            // The provider id copied from the tenant row drives this second lookup.
            Select query = new Select().AllColumns().From(new string[] { "ellanofiles_fileproviders" }).Where("fileproviderid", fileproviderid);
            var queryparams = new List<Parameter>();
            queryparams.Add(new Parameter("@fileproviderid", fileproviderid));
            var result = GetDataTable(srequest, query, queryparams);
            // The new column is filled only when a provider row matches; otherwise it stays empty.
            tenantresult.Columns.Add("fileprovidername", typeof(string));

            if (result.Rows.Count > 0)
                tenantresult.Rows[0]["fileprovidername"] = result.Rows[0]["providername"];
            var jsonResult = Ellano.Core.Helpers.JsonHelper.ToJson(tenantresult);
            // JsonSerializer.Serialize is applied to ToJson's result, and that serialized text is
            // what the response's Result carries.
            var data = JsonSerializer.Serialize(jsonResult);
            var resp = new SelectResponse();
            resp.Result = data;
            return resp;
        }
        #endregion
    }
}
