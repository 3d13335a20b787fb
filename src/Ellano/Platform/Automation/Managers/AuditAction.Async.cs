/*
 * Copies pending audit rows to the secondary data store, one transaction at a time. Up to 1000
 * audit rows with sync status 1 are read, oldest first, and grouped by TransactionId. Each group
 * is checked against the app's sync query for the user's connected tenants, then passed through
 * tenant, secondary and default data manipulation, and each row is saved through a request with
 * secondary data enabled. Sync status is tracked per transaction: InProgress while running, then
 * Success or Failed, with single audit rows set back to Failed when their save returns a
 * DataError.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using ApiInfos = Ellano.Platform.Apps.Infos;
using ComInfos = Ellano.Platform.Common.Infos;
using ErpInfos = Ellano.Platform.Automation.Infos;
using FormsInfos = Ellano.Platform.Forms.Infos;
using Infos = Ellano.Platform.Automation.Infos;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class AuditManager : BaseManager, IAuditManager
    {
        #region SYNC DATA METHODS

        /// <summary>
        /// Invoking Sync Data in Audit DB
        /// </summary>
        [ActionMethod(AppName = "platform", ModuleName = "tenants", MethodName = "syncsecondarydata",
            UniqueName = "ellano_platform_tenants_syncsecondarydata", Description = "sync secondary data",
            ApiName = "sync secondary data", PackageName = "ellano")]
        public async Task SyncSecondaryDataAsync(ActionRequest aRequest)
        {
            // The outer catch discards any exception that escapes the per-transaction handling, so
            // the caller is never told that the run failed.
            try
            {
                var connection = GetConnectionAsync(aRequest);
                var docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();
                var appManager = DependencyConfig.Resolve<IAppManager>();                
                var commonManager = DependencyConfig.Resolve<ICommonManager>();                
                var sRequest = SelectRequest.FromRequest(aRequest);
                var reqTenantId = sRequest.Identity.TenantId;
                // This second request keeps the caller's identity but turns on IsSecDataEnabled.
                // The secondary-side manipulation and saves use it, while status updates keep
                // using the original request.
                var sec_aRequest = new ActionRequest
                {
                    Identity = aRequest.Identity,
                    IsSecDataEnabled = true
                };
                var sec_sRequest = SelectRequest.FromRequest(sec_aRequest);
                // The connected-tenant info supplies the Lobs or Portals lists that later restrict
                // the sync query. When it is null, the query is not restricted by tenant.
                var userConnectedTenants = await commonManager
                    .GetUserConnectedTenantAsync(sRequest, reqTenantId);
                var userConnectedTenantsInfo = userConnectedTenants.Result;
                #region SyncDBCall
                
                // Only the first page of 1000 rows, oldest first, is taken per run. Rows past that
                // wait for a later call.
                var filter = Exp.Eq(ErpInfos.AuditProcess.Property.SyncStatusId.ToString(), 1);
                sRequest.SetPaging(0, 1000);
                sRequest.SortBy(new Ellano.Data.Sorting.SortList { new Ellano.Data.Sorting.Sort("createddate", SortOrder.Ascending) });
                var syncDataList = await _nsRepository.GetListAsync<AuditEntity>(sRequest.Filter(filter));

                //SYNC QUERY                
                var appSyncDataGroup = syncDataList.GroupBy(x=>x.TransactionId).Select(grp => grp.ToList()).ToList();
                // Each group holds every fetched audit row that shares one TransactionId, so a
                // transaction is synced or failed as a unit.
                foreach (var appSyncDataList in appSyncDataGroup)
                {

                    var trnFilter = Exp.Eq(ErpInfos.AuditProcess.Property.TransactionId.ToString(), appSyncDataList.FirstOrDefault().TransactionId);
                    try
                    {
                        #region Sync In Progress
                        // The whole transaction is marked InProgress before any lookups. The catch
                        // below resets it to Failed if an exception occurs.
                        await UpdateSyncStatusAsync(aRequest, trnFilter,Data.Enums.SyncStatus.InProgress);
                        #endregion

                        var transactionId = appSyncDataList.FirstOrDefault().TransactionId;
                        // installedAppId and isSyncableData are set by the first item that passes
                        // the sync-query check. Later items skip that check.
                        long installedAppId = 0;
                        var isSyncableData = false;                        
                        var appSyncSettingsObj = new List<AppSyncSettings>();                        
                        // Every item's sync settings are collected even after the check has
                        // passed. A break here stops collecting the remaining items.
                        foreach (var syncItem in appSyncDataList)
                        {

                            // Doc types are looked up by the lower-cased audit table name.
                            var getDocTypes = await docTypeManager
                                .GetDocTypeByTableAsync(sRequest, syncItem.TableName.ToLower());
                            var docTypeInfo = getDocTypes.Result;
                            var appSyncObj = await GetAppSyncSettingsAsync(sRequest, docTypeInfo, syncItem);
                            if (appSyncObj != null)
                                appSyncSettingsObj.Add(appSyncObj);
                            if (!isSyncableData)
                            {
                                // The installed app id comes from the audit row, or else from the
                                // entity's installedappid value. Once it is non-zero it stays
                                // fixed for the transaction.
                                if (installedAppId == 0) installedAppId = syncItem.InstalledAppId;
                                if (installedAppId == 0) installedAppId = Convert.ToInt64((appSyncObj.EntityObject)["installedappid"].ToString());
                                if (docTypeInfo != null)
                                {

                                    // Sync doc-type settings are per doc type and installed app.
                                    // Without them the item adds settings but cannot make the
                                    // transaction syncable.
                                    var getSyncDocTypes = await appManager
                                        .GetSyncDocTypeDataAsync(sRequest, docTypeInfo.DocTypeId, installedAppId);
                                    var syncInfo = getSyncDocTypes.Result;
                                    if (syncInfo != null)
                                    {
                                        var tenantId = 0;
                                        var syncValues = "";
                                        var whereCondition = " where ";
                                        if (userConnectedTenantsInfo != null)
                                        {
                                            // ApplyFor 1 filters on the user's Lobs, and any other
                                            // value filters on Portals. Both build the same clause
                                            // shape, for example Lobs '3|5' gives ' where D.P in
                                            // (3,5) and '.
                                            if (syncInfo.ApplyFor == 1)
                                            {
                                                syncValues = userConnectedTenantsInfo.Lobs;
                                                if (!string.IsNullOrEmpty(syncValues))
                                                    syncValues = ToSafeIdList(syncValues);
                                                whereCondition = " where " + syncInfo.ApplyForDocTypeName + "."
                                                    + syncInfo.ApplyForPropertyName + " in (" + syncValues + ") and ";
                                            }
                                            else
                                            {
                                                syncValues = userConnectedTenantsInfo.Portals;
                                                if (!string.IsNullOrEmpty(syncValues))
                                                    syncValues = ToSafeIdList(syncValues);
                                                whereCondition = " where " + syncInfo.ApplyForDocTypeName + "."
                                                    + syncInfo.ApplyForPropertyName + " in (" + syncValues + ") and ";
                                            }
                                        }

                                        // Create Secondary Data
                                        var sqlQuery = syncInfo.SyncQuery + whereCondition + docTypeInfo.PrimaryKeyColumn
                                            + " = " + Convert.ToInt64((appSyncObj.EntityObject)[docTypeInfo.PrimaryKeyColumn].ToString());
                                        // The query is the configured SyncQuery, then the where
                                        // clause, then a match on this entity's primary key value,
                                        // for example ' where Id = 42' when no tenant info exists.
                                        var dt = await GetDataTableAsync(sRequest, sqlQuery);
                                        var tabledata = JsonHelper.ToJson(dt);
                                        // Any returned row makes the transaction syncable. An
                                        // empty result breaks out of the item loop, so no later
                                        // items are collected and nothing is saved.
                                        if (tabledata.Count > 0)
                                        {
                                            isSyncableData = true;
                                            tenantId = Convert.ToInt32((tabledata[0])["tenantid"]);
                                        }
                                        else
                                        {
                                            //Secondary Data Not Available
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                        // Processing continues only when some item's sync query returned data.
                        if (isSyncableData)
                        {
                            var getManipulationSettings = await appManager
                                .GetManipulationSettingsAsync(sRequest, installedAppId);
                            var manipulationSettingsInfo = getManipulationSettings.Result;

                            // Tenant manipulation runs first and its output feeds the secondary
                            // manipulation. Each step replaces the settings list only on Success.
                            var tenantResult = await TenantDataManipulationAsync(sRequest, appSyncSettingsObj, manipulationSettingsInfo);
                            if (tenantResult.Status == ResponseStatus.Success)
                                appSyncSettingsObj = tenantResult.Result;
                            else
                            {
                                // On failure the transaction is marked Failed with the joined
                                // errors, and the break leaves the transaction loop, so later
                                // transactions in this batch are not processed in this run.
                                await UpdateSyncStatusByTrnIdAsync(aRequest, transactionId, Data.Enums.SyncStatus.Failed, string.Join(",", tenantResult.Errors));
                                break;
                            }
                            // The secondary manipulation runs under the secondary-enabled request,
                            // unlike the tenant step.
                            var secondaryResult = await SecondaryDataManipulationAsync(sec_sRequest, appSyncSettingsObj, manipulationSettingsInfo);
                            if (secondaryResult.Status == ResponseStatus.Success)
                                appSyncSettingsObj = secondaryResult.Result;
                            else
                            {
                                await UpdateSyncStatusByTrnIdAsync(aRequest, transactionId, Data.Enums.SyncStatus.Failed, string.Join(",", secondaryResult.Errors));
                                break;
                            }

                            // Sync Tenant Master Data
                            await SyncTenantMasterDataToADBAsync(sec_aRequest, reqTenantId);
                            // Event logging is switched off on the original request before the
                            // saves.
                            aRequest.DisableEventLog = true;
                            // Per-row failure updates are held here and run only after the
                            // transaction-wide Success update, so they are not overwritten by it.
                            var failedUpdates = new List<Func<Task>>();
                            foreach (var appSyncSettingObj in appSyncSettingsObj)
                            {

                                // The stored primary key value is used as the id (IsIdentity
                                // false). IsCreate chooses insert or update, and sync is flagged
                                // on the entity.
                                var options = new EntityOptions
                                {
                                    Id = appSyncSettingObj.PrimaryKeyValue,
                                    IsIdentity = false,
                                    IsNewEntity = appSyncSettingObj.IsCreate,
                                    TableName = appSyncSettingObj.DocTypeName,
                                    PkColumn = appSyncSettingObj.PrimaryKeyColumn,
                                    IsExcludeFromAudit = false,
                                    IsSyncEnabled = true
                                };
                                // Default manipulation uses the requesting tenant and app id, and
                                // its EntityObject becomes the saved column values.
                                var newAppSyncSettingObj = await DefaultDataManipulationAsync(sec_sRequest, appSyncSettingObj, installedAppId, reqTenantId);
                                var parameters = newAppSyncSettingObj.EntityObject;
                                var response = await _repository.SaveAsync(sec_aRequest, options, parameters);
                                // Only a DataError response marks this single audit row as Failed.
                                // The transaction is set to Success after the loop, and then these
                                // rows are marked Failed again.
                                if (response.Status == ResponseStatus.DataError)
                                {
                                    failedUpdates.Add(() => UpdateSyncStatusByAuditIdAsync(aRequest, appSyncSettingObj.AuditId, Data.Enums.SyncStatus.Failed, response.Message));
                                }
                            }
                            // The filter sets every audit row of the transaction to Success at
                            // once.
                            await UpdateSyncStatusAsync(aRequest, trnFilter, Data.Enums.SyncStatus.Success);
                            foreach (var failedUpdate in failedUpdates)
                                await failedUpdate();
                            
                        }
                    }
                    catch (Exception ex)
                    {
                        // Both requests are rolled back, because writes may have started on either
                        // the primary or the secondary side.
                        await aRequest.RollbackTransactionAsync();
                        await sec_aRequest.RollbackTransactionAsync();                        
                        var error = ex.Message;
                        // The exception message is not stored. Only the Failed status is written
                        // for the whole transaction.
                        await UpdateSyncStatusAsync(aRequest, trnFilter, Data.Enums.SyncStatus.Failed);                        
                    }
                }
                #endregion                
            }
            catch (Exception) { }
            finally
            {
            }
        }

        /// <summary>
        /// Turns a pipe-separated list into a comma-separated list of values that parse as long,
        /// for use in the SQL in clause.
        /// </summary>
        private static string ToSafeIdList(string values)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(values))
                return values;
            // Entries are trimmed, and empty or non-numeric entries are dropped, so '12| 7
            // |abc||30' becomes '12,7,30'. If no entry parses, the result is an empty string.
            return string.Join(",", values.Split('|', StringSplitOptions.RemoveEmptyEntries)
                .Select(v => v.Trim())
                .Where(v => long.TryParse(v, out _)));
        }
        #endregion
    }
}
