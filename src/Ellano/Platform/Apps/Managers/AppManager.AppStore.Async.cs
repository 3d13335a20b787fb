/*
 * Records one tenant's installation state for one marketplace entry, all inside a single
 * transaction. The method looks up the row for the marketplace and tenant pair. If a row exists
 * and the status is 1, it updates the row's installed version, date and status. If a row exists
 * with any other status, it deletes the row. If no row exists, it inserts a new one. Every commit
 * or rollback runs only when this call opened the transaction, so a transaction begun further up
 * is left for the caller to end.
 */
using Ellano.Platform.DataSources.Attributes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager : BaseManager_Ext, IAppManager
    {

        /// <summary>
        /// The attribute registers the method as a named action, and its four parameter names match
        /// the method's arguments in order.
        /// </summary>
        [ActionMethod(ApiName = "Update MarketPlace Tenants",
        AppName = "platform",
        Description = "updatemarketplacetenants",
        UniqueName = "ellano_navigation_apps_marketplacetenants",
        MethodName = "updatemarketplacetenants",
        ModuleName = "apps",
        PackageName = "ellano",
        ParamName1 = "marketplaceid",
        ParamName2 = "tenantid",
        ParamName3 = "latestversionid",
        ParamName4 = "statusid")]
        public async Task<ActionResponse> UpdateMarketPlaceTenantsAsync(ActionRequest request, long marketplaceid, short tenantid, long latestversionid, int statusid)
        {
            // The select request built here is used only for the lookup query below, while writes
            // go through the original request.
            var selectRequest = SelectRequest.FromRequest(request);
            using (var tran_ = await request.BeginTransactionAsync())
            {
                ActionResponse response;
                try
                {
                    var selectQuery = new Select("ellanoapps_marketplacetenants")
                        .Columns("marketplacetenantid")
                        .Where(Exp.And(
                            Exp.Eq("marketplaceid", marketplaceid),
                            Exp.Eq("tenantid", tenantid)));
                    // Parameters are produced with the default SQL dialect to match the select
                    // that is built just above.
                    var tenant = await GetDataTableAsync(selectRequest, selectQuery, selectQuery.GetParameters(SqlDialect.Default()));
                    long marketplacetenantid = 0;
                    var options = new EntityOptions();
                    var result = new ActionResponse();
                    // A null table and an empty table both lead to the insert branch. When several
                    // rows match, only the first one's key is used.
                    if (tenant != null && tenant.Rows.Count > 0)
                    {

                        marketplacetenantid = Convert.ToInt64(tenant.Rows[0]["marketplacetenantid"]);
                        // Only status 1 counts as install or upgrade. Any other value, for example
                        // 0 or 2, makes an existing row be deleted and the uninstall message be
                        // returned.
                        if (statusid == 1)
                        {
                            var update = new Dictionary<string, object>();
                            update.Add("installedversionid", latestversionid);
                            update.Add("installeddate", System.DateTime.UtcNow);
                            update.Add("statusid", statusid);
                            var query = new Update("ellanoapps_marketplacetenants")
                                .Values(update)
                                .Where(Exp.Eq("marketplacetenantid", marketplacetenantid));
                            // The update's result is not inspected. Only an exception from this
                            // call reaches the catch block and its rollback.
                            await _repository.ExecuteAsync(request, query);
                            if (tran_.StartedLocal)
                            {
                                await request.CommitTransactionAsync();
                            }
                            response = ActionResponse.CreateSuccessResponse("Version Updated Successfully");
                        }
                        else
                        {

                            options = new EntityOptions()
                            {
                                TableName = "ellanoapps_marketplacetenants",
                                PkColumn = "marketplacetenantid",
                                Id = marketplacetenantid
                            };
                            // The delete reports failure through the response status rather than
                            // by throwing, so an error status is checked here and rolled back
                            // explicitly.
                            result = await _repository.DeleteAsync(request, options);
                            if (result.Status != ResponseStatus.Error)
                            {
                                if (tran_.StartedLocal)
                                {
                                    await request.CommitTransactionAsync();
                                }
                                response = ActionResponse.CreateSuccessResponse("UnInstalled Successfully");
                            }
                            else
                            {
                                if (tran_.StartedLocal)
                                {
                                    await request.RollbackTransactionAsync();
                                }
                                response = ActionResponse.CreateErrorResponse(null, $"MarketPlace Tenant Deletion Failed : { result.Message}");
                            }
                        }
                    }
                    else
                    {
                        // This branch is reached only when no row matched, so the key is still 0.
                        // IsIdentity leaves key assignment to the table.
                        options = new EntityOptions()
                        {
                            Id = 0,
                            IsIdentity = true,
                            IsNewEntity = true,
                            TableName = "ellanoapps_marketplacetenants",
                            PkColumn = "marketplacetenantid",
                        };
                        // A row is inserted whatever statusid is, so a first call with status 0
                        // stores a row with status 0 and still returns the install message.
                        dynamic entity = new Dictionary<string, object>();
                        entity.Add("marketplaceid", marketplaceid);
                        entity.Add("tenantid", tenantid);
                        entity.Add("installedversionid", latestversionid);
                        entity.Add("installeddate", DateTime.UtcNow);
                        // The entity repeats the options' key and new-entity flag in its own
                        // reserved keys.
                        entity.Add("__Id", marketplacetenantid);
                        entity.Add("__IsNewEntity", true);
                        entity.Add("statusid", statusid);
                       
                        await _repository.SaveAsync(request, options, entity);
                     
                        if (tran_.StartedLocal)
                        {
                            await request.CommitTransactionAsync();
                        }
                        response = ActionResponse.CreateSuccessResponse(" Installed Successfully");

                    }

                    return response;
                }
                catch (Exception ex)
                {
                    // Any exception from the lookup, update, delete or save lands here and returns
                    // error code 417 with the exception message instead of rethrowing it.
                    if (tran_.StartedLocal)
                        await request.RollbackTransactionAsync();
                    response = ActionResponse.CreateErrorResponse("417", ex.Message.ToString());
                    return response;
                }
            }
        }


    }
}
