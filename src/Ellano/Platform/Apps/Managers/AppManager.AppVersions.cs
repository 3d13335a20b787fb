/*
 * Manages stored app versions, their attached SQL queries and marketplace flags, and pushes
 * version updates or imports for apps, widgets, dashboards, reports and forms. The select methods
 * share one pattern: they read the caller's filter, add or default a condition, and pass the
 * request to the generic GetSingleAsync or GetListAsync helpers. SaveVersionAsync writes the
 * version row inside a transaction it may own. It then saves each attached query and runs the
 * collected query text as one batch. ForceUpdateAppVersionAsync and ImportAllChildTenantsAsync
 * branch on the provider type string and either import a package file or write version rows and
 * columns directly with Update statements.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Tenants.Infos;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Managers;
using Entities = Ellano.Platform.Apps.Entities;
using Infos = Ellano.Platform.Apps.Infos;
using Requests = Ellano.Platform.Apps.Requests;
using Ellano.Core;
using Ellano.Core.Helpers.Files;
using Ellano.Core.Helpers;
using System.Linq;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager : BaseManager_Ext, IAppManager
    {
        [ActionMethod(ApiName = "check is public", AppName = "platform", Description = "check is public", UniqueName = "ellano_navigation_apps_check_is_public",
        MethodName = "savepublicdata", ModuleName = "apps", PackageName = "ellano", ParamName1 = "uniqueid", ParamName2 = "ispublic")]
        public async Task<ActionResponse> savepublicdataAsync(ActionRequest request, string uniqueid, bool ispublic)
        {
            // Sets the ispublic flag on every ellanoapps_marketplace row whose uniqueid matches;
            // if none match, nothing changes and no error is raised.
            var updateQry = new Update("ellanoapps_marketplace")
                            .Value("ispublic", ispublic)
                            .Where(Exp.Eq("uniqueid", uniqueid));

            await _repository.ExecuteAsync(request, updateQry);
            // The method returns null rather than a response object, so callers receive no status
            // for this action.
            return null;
        }

        [SelectMethod(ApiName = "Get App Version by id", AppName = "platform", Description = "Get App Version by id", UniqueName = "ellano_navigation_apps_getversion",
        MethodName = "getversion", ModuleName = "apps", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<Infos.AppVersion>> GetVersionAsync(SelectRequest request, long VersionId)
        {
            // The VersionId argument is used only when the caller sent no filter; a
            // caller-supplied filter is used unchanged and the id is ignored.
            if (request.Filter() == Exp.Empty)
                request.Filter(Exp.Eq(Infos.AppVersion.Property.VersionId.ToString(), VersionId));

            return await GetSingleAsync<Infos.AppVersion>(request);
        }

        [SelectMethod(ApiName = "Get App Version by id", AppName = "platform", Description = "Get App Version by id", UniqueName = "ellano_navigation_apps_getversions",
        MethodName = "getversions", ModuleName = "apps", PackageName = "ellano")]
        public async Task<SelectResponse<List<Infos.AppVersion>>> GetVersionsAsync(SelectRequest request)
        {
            // Returns whatever rows the request's own filter, sort and paging select; no condition
            // is added here.
            return await GetListAsync<Infos.AppVersion>(request);
        }

        [SelectMethod(ApiName = "Get App Version by installedappid", AppName = "platform", Description = "Get App Version by installedappid", UniqueName = "ellano_navigation_apps_getversionsbyapp",
        MethodName = "getversionsbyapp", ModuleName = "apps", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<List<Infos.AppVersion>>> GetVersionsAsync(SelectRequest request, long InstalledAppId)
        {
            // Same default-filter rule as GetVersionAsync, keyed on AppId: an existing filter wins
            // and InstalledAppId is ignored.
            if (request.Filter() == Exp.Empty)
                request.Filter(Exp.Eq(Infos.AppVersion.Property.AppId.ToString(), InstalledAppId));

            return await GetListAsync<Infos.AppVersion>(request);
        }

        public async Task<SelectResponse<List<Infos.AppVersionQuery>>> GetVersionQueriesAsync(SelectRequest request, long VersionId)
        {
            // Used by SaveVersionAsync with a filter already set, so there the VersionId argument
            // is ignored and the caller's combined filter applies.
            if (request.Filter() == Exp.Empty)
                request.Filter(Exp.Eq(Infos.AppVersionQuery.Property.VersionId.ToString(), VersionId));

            return await GetListAsync<Infos.AppVersionQuery>(request);
        }

        public async Task<SelectResponse<Infos.AppVersionGroup>> GetVersionGroupAsync(SelectRequest request, string GroupName)
        {
            // Looks up a version group by name only when no filter was supplied.
            if (request.Filter() == Exp.Empty)
                request.Filter(Exp.Eq(Infos.AppVersionGroup.Property.GroupName.ToString(), GroupName));

            return await GetSingleAsync<Infos.AppVersionGroup>(request);
        }

        public async Task<SelectResponse<List<Infos.AppVersionQuery>>> GetVersionQueriesAsync(SelectRequest request)
        {
            return await GetListAsync<Infos.AppVersionQuery>(request);
        }

        [SelectMethod(ApiName = "Get ProviderType", AppName = "platform", Description = "Get provideryype by uniqueid", UniqueName = "ellano_navigation_apps_getprovidertype",
        MethodName = "getuniqueid", ModuleName = "apps", PackageName = "ellano", ParamName1 = "uniqueid")]
        public async Task<SelectResponse<Infos.AppVersion>> GetUniqueIdAsync(SelectRequest srequest, string uniqueid)
        {
            // Unlike the default-filter methods, the unique id condition is ANDed onto any
            // existing filter, so both the caller's filter and the unique id must match.
            Exp exp = srequest.Filter();
            exp = exp & Exp.Eq(Infos.AppVersion.Property.AppUniqueId.ToString(), uniqueid);
            srequest.Filter(exp);
            // Replaces any caller sort with CreatedDate descending, so the newest version recorded
            // for this app unique id comes first in the result.
            srequest.SortBy(new Ellano.Data.Sorting.SortList(){
                new Ellano.Data.Sorting.Sort(Infos.AppVersion.Property.CreatedDate.ToString(),Ellano.Data.Enums.SortOrder.Descending)
            });
            return await GetSingleAsync<Infos.AppVersion>(srequest);
        }

        [ActionMethod(ApiName = "Save Version", AppName = "platform", Description = "Save Version", UniqueName = "ellano_navigation_apps_saveversion",
        MethodName = "saveversion", ModuleName = "apps", PackageName = "ellano")]
        public async Task<ActionResponse<Infos.AppVersion>> SaveVersionAsync(ActionRequest request, Requests.AppVersion obj)
        {
            // The stage manager is resolved per call from the dependency container rather than
            // held as a field.
            IStageManager _stageManager = DependencyConfig.Resolve<IStageManager>();
            // Validation runs before any transaction is opened, so an invalid request returns
            // without touching the database.
            var validateResult = await obj.ValidateAsync(request);

            long vInstalledappId = 0;
            long stageId = 0;
            // This fixed unique id locates the installed app record whose first stage is assigned
            // to every saved version.
            var appVersionUniqueId = "Ellano_Platform_Apps_AppVersions_App_AppVersions";
            if (validateResult.Status == ResponseStatus.Error)
            {
                // return Invalid Response
                return new ActionResponse<Infos.AppVersion>
                {
                    Code = "1",
                    Message = validateResult.Message,
                    Status = ResponseStatus.Error,
                    Errors = validateResult.Errors
                };
            }
            // start transaction in case the acion occurs on the outside
            using (var requestTrans = await request.BeginTransactionAsync("SaveVersionAsync"))
            {
                // srequest carries the same identity and context as request and is reused for the
                // lookups below and for the placeholder values in the query loop.
                SelectRequest srequest = SelectRequest.FromRequest(request);
                var installedAppInfo = await GetInstalledAppAsync(srequest, appVersionUniqueId);
                // If the installed app or its first stage is not found, stageId stays 0 and the
                // version is saved with stage 0.
                if (installedAppInfo.Result != null)
                {
                    vInstalledappId = installedAppInfo.Result.InstalledAppId;
                    var stageInfo = await _stageManager.GetFirstStageAsync(srequest, vInstalledappId, 1);
                    if (stageInfo.Result != null)
                    {
                        stageId = stageInfo.Result.StageId;
                    }
                    else
                    {
                        stageId = 0;
                    }
                }

                var identity = request.Identity;
                // Rollback is issued only when this method started the transaction, so a
                // transaction opened by an outer caller is left for that caller to end.
                if (identity == null)
                {
                    // rollback local transaction on error
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync("SaveVersionAsync");

                    return ActionResponse<Infos.AppVersion>.CreateErrorResponse(
                        ErrorCodes.InvalidToken,
                        Tenants.Localization.AppMessages.InvalidToken);
                }

                var entity = new Entities.AppVersionEntity();

                // VersionId 0 means insert; any other value loads the stored entity so that the
                // save updates the existing row.
                if (obj.VersionId == 0)
                {
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity.__IsNewEntity = false;
                    entity = await _repository.GetAsync<Entities.AppVersionEntity>(srequest, obj.VersionId);
                }
                #region AppVerison

                entity.VersionNo = obj.VersionNo;
                entity.AppId = obj.AppId;
                entity.Description = obj.Description;
                entity.VersionGroupId = obj.VersionGroupId;
                entity.IsNew = obj.IsNew;
                entity.ProviderType = obj.ProviderType;
                entity.StageId = stageId;
                entity.Widgetid = obj.WidgetId;
                entity.ReportId = obj.ReportId;
                entity.AppuniqueId = obj.AppUniqueId;
                entity.VersionFilePath = obj.VersionFilePath;
                entity.PortletId = obj.PortletId;
                entity.QueryString = obj.QueryString;
                entity.MarketPlace = obj.MarketPlace;
                // An empty RemoteId leaves the stored value as it is on updates, instead of
                // clearing it.
                if (!string.IsNullOrEmpty(obj.RemoteId))
                {
                    entity.remoteid = obj.RemoteId;
                }

                var fileObjReq = new File(string.Empty, string.Empty);
                int documentId = 0;
                // The file is saved only when both FileObj and its FileData are present; otherwise
                // FilePath on the entity keeps its loaded or default value.
                if (obj.FileObj != null)
                {
                    if (obj.FileObj.FileData != null)
                    {
                        var fileHelper = DependencyConfig.Resolve<IFileHelper>();
                        // The helper stores the upload under the caller's tenant and returns the
                        // path that is kept on the version row.
                        entity.FilePath = await fileHelper.SaveFileAsync(obj.FileObj, request.Identity.TenantId);

                        // A separate File object is built from the uploaded fields and handed to
                        // the file manager, which records its own data for the version file.
                        fileObjReq = new File(string.Empty, string.Empty)
                        {
                            FileType = obj.FileObj.FileType,
                            FileName = obj.FileObj.FileName,
                            ByteData = obj.FileObj.ByteData,
                            FilePath = obj.FileObj.FilePath,
                            FileData = obj.FileObj.FileData
                        };
                        await _fileManager.SaveVersionFileControlDataAsync(request, fileObjReq);
                    }
                }
                entity.DocumentId = documentId;
                entity.IsUpgrade = obj.IsUpgrade;

                var versionResult = await _repository.SaveAsync(request, entity);
                // An __Id of 0 after saving is treated as a failed insert or update; the local
                // transaction is rolled back and an error is returned.
                if (versionResult.Result.__Id == 0)
                {
                    // rollback local transaction on error
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync("SaveVersionAsync");

                    return ActionResponse<Infos.AppVersion>.CreateErrorResponse("1", "Version could not be saved");
                }

                // Collects the text of each query whose row saved successfully; the texts are
                // executed together after the loop.
                List<string> versionQueriesList = new List<string>();
                // commit local transaction
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync("SaveVersionAsync");
                #endregion AppVerison
                if (obj.Queries != null)
                {
                    foreach (var query in obj.Queries)
                    {
                        Entities.AppVersionQueryEntity queryEntity = new Entities.AppVersionQueryEntity();

                        SelectRequest qrequest = SelectRequest.FromRequest(request);
                        // Matches an existing query row by both the new version id and the
                        // incoming VersionQueryId; a match turns the save into an update of that
                        // row, no match into an insert.
                        Exp exp = Exp.Eq(Infos.AppVersionQuery.Property.VersionId.ToString(), versionResult.Result.__Id);
                        exp = exp & Exp.Eq(Infos.AppVersionQuery.Property.VersionQueryId.ToString(), query.VersionQueryId);
                        qrequest.Filter(exp);
                        var queryInfo = await GetVersionQueriesAsync(qrequest, versionResult.Result.__Id);

                        if (queryInfo.Result.Count > 0)
                        {
                            queryEntity.__Id = queryInfo.Result[0].VersionQueryId;
                        }

                        queryEntity.QueryName = query.QueryName;
                        queryEntity.QueryString = query.QueryString;
                        queryEntity.VersionId = versionResult.Result.__Id;

                        var versionQueryResult = await _repository.SaveAsync(request, queryEntity);

                        // Only queries whose row saved successfully have their placeholders filled
                        // and are queued for execution.
                        if (versionQueryResult.Status == ResponseStatus.Success)
                        {
                            // One UTC timestamp in yyyy/MM/dd HH:mm:ss form with invariant culture
                            // is shared by every placeholder in this query. It is wrapped in
                            // single quotes so it lands in the SQL as a string literal.
                            String date = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                            String userid = srequest.Identity.UserId.ToString();
                            // User, tenant and app ids are inserted as bare numbers.
                            // {{versionguid}} becomes a call to the PostgreSQL uuid_generate_v4()
                            // function, so each row gets a new GUID when the statement runs rather
                            // than when the text is built.
                            query.QueryString = query.QueryString.Replace("{{createdby}}", userid)
                                            .Replace("{{lastupdatedby}}", userid)
                                            .Replace("{{createddate}}", "'" + date + "'")
                                            .Replace("{{lastupdateddate}}", "'" + date + "'")
                                            .Replace("{{tenantid}}", srequest.Identity.TenantId.ToString())
                                            .Replace("{{versionguid}}", "uuid_generate_v4()")
                                            .Replace("{{installedappid}}", obj.AppId.ToString());
                            versionQueriesList.Add(query.QueryString);
                        }
                    }
                }

                if (versionQueriesList.Count > 0)
                {
                    // Joins the queued statements with semicolons and sends them in one call; for
                    // two queries "A" and "B" the batch text is "A;B".
                    string finalQryString = String.Join(";", versionQueriesList);
                    try
                    {
                        await base.ExecuteAsync(srequest, finalQryString, null);
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the batch is turned into an error response. By this
                        // point the version row has already been committed.
                        return ActionResponse<Infos.AppVersion>.CreateErrorResponse("1", ex.Message + " - while executing version query");
                    }
                }

                // get app version by id
                var info = await GetVersionAsync(SelectRequest.FromRequest(request), versionResult.Result.__Id);

                //return success message
                if (obj.VersionId == 0)
                    return ActionResponse<Infos.AppVersion>
                       .CreateSuccessResponse("Version saved successfully", info.Result);

                // The version is read back through GetVersionAsync with a fresh request, so the
                // response carries the stored row. The message depends only on whether the
                // incoming VersionId was 0.
                return ActionResponse<Infos.AppVersion>
                        .CreateSuccessResponse("Version updated successfully", info.Result);
            }
        }

        public async Task<ActionResponse> ForceUpdateAppVersionAsync(ActionRequest request, Requests.AppVersionsForceUpdate obj)
        {
            var _portletManager = DependencyConfig.Resolve<IPortletManager>();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            string filepathurl = Convert.ToString(obj.VersionFilePath);
            string[] splitfileurl = filepathurl.Split("_");
            String extenstion = splitfileurl[splitfileurl.Length - 1].Replace("\\", "/");
            string imagePathExtension = "~/_" + extenstion;
            var options = new EntityOptions();
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // A new app is imported from its package file. The installed app's appversion is
            // updated only if the import reports success; otherwise the import's message is
            // returned with code 404.
            if (obj.IsNewApp)
            {
                var _FileInfo = await _fileHelper.GetFileInfoAsync(filepathurl);
                var importInfo = await ImportAppAsync(request, _FileInfo);
                if (importInfo.Status == ResponseStatus.Success)
                {
                    var updateStatus = new Update("ellano_installedapps")
                    .Value("appversion", obj.VersionNo)
                    .Where(Exp.Eq("uniqueid", obj.UniqueId));

                    await _repository.ExecuteAsync(request, updateStatus);
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("404", importInfo.Message);
                }
            }
            else
            {
                // Provider types are compared as exact, case-sensitive strings. An unmatched type
                // adds no id column, but the version row is still saved below.
                if (obj.ProviderType == "app")
                {
                    // For apps, the installed app id and unique id are stored on the version row,
                    // and the installed app is flagged as having an update available.
                    var getInstalledAppInfo = await GetInstalledAppAsync(srequest, obj.UniqueId);
                    if (getInstalledAppInfo.Result == null)
                    {
                        return ActionResponse.CreateErrorResponse("404", "App doesnot exists");
                    }
                    long appid = getInstalledAppInfo.Result.InstalledAppId;
                    dict.Add("appuniqueid", obj.UniqueId);
                    dict.Add("appid", appid);
                    var updateStatus = new Update("ellano_installedapps")
                     .Value("isupdateavailable", true)
                     .Where(Exp.Eq("uniqueid", obj.UniqueId));
                    await _repository.ExecuteAsync(request, updateStatus);
                }
                else if (obj.ProviderType == "widget")
                {
                    var getWidgetInfo = await _layoutManager.GetWidgetAsync(srequest, obj.UniqueId);
                    if (getWidgetInfo.Result == null)
                    {
                        return ActionResponse.CreateErrorResponse("404", "Widget doesnot exists");
                    }
                    long widgetId = getWidgetInfo.Result.WidgetId;
                    dict.Add("widgetid", widgetId);
                }
                else if (obj.ProviderType == "dashboard")
                {
                    // Dashboards are looked up by PortletName, not by UniqueId, and both the
                    // portlet id and its name are stored on the version row.
                    var getPortletInfo = await _portletManager.GetPortletAsync(srequest, obj.PortletName);
                    if (getPortletInfo.Result == null)
                    {
                        return ActionResponse.CreateErrorResponse("404", "Dashboard doesnot exists");
                    }
                    long portletId = getPortletInfo.Result.PortletId;
                    dict.Add("portletid", portletId);
                    dict.Add("portletname", obj.PortletName);
                }
                else if (obj.ProviderType == "report")
                {
                    var getReportInfo = await _reportManager.GetReportAsync(srequest, obj.UniqueId);
                    if (getReportInfo.Result == null)
                    {
                        return ActionResponse.CreateErrorResponse("404", "Report doesnot exists");
                    }
                    long reportId = getReportInfo.Result.ReportId;
                    dict.Add("reportid", reportId);
                }

                // dict holds column-to-value pairs for a generic save into ellanoapps_versions
                // keyed by versionid. For an insert, it also carries the __IsNewEntity and __Id
                // markers alongside the options flags.
                if (obj.VersionId == 0)
                {
                    options.IsNewEntity = true;
                    options.IsIdentity = true;
                    dict.Add("__IsNewEntity", true);
                    dict.Add("__Id", 0);
                }
                else
                {
                    options.IsNewEntity = false;
                    options.IsIdentity = true;
                }
                options.PkColumn = "versionid";
                options.Id = obj.VersionId;
                options.TableName = "ellanoapps_versions";
                dict.Add("versionfilepath", obj.VersionFilePath);
                dict.Add("versionno", obj.VersionNo);
                dict.Add("providertype", obj.ProviderType);
                dict.Add("description", obj.Description);
                // Versions written here are always stored with isupgrade false and statusid 1.
                dict.Add("isupgrade", false);
                dict.Add("statusid", 1);
                await _repository.SaveAsync(request, options, dict);
            }

            // The provider type is inserted into the message; for "widget" the text is "Update
            // widget send successfully".
            return ActionResponse.CreateSuccessResponse("Update " + obj.ProviderType + " send successfully");
        }

        public async Task<SelectResponse<Infos.marketplace>> GetmarketAsync(SelectRequest request, long itemid)
        {
            // Same default-filter rule: itemid applies only when no filter was supplied.
            if (request.Filter() == Exp.Empty)
                request.Filter(Exp.Eq(Infos.marketplace.Property.ItemId.ToString(), itemid));

            return await GetSingleAsync<Infos.marketplace>(request);
        }

        public async Task<SelectResponse<Infos.AppVersion>> GetlatestVersionAsync(SelectRequest srequest, string UniqueId, string VersionNo)
        {
            // Both the unique id and the exact version number are ANDed onto any existing filter.
            // Sorting by CreatedDate descending puts the newest row first when several rows share
            // that pair.
            Exp exp = srequest.Filter();
            exp = exp & Exp.Eq(Infos.AppVersion.Property.AppUniqueId.ToString(), UniqueId);
            exp = exp & Exp.Eq(Infos.AppVersion.Property.VersionNo.ToString(), VersionNo);
            srequest.SortBy(new Ellano.Data.Sorting.SortList(){
                new Ellano.Data.Sorting.Sort(Infos.AppVersion.Property.CreatedDate.ToString(),Ellano.Data.Enums.SortOrder.Descending)
            });
            srequest.Filter(exp);
            return await GetSingleAsync<Infos.AppVersion>(srequest);
        }

        public async Task<SelectResponse<List<Infos.AppVersion>>> GetupdateAsync(SelectRequest srequest)
        {
            Exp exp = srequest.Filter();
            // Selects versions not marked as upgrades, oldest first, so pending updates come back
            // in creation order.
            exp = exp & Exp.Eq(Infos.AppVersion.Property.IsUpgrade.ToString(), false);
            srequest.Filter(exp);
            srequest.SortBy(new Ellano.Data.Sorting.SortList(){
                new Ellano.Data.Sorting.Sort(Infos.AppVersion.Property.CreatedDate.ToString(),Ellano.Data.Enums.SortOrder.Ascending)
            });
            return await GetListAsync<Infos.AppVersion>(srequest);
        }

        public async Task<ActionResponse> ImportAllChildTenantsAsync(ActionRequest request, Requests.AppVersionsForceUpdate obj)
        {
            string filepath = obj.VersionFilePath;
            var _FileInfo = await _fileHelper.GetFileInfoAsync(filepath);
            // A missing package file stops the method before any provider-specific work is done.
            if (!_FileInfo.Exists)
            {
                return ActionResponse.CreateErrorResponse("404", "FileInfo Not Found");
            }

            if (obj.ProviderType == "app")
            {
                var importAppInfo = await ImportAppAsync(request, _FileInfo);
                if (importAppInfo.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse("404", "App Import Failed");
                }

                // After a successful app import, the installed app's appversion is set to the
                // incoming version number.
                var sql = new Update("ellano_installedapps")
                                .Value("appversion", obj.VersionNo)
                                .Where(Exp.Eq("uniqueid", obj.UniqueId));
                await _repository.ExecuteAsync(request, sql);
            }
            else if (obj.ProviderType == "report")
            {

                var importReportInfo = await _reportManager.ImportAllReportsAsync(request, _FileInfo);
                if (importReportInfo.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse("404", "Report Import Failed");
                }

                var sql = new Update("ellanoanalytics_reports")
                                .Value("versionno", obj.VersionNo)
                                .Where(Exp.Eq("uniqueid", obj.UniqueId));
                await _repository.ExecuteAsync(request, sql);
            }
            else if (obj.ProviderType == "form")
            {
                // The form import result is not checked, and no version number is written for
                // forms.
                var importFormInfo = await _formManager.ImportFormAsync(request, _FileInfo);
            }
            else if (obj.ProviderType == "widget")
            {
                var importWidgetInfo = await _layoutManager.ImportWidgetAsync(request, _FileInfo);
                if (importWidgetInfo.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse("404", "Widget Import Failed");
                }
                // After a successful widget import, the widget row's versionno is set to the
                // incoming version number.
                var sql = new Update("ellano_widgets")
                                .Value("versionno", obj.VersionNo)
                                .Where(Exp.Eq("uniqueid", obj.UniqueId));
                await _repository.ExecuteAsync(request, sql);
            }

            // An unmatched provider type performs no import yet still returns success. The message
            // joins type and text with no space, so "report" gives "reportImported Successfully".
            return ActionResponse.CreateSuccessResponse(obj.ProviderType + "Imported Successfully");
        }

        public async Task<SelectResponse<List<Infos.AppVersion>>> GetisnewAsync(SelectRequest srequest)
        {
            Exp exp = srequest.Filter();

            // ANDs IsNew true onto the caller's filter and keeps the caller's sort, since no
            // ordering is set here.
            exp = exp & Exp.Eq(Infos.AppVersion.Property.IsNew.ToString(), true);
            srequest.Filter(exp);
            return await GetListAsync<Infos.AppVersion>(srequest);
        }
    }
}
