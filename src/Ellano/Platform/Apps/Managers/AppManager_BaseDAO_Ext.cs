/*
 * Updates the app row linked to a marketplace entry and moves it through review. It looks the app
 * up by marketplace id, rejects callers from a different tenant, builds a one-row change set, and
 * turns that into an update statement. A tenant 1 caller asking for any status but Accepted gets
 * PendingReview plus a review task, while other tenants asking for Accepted set the app to
 * Accepted. Without commit the statement is only run as a preview. With commit it is saved, and an
 * Accepted change also marks the marketplace entry Accepted and passes its parent id to the
 * product solution manager's DeleteFromArchive.
 */
using System.Data;
using Ellano.Data.Sql;
using Ellano.Helpers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager: BaseManager_Ext, IAppManager
    {
        /// <summary>
        /// Returns the first row whose marketplaceid matches, or default(T) (null for reference
        /// types) when Db_Select finds none; fields and useridorempid are passed through unchanged.
        /// </summary>
        public async Task<T> Db_SelectByMarketPlaceId<T>(long marketplaceid,String fields,long useridorempid)
        {
            T obj = default(T);
            List<T> result= await Db_Select<T>(al=>al.marketplaceid==marketplaceid,fields,useridorempid);
            if (result.Count>0) return result[0];
            return obj;
        }

        public async Task<ActionResponse> DbUpdate<T>(ActionRequest request,long marketplaceid, short tenantid, long latestversionid, int statusid)
        {
            SelectRequest appselect = new SelectRequest()
            {
                filter = "marketplaceid=@marketplaceid",
                fields =
                    "id,name,desc,tenantid",
                parameters = new Dictionary<string, object>()
                {
                    { "@marketplaceid", marketplaceid },

                }
            };

            // The lookup select is built from this base transaction, while the update statement
            // uses the transaction returned by GetCustomTenantDeviceId, whose roleid,
            // useridorempid and user feed the update builder.
            RequestTransaction requestTransaction = new RequestTransaction()
            {
                useridorempid = request.user!.id,
                IsSessionLess = true,
                deviceid = request.deviceId,
            };
            RequestTransaction requestTransaction1 = await GetCustomTenantDeviceId(requestTransaction);

            object dbResult = null;
            int requestShouldReturnResponse = 0;
            try
            {
                Select appSelect = getSelectSqlBaseDAOFromRequest<T>(appselect, requestTransaction, false);
                DataTable appDataTable =
                    await credentials.accessManager.GetValue(appSelect, DbCommonMethods.DataBaseDisableNoLock(), "App");
                // Without a matching row, or without an id column, appid stays 0 and the tenant
                // check below is skipped, so the update is built with id 0.
                long appid = 0;
                if (appDataTable.Columns.Contains("id") && appDataTable.Rows is {Count: >= 1})
                    appid = appDataTable.Rows[0]["id"].ToLong() ?? 0;
                if (appDataTable.Columns.Contains("tenantid") && appDataTable.Rows.Count >= 1)
                {
                    long? rowtenantid = appDataTable.Rows[0]["tenantid"].ToLong();
                    // Tenant 1 on either side passes; otherwise the tenants must match. Example:
                    // app tenant 5 with caller tenant 7 gives 403, while caller tenant 5 or 1
                    // passes.
                    if(rowtenantid!=1 && tenantid!=1 &&rowtenantid!= tenantid)
                        return new ActionResponse(StatusCodes.Status403Forbidden) { errors = "Not Authorized" };
                }
                EntityOptions options = new EntityOptions(request.includes!, request.excludes!);
                ActionResponse response = new();

                DataTable d = new DataTable();
                // Name, desc and updateddate (UTC) are always written; statusid is added only in
                // the two status branches below, so other combinations leave the stored status as
                // it was.
                Dictionary<string, object> row = new Dictionary<string, object>
                {
                    { "name", request.data.name },
                    { "desc", request.data.desc },
                    { "updateddate", DateTime.UtcNow }
                };
                row.Add("id", appid);
                StoreState? storeState = null;
                // Tenant 1 asking for Accepted adds no statusid and leaves storeState null, so
                // neither the review task nor the publish step runs.
                if (tenantid == 1)
                {
                    if (statusid != (int) StoreState.Accepted)
                    {
                        row.Add("statusid", (int)StoreState.PendingReview);
                        storeState = StoreState.PendingReview;
                        // The review task points at the app id and targets the requesting user; it
                        // is inserted before the commit check, so a preview request queues it too.
                        await platformCredentials.notificationManager.taskManager.DbInsertForManager(new Data.ActionRequest()
                        {
                            kind = typeof(IAppManager).ToString(),
                            latestversion = request.data.latestversion,
                            marketplace = request.data.marketplace!,
                            price = request.data.price,
                            processid = (long)TaskKinds.Review,
                            RecordID = appid!.ToLong(),
                            RecordVersionId = null,
                            userid = null,
                            targetuserid = request.user.id,
                            deviceid = request.deviceId,
                            referenceid = FrameworkConstants.DefaultArtifactId,
                            status = TaskStatus.ToDo,
                        });
                    }
                }
                else
                {
                    // A tenant other than 1 can set Accepted directly; any other requested status
                    // from such a tenant changes only name, desc and the timestamp.
                    if (statusid == (int) StoreState.Accepted)
                    {
                        row.Add("statusid", (int) StoreState.Accepted);
                        storeState=StoreState.Accepted;

                    }
                }

                DataTable dt = DataTableExtensions.ToDataTable(row);
                // The builder returns a collection of statements and only the first is used; a
                // null roleid becomes 0 for the first argument while the raw value is passed last.
                Update update = getUpdateSqlBaseDAOFromRequest<T>(requestTransaction1.roleid??0, dt, requestTransaction1.useridorempid??0, requestTransaction1.user!.kind, requestTransaction1, requestTransaction1.roleid).ToList()[0];
                if (!request.commit)
                {
                    // Preview: the statement is run through GetValue, and the result is not
                    // returned. The response only reports 200.
                    dbResult = await credentials.accessManager.GetValue(update, $"p{(int)update.command}",options);
                    response.statusCode = StatusCodes.Status200OK;
                }
                else
                {
                    response = await credentials.accessManager.AddUpdateValue(update, options, requestTransaction1);
                    // Only the Accepted branch sets storeState to Accepted, and that branch
                    // requires statusid == Accepted, so the follow-up publish runs for those updates.
                    if (statusid == (int)StoreState.Accepted && storeState != null && storeState == StoreState.Accepted) {
                        ActionResponse marketplaceResponse = await platformCredentials
                            .applicationManager.marketplaceManager.DbUpdate<long>(new ActionRequest()
                            {
                                data = new MarketplaceVM()
                                {
                                    id = request.data.marketplace!,
                                    statusid = (int)StoreState.Accepted,
                                },
                                commit = true,
                                includes = "parentid",
                                deviceId = request.deviceId,
                                marketplace = request.marketplace,
                                user = request.user,

                            });

                        if (response.statusCode != StatusCodes.Status200OK) return marketplaceResponse;
                        // The parentid key is present because includes asked for it; a null or
                        // negative psid ends here with the app response, and 0 or above goes on to
                        // DeleteFromArchive.
                        long? psid=((IDictionary<string, object>?) marketplaceResponse.records)!["parentid"].ToLong();
                        if (psid is not >= 0) return response;
                        ActionResponse? psmareketplace =   platformCredentials
                            .applicationManager.productSolutionManager.DeleteFromArchive<long>(new ActionRequest()
                            {
                                recordid = psid.ToLong(),
                                user = request.user,
                                deviceId = request.deviceId,
                            });
                        // A non-null result from DeleteFromArchive replaces the app update
                        // response.
                        if (psmareketplace != null)
                            return psmareketplace;
                    }
                }

                return response;
            }
            catch (Exception e)
            {
                // Any exception inside the try block, including those from the review task,
                // marketplace and archive calls, comes back as an ActionResponse tied to the
                // database log file.
                return new ActionResponse(e, FrameworkConstants.DatabaseLogFileName);
            }
        }
    }
}
