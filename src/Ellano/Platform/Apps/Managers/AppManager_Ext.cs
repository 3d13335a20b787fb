/*
 * Accepts nullable marketplace, tenant and status ids and updates the app row tied to that
 * marketplace entry. After a tenant check on the looked-up app, it writes name, desc and a
 * timestamp. It then sets PendingReview with a review task for tenant 1, or Accepted for other
 * tenants that request it. A preview only executes the statement, while a commit saves it and, for
 * Accepted, marks the marketplace entry Accepted and sends its parent id to DeleteFromArchive.
 * Errors come back as an ActionResponse rather than as a thrown exception.
 */
using System.Data;
using Ellano.Data.Sql;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager: BaseManager_Ext, IAppManager
    {
        /// <summary>
        /// A null statusid counts as not Accepted: under tenant 1 it yields PendingReview, and
        /// under any other tenant it leaves the status as it was.
        /// </summary>
        public async Task<ActionResponse> DbUpdate<T>(ActionRequest request,long? marketplaceid, short? tenantid, long? latestversionid, int? statusid)
        {
            SelectRequest appselect = new SelectRequest()
            {
                filter = "marketplaceid=@marketplaceid",
                fields =
                    "id,name,desc,tenantid",
                parameters = new Dictionary<string, object?>()
                {
                    { "@marketplaceid", marketplaceid },

                }
            };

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
                // appid stays 0 when there is no lookup row or id column, and that 0 is written as
                // the row id.
                long? appid = 0;
                if (appDataTable.Columns.Contains("id") && appDataTable.Rows is {Count: >= 1})
                    appid = appDataTable.Rows[0]["id"].ToLong()??0;
                if (appDataTable.Columns.Contains("tenantid") && appDataTable.Rows.Count >= 1)
                {
                    long? rowtenantid = appDataTable.Rows[0]["tenantid"].ToLong();
                    // A null caller tenantid is not 1, so it passes only when the app's tenant is
                    // 1 or also null. Example: app tenant 3 with a null caller tenant gives 403.
                    if(rowtenantid!=1 && tenantid!=1 &&rowtenantid!= tenantid)
                        return new ActionResponse(StatusCodes.Status403Forbidden) { errors = "Not Authorized" };
                }
                EntityOptions options = new EntityOptions(request.includes!, request.excludes!);
                ActionResponse response = new();

                DataTable d = new DataTable();
                Dictionary<string, object?> row = new Dictionary<string, object?>
                {
                    { "name", request.data!.name },
                    { "desc", request.data!.desc },
                    { "updateddate", DateTime.UtcNow }
                };
                row.Add("id", appid);
                StoreState? storeState = null;
                if (tenantid == 1)
                {
                    if (statusid != (int) StoreState.Accepted)
                    {
                        row.Add("statusid", (int)StoreState.PendingReview);
                        storeState = StoreState.PendingReview;
                        // This runs before the commit check, so previews also queue the task;
                        // casting a null marketplace to long throws, and the catch below turns
                        // that into the response.
                        await platformCredentials.notificationManager.taskManager.DbInsertForManager(new Data.ActionRequest()
                        {
                            kind = typeof(IAppManager).ToString(),
                            latestversion = request.data.latestversion,
                            marketplace = (long) request.data.marketplace!,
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
                    // A null statusid never equals Accepted, so it adds no status column here.
                    if (statusid == (int) StoreState.Accepted)
                    {
                        row.Add("statusid", (int) StoreState.Accepted);
                        storeState=StoreState.Accepted;

                    }
                }

                DataTable dt = row.ToDataTable();
                // Only the first statement from the builder is used; a null roleid becomes 0 for
                // the first argument while the raw value is passed last.
                Update update = getUpdateSqlBaseDAOFromRequest<T>(requestTransaction1.roleid??0, dt, requestTransaction1.useridorempid??0, requestTransaction1.user!.kind, requestTransaction1, requestTransaction1.roleid).ToList()[0];
                if (!request.commit)
                {
                    // Preview result is awaited but not returned. The caller only gets status 200.
                    dbResult = await credentials.accessManager.GetValue(update, $"p{(int)update.command}",options);
                    response.statusCode = StatusCodes.Status200OK;
                }
                else
                {
                    response = await credentials.accessManager.AddUpdateValue(update, options, requestTransaction1);
                    // Runs the publish and restore block when the status was set to Accepted.
                    if (storeState != null && storeState == StoreState.Accepted) {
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
                        // records is cast to a dictionary and read by the parentid key requested
                        // through includes; a null or negative parent id returns the app response.
                        long? psid=((Dictionary<string, object?>?) marketplaceResponse.records)!["parentid"].ToLong();
                        if (psid is not >= 0) return response;
                        ActionResponse? psmareketplace =   platformCredentials
                            .applicationManager.productSolutionManager.DeleteFromArchive<long>(new ActionRequest()
                            {
                                recordid = psid.ToLong()!??0,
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
                // The exception becomes an ActionResponse built from the exception alone, with no
                // log file name given.
                return new ActionResponse(e);
            }
        }
    }
}
