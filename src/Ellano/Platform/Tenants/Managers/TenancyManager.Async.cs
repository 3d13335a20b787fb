/*
 * Reads and writes tenants and tenant settings for the tenancy manager. The save methods load an
 * entity by id through the repository, or create one flagged as new. They copy the request's
 * fields onto it, save it, then re-read it through the matching Get method so the response holds
 * the stored record. Each write runs inside a request transaction that this call commits or rolls
 * back only when it opened that transaction itself. The Get methods AND an id condition onto the
 * request's filter and fetch a single row. Two attributed methods work on raw tables: one sets a
 * tenant's file provider column, the other returns tenant rows plus the provider's name as a JSON
 * string.
 */
using System.Data;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Core.Helpers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Tenants.Entities;
using Ellano.Platform.Tenants.Infos;


namespace Ellano.Platform.Tenants.Managers
{

    internal partial class TenancyManager : BaseManager, ITenancyManager
    {

        #region Save Methods
        public async Task<ActionResponse<Tenant>> SaveTenantAsync(ActionRequest request, Tenants.Requests.Tenant obj)
        {
            // The using block disposes the transaction on every exit path, and StartedLocal
            // records whether this call was the one that began it.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync("SaveTenantAsync"))
            {
                try
                {
                    #region PreDataOperations
                    SelectRequest sRequest = SelectRequest.FromRequest(request);
                    TenantEntity tenant = (await _repository.GetAsync<TenantEntity>(sRequest, obj.TenantId));

                    if (tenant == null)
                    {
                        // A tenant that isn't found becomes a fresh entity flagged as new, and its
                        // id is still taken from obj.TenantId on the next line.
                        tenant = new TenantEntity { __IsNewEntity = true };
                    }

                    tenant.__Id = obj.TenantId;
                    tenant.CmsUrl = obj.CmsUrl;
                    tenant.ShortCode = obj.ShortCode;
                    tenant.TenantName = obj.TenantName;
                    // Casting the enums stores their underlying numeric values in the integer id
                    // columns.
                    tenant.DateFormatId = (int)obj.DateFormat;
                    tenant.TimeFormatId = (int)obj.TimeFormat;
                    tenant.TimezoneOffset = obj.TimezoneOffset;
                    tenant.ContactGroup = obj.ContactGroup;
                    tenant.ParentId = obj.ParentId;
                    tenant.IsConfigured = obj.IsConfigured;
                    tenant.IsLoggedIn = obj.IsLoggedIn;
                    tenant.AssetUrl = obj.AssetUrl;
                    tenant.AppUrl = obj.AppUrl;
                    tenant.IsChatAppEnabled = obj.IsChatAppEnabled;

                    #endregion

                    await _repository.SaveAsync(request, tenant);

                    // The re-read uses the entity's id after saving, and GetTenantAsync replaces
                    // an id of 0 with the caller's own TenantId.
                    SelectResponse<Tenant> objS = await GetTenantAsync(sRequest, tenant.__Id);

                    // Only the call that opened the transaction commits it, so an enclosing
                    // caller's transaction stays open for that caller to finish.
                    if (requestTrans.StartedLocal)
                    {
                        await request.CommitTransactionAsync("SaveTenantAsync");
                    }

                    return ActionResponse<Tenant>.CreateSuccessResponse("Tenant saved Successfuly", objS.Result);
                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal)
                    {
                        await request.RollbackTransactionAsync("SaveTenantAsync");

                    }
                    // Any exception becomes an error response with code "400" and the exception's
                    // message appended, instead of propagating to the caller.
                    return ActionResponse<Tenant>.CreateErrorResponse("400", "Tenant Creation Failed " + ex.Message.ToString());
                }
            }
        }

        public async Task<SelectResponse<Tenant>> GetTenantAsync(SelectRequest request, long TenantId)

        {
            // For example, TenantId 0 with an identity tenant of 12 queries tenant 12, while any
            // non-zero id is used as given.
            long tenantid = TenantId;

            if (tenantid == 0)
                tenantid = request.Identity.TenantId;

            Exp exp = Exp.Eq(Tenant.Property.TenantId.ToString(), tenantid);

            if (request.Filter() == null)
            {
                exp = exp;
            }
            else
            {
                // The & keeps the caller's existing conditions, so a filter that excludes this
                // tenant produces an empty result and not an override.
                exp = request.Filter() & exp;
            }

            // The request object itself is changed here, so a caller that reuses it keeps the id
            // condition for later calls.
            request.Filter(exp);
            return await base.GetSingleAsync<Tenant>(request);
        }

        /// <summary>
        /// No condition is added, so the row returned depends entirely on the filter already set on
        /// the request.
        /// </summary>
        public async Task<SelectResponse<Tenant>> GetCurrentTenantAsync(SelectRequest request)
        {
            return await base.GetSingleAsync<Tenant>(request);
        }
        #endregion

        public async Task<ActionResponse> UpdateTenantIsLoggedInAsync(ActionRequest request, bool isLoggedIn)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync("UpdateTenantIsLoggedInAsync"))
            {
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                // Only the caller's own tenant is touched; when no row is found nothing is saved
                // and the success response is still returned.
                var tenant = (await _repository.GetAsync<TenantEntity>(sRequest, request.Identity.TenantId));
                if (tenant != null)
                {
                    tenant.IsLoggedIn = isLoggedIn;
                    await _repository.SaveAsync(request, tenant);
                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync("UpdateTenantIsLoggedInAsync");

                return ActionResponse.CreateSuccessResponse($"Tenant IsLoggedIn Updated successfully");
            }
        }

        public async Task<ActionResponse<Setting>> SaveSettingsAsync(ActionRequest request, Tenants.Requests.Setting obj)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync("SaveSettingsAsync"))
            {
                try
                {
                    #region PreDataOperations
                    SelectRequest sRequest = SelectRequest.FromRequest(request);
                    // Uses the same load-or-create pattern as SaveTenantAsync: a missing setting
                    // becomes a new entity whose id is obj.SettingId.
                    SettingEntity setting = (await _repository.GetAsync<SettingEntity>(sRequest, obj.SettingId));

                    if (setting == null)
                    {
                        setting = new SettingEntity { __IsNewEntity = true };
                    }

                    setting.__Id = obj.SettingId;
                    setting.SettingName = obj.SettingName;
                    setting.SettingValue = obj.SettingValue;
                    setting.CultureCodeId = obj.CultureCodeId;
                    setting.RefGuid = obj.RefGuid;
                    setting.UpdateGuid = obj.UpdateGuid;
                    setting.BranchId = obj.BranchId;

                    #endregion

                    await _repository.SaveAsync(request, setting);

                    // The re-read and the commit are ordered the same way as in SaveTenantAsync,
                    // so the response reflects data inside the open transaction.
                    SelectResponse<Setting> objS = await GetSettingAsync(sRequest, setting.__Id);
                    if (requestTrans.StartedLocal)
                    {
                        await request.CommitTransactionAsync("SaveSettingsAsync");
                    }

                    return ActionResponse<Setting>.CreateSuccessResponse("Setting saved Successfuly", objS.Result);
                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal)
                    {
                        await request.RollbackTransactionAsync("SaveSettingsAsync");

                    }
                    return ActionResponse<Setting>.CreateErrorResponse("400", "Tenant Creation Failed " + ex.Message.ToString());
                }
            }
        }

        public async Task<SelectResponse<Setting>> GetSettingAsync(SelectRequest request, long SettingId)
        {
            // Unlike GetTenantAsync, an id of 0 gets no fallback and is matched literally.
            Exp exp = Exp.Eq(Setting.Property.SettingId.ToString(), SettingId);

            if (request.Filter() == null)
            {
                exp = exp;
            }
            else
            {
                exp = request.Filter() & exp;
            }

            request.Filter(exp);
            return await base.GetSingleAsync<Setting>(request);
        }

        [ActionMethod(UniqueName = "ellano_tenant_fileprovider_update",
            ParamName1 = "fileproviderid",
            ApiName = "update fileprovider",
            AppName = "platform",
            PackageName = "ellano",
            ModuleName = "files",
            MethodName = "updatefileprovider",
            Description = "update fileprovider for tenant")]
        public async Task<ActionResponse> UpdateFileProviderAsync(ActionRequest request, long fileproviderid)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            long tenantid = srequest.Identity.TenantId;
            // Builds an UPDATE on ellano_tenants that sets only fileproviderid, limited by the
            // Where clause to the caller's tenant row.
            Update update = new Update("ellano_tenants");
            Dictionary<string, Object> Parameter = new Dictionary<string, Object>();

            Parameter.Add("fileproviderid", fileproviderid);
            update
                .Values(Parameter)
                .Where(Exp.Eq("tenantid", tenantid));

            // The update runs without a request transaction of its own.
            ActionResponse response = await _repository.ExecuteAsync(request, update);
            // A repository error is re-wrapped with code "417" and the repository's message, and
            // every other status counts as success.
            if (response.Status == ResponseStatus.Error)
                return ActionResponse.CreateErrorResponse("417", response.Message);

            return ActionResponse.CreateSuccessResponse("Cloud Setting Saved Successfully");
        }

        [SelectMethod(UniqueName = "ellano_platform_files_gettenants",
            ApiName = "get tenants by tenantid",
            AppName = "platform",
            PackageName = "ellano",
            ModuleName = "files",
            MethodName = "gettenant",
            Description = "get tenants"
        )]
        public async Task<SelectResponse> GetTenantAsync(SelectRequest srequest)
        {
            Exp? exp = srequest.Filter();

            // Selects all tenant columns, and the srequest passed to GetDataTableAsync travels
            // with this query.
            Select select = new Select().AllColumns()
                                    .From("ellano_tenants");

            DataTable dt = await base.GetDataTableAsync(srequest, select);
            // Only the first row's provider is looked up, and an empty table makes Rows[0] throw.
            var fileproviderid = dt.Rows[0]["fileproviderid"];
            Select fileselect = new Select().AllColumns()
                                          .From("ellanofiles_fileproviders")
                                          .Where("fileproviderid", fileproviderid);

            List<Parameter> Parameter = new List<Parameter>();
            // The provider id is sent both in the Where clause and as the @fileproviderid
            // parameter list passed to GetDataTableAsync.
            Parameter.Add(new Parameter("@fileproviderid", fileproviderid));

            DataTable fdt = await base.GetDataTableAsync(srequest, fileselect, Parameter);

            dt.Columns.Add("fileprovidername", typeof(string));
            // Only row 0 receives the provider name; any other rows keep the new column's default
            // DBNull value.
            dt.Rows[0]["fileprovidername"] = fdt.Rows[0]["providername"];
            // JsonHelper turns the rows into dictionaries, and System.Text.Json serializes them,
            // so Result holds a JSON string rather than objects.
            List<Dictionary<string, object>> tabledata = JsonHelper.ToJson(dt);
            string json = System.Text.Json.JsonSerializer.Serialize(tabledata);
            SelectResponse ds = new SelectResponse();
            ds.Result = json;
            return ds;
        }
    }

}
