/*
 * Installs and uninstalls app store versions, and also updates an installed app's display text and
 * lists store entries page by page. SaveAndUpdateVersionAsync drives the install flow inside one
 * transaction. It fetches version details from the remote store through
 * GetVersionDetailsFromMarketPlaceAsync, then branches on the requested status. A new Active
 * version is downloaded and imported through UpgradeAsync and importXmlAsync, then recorded by
 * SaveAppStoreVersionAsync. An already known version, or a Deleted request, only changes the local
 * status and reports it back to the store. Any failed step rolls back the transaction, but only
 * when this call started it.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Enums;
using Ellano.Dependency;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Core.Helpers.Files;
using File = Ellano.Core.Helpers.Files.Requests.File;
using AppVersion = Ellano.Platform.Apps.Infos.AppVersion;
using Ellano.Core.Helpers;

using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Analytics.Requests;
using System.Data;
using Ellano.Configurations;
using System.Net.Http;
using Newtonsoft.Json;
using RestSharp;
using ResponseStatus = Ellano.Platform.Data.ResponseStatus;
using AppVersionQuery = Ellano.Platform.Apps.Requests.AppVersionQuery;

namespace Ellano.Platform.Apps.Managers
{
    partial class AppManager : BaseManager_Ext, IAppManager
    {

        /// <summary>
        /// Looks up the installed app first, so an unknown id gets a 404 response and a known one
        /// supplies AppTitle for the success message.
        /// </summary>
        [ActionMethod(ApiName = "Update DisplayText For App",
            AppName = "platform",
            Description = "Update DisplayText For App",
            UniqueName = "ellano_platform_apps_updatedisplaytextforapp",
            MethodName = "updatedisplaytextforapp",
            ModuleName = "apps",
            PackageName = "ellano")]

        public async Task<ActionResponse> UpdateDisplayNameAsync(ActionRequest request, Requests.InstalledApp AppObj)
        {
            var srequest = SelectRequest.FromRequest(request);

            var appInfo = await GetInstalledAppAsync(srequest, AppObj.InstalledAppId);

            if (appInfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("404", "App info doesn't exists");
            }

            // The row is written only when both display text and role ids are non-empty. If either
            // is empty, nothing changes, yet the method still returns the success response below.
            if (!string.IsNullOrEmpty(AppObj.DisplayText) && !string.IsNullOrEmpty(AppObj.RoleIds))
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("displaytext", AppObj.DisplayText);
                parameters.Add("roleids", AppObj.RoleIds);
                // Sets both columns in one update on the row whose installedappid matches the
                // request.
                var updateQry = new Update("ellano_installedapps").Values(parameters)
                                            .Where(Exp.Eq("installedappid", AppObj.InstalledAppId));

                await _repository.ExecuteAsync(request, updateQry);
            }

            return ActionResponse.CreateSuccessResponse($"Displaytext updated successfully for {appInfo.Result.AppTitle} - App", null);
        }

        /// <summary>
        /// Builds a dictionary of version details from the remote store's response, or returns
        /// null. Null comes back when there is no content, when the body is not valid JSON, when
        /// the message is not exactly "Success", when there is no result, or when the rows have
        /// neither a file path nor any query text. The keys set below are the ones
        /// SaveAndUpdateVersionAsync and SaveAppStoreVersionAsync read back.
        /// </summary>
        public async Task<IDictionary<string, object>> GetVersionDetailsFromMarketPlaceAsync(ActionRequest request, string uniqueId, RowStatus statusId, long versionId)
        {

            // Base URL and session token both come from configuration. A missing token is sent as
            // an empty Authorization header.
            string logDomain = ConfigurationRegistry.Configuration["AppStoreConfiguration:AppStoreUrl"];
            string sessionToken = ConfigurationRegistry.Configuration["AppStoreConfiguration:AppStoreSessionToken"];
            // Always asks for the first page of up to 20 rows, filtered by the app's unique id and
            // the version id.
            string logUrl = $"apis/v4/galmelio/integrations/appstore/appstoredetailsbyuniqueid/index/1/rows/20/uniqueid/{uniqueId}/versionid/{versionId}";


            var client = new RestClient(logDomain);
            var storeRequest = new RestRequest(logUrl, Method.Get);
            storeRequest.AddHeader("Accept", "application/json");
            storeRequest.AddHeader("Authorization", sessionToken ?? "");
            var response = await client.ExecuteAsync(storeRequest);
            if (response.Content != null)
            {
                ActionResponse jsonObject = null;
                try
                {
                    // Malformed JSON is swallowed here, so jsonObject stays null and the method
                    // ends by returning null.
                    jsonObject = JsonConvert.DeserializeObject<ActionResponse>(response.Content);
                }
                catch (JsonException)
                {
                }
                if (jsonObject?.Message == "Success")
                {
                    var jsonResult = jsonObject.Result;
                    if (jsonResult != null)
                    {
                        // The result is serialized back to text and parsed again as a list of
                        // rows, each a key/value dictionary.
                        var unSortqueries = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(jsonResult.ToString());
                        // Orders rows newest first by createddate. Rows without that key get a
                        // null sort key, and null compares lowest, so they end up last.
                        var listOfQueries = unSortqueries.OrderByDescending(dict => dict.ContainsKey("createddate") ? dict["createddate"] : null).ToList();
                        var listQueries = new List<string>();
                        // Collects the non-empty querystring values from every row, keeping the
                        // newest-first order.
                        for (int i = 0; i < listOfQueries.Count; i++)
                        {
                            var querystring = listOfQueries[i]["querystring"].ToString();
                            if (!string.IsNullOrEmpty(querystring))
                            {
                                listQueries.Add(listOfQueries[i]["querystring"].ToString());
                            }
                        }
                        // The version file path is taken from the newest row only, even when older
                        // rows carry a different one.
                        var VersionFilePath = listOfQueries.Count > 0 ? listOfQueries[0]["versionfilepath"].ToString() : null;

                        // Details are returned when there is a file path, or at least one query,
                        // or both.
                        if (!string.IsNullOrEmpty(VersionFilePath) || listQueries.Count > 0)
                        {
                            // Every field except QueryString comes from the newest row.
                            // QueryString holds all collected queries as a JSON array. For
                            // example, rows with query texts "A", "" and "B" give ["A","B"].
                            dynamic obj = new System.Dynamic.ExpandoObject();
                            IDictionary<string, object> dictVersionObj = obj;
                            dictVersionObj["VersionFilePath"] = listOfQueries[0]["versionfilepath"];
                            dictVersionObj["TypeId"] = listOfQueries[0]["typeid"];
                            dictVersionObj["QueryName"] = listOfQueries[0]["queryname"];
                            dictVersionObj["QueryString"] = System.Text.Json.JsonSerializer.Serialize(listQueries);
                            dictVersionObj["AppUniqueId"] = listOfQueries[0]["uniqueid"];
                            dictVersionObj["Description"] = listOfQueries[0]["description"];
                            dictVersionObj["VersionNo"] = listOfQueries[0]["versionno"];
                            dictVersionObj["MarketPlaceId"] = listOfQueries[0]["marketplaceid"];
                            dictVersionObj["DisplayText"] = listOfQueries[0]["displaytext"];
                            return dictVersionObj;
                        }
                    }

                }

            }
            return null;

        }

        /// <summary>
        /// Returns one page of store entries as a JSON string, produced by the database function
        /// fn_AggregateRecordsByPage. The page number, page size, tenant and a display-text filter
        /// are passed to it in that order.
        /// </summary>
        [SelectMethod(ApiName = "Get AppStore List",
        AppName = "platform",
        Description = "getAppStoreList",
        UniqueName = "ellano_navigation_apps_getappstorelist",
        MethodName = "getappstorelist",
        ModuleName = "apps",
        PackageName = "ellano",
        ParamName1 = "tenantid",
        ParamName2 = "pagenum",
        ParamName3 = "pagesize",
        ParamName4 = "displaytext")]

        public async Task<SelectResponse<string>> GetAppStoreListAsync(SelectRequest srequest, short tenantId, short pageNum, short pageSize, string displayText)
        {
            int totalCount = 0;

            // A caller sending the two-character text '' is treated as sending no filter.
            if (displayText == "''")
            {
                displayText = string.Empty;
            }
            // Single quotes in the filter are doubled so the value stays one SQL string literal.
            // For example, O'Neil is sent as 'O''Neil'.
            var sql = "select * from fn_AggregateRecordsByPage(" + pageNum + "," + pageSize + "," + tenantId + ",'" + displayText?.Replace("'", "''") + "')";
            var select = new Select().AllColumns().FromQuery(sql);
            string jsonresult = "";
            var tabledata = await GetDataTableAsync(srequest, select);
            // With no rows, Result is an empty string and TotalRecords is 0. Otherwise
            // TotalRecords is the number of rows returned for this page.
            if (tabledata.Rows.Count > 0)
            {
                var jsondata = JsonHelper.ToJson(tabledata);
                // The converted table is serialized again, so Result carries JSON text rather than
                // an object.
                jsonresult = System.Text.Json.JsonSerializer.Serialize(jsondata);
                totalCount = tabledata.Rows.Count;
            }

            return new SelectResponse<string>()
            {
                Result = jsonresult,
                TotalRecords = totalCount
            };
        }


        /// <summary>
        /// Installs a version when statusId is Active and uninstalls it when statusId is Deleted,
        /// all inside one transaction. Any other status skips both branches and commits with an
        /// empty success message.
        /// </summary>
        [ActionMethod(ApiName = "Save And update Versions And Queriess",
        AppName = "platform",
        Description = "Save And Update Versions and Queriess",
        UniqueName = "ellano_navigation_apps_saveandupgradeversionsandqueriess",
        MethodName = "saveandupgradeversionsandqueriess",
        ModuleName = "apps",
        PackageName = "ellano",
        ParamName1 = "uniqueid",
        ParamName2 = "statusid",
        ParamName3 = "versionid")]
        public async Task<ActionResponse<AppVersion>> SaveAndUpdateVersionAsync(ActionRequest request, string uniqueId, RowStatus statusId, long versionId)
        {
            var successmsg = "";
            // Each early return rolls back only if StartedLocal is true, meaning this call opened
            // the transaction. An outer transaction is left for its owner to finish, and the
            // commit below follows the same rule.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var sRequest = SelectRequest.FromRequest(request);
                // Null details mean the store returned nothing usable, so the request fails with
                // 417 before anything is written.
                var dict = await GetVersionDetailsFromMarketPlaceAsync(request, uniqueId, statusId, versionId);
                if (dict == null)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<AppVersion>.CreateErrorResponse("417",
                                   $"VersionFile doesn't exists ");

                }

                string providerType = "";
                string versionno = dict["VersionNo"].ToString();
                string displaytext = dict["DisplayText"].ToString();
                var marketPlaceId = Convert.ToInt64(dict["MarketPlaceId"].ToString());
                var typeId = Convert.ToInt16(dict["TypeId"].ToString());
                // Maps the store's type id to a provider name: 1 is App, 2 is Report, 3 is Widget,
                // 5 is Portlet, and any other id, such as 4, gives an empty name.
                // SaveAppStoreVersionAsync repeats the same mapping.
                providerType = typeId == 1 ? DependentType.App.ToString() : typeId == 2 ? DependentType.Report.ToString() : typeId == 3 ? DependentType.Widget.ToString() : typeId == 5 ? DependentType.Portlet.ToString() : "";
                var filePath = dict["VersionFilePath"].ToString() ?? string.Empty;

                if (statusId == RowStatus.Active)
                {
                    // Whether a version row already exists for this unique id and version number
                    // decides between reactivating it and importing it fresh.
                    var _versioninfo = await GetlatestVersionAsync(sRequest, uniqueId, versionno);
                    if (_versioninfo.Result != null)
                    {

                        // For a version that already exists, only the local status and version are
                        // updated. The store is then told Active using the incoming versionId, and
                        // no file is downloaded.
                        var _updateresult = await UpdateStatusAndVersionAsync(request, uniqueId, (DependentType)typeId, statusId, versionno);
                        if (_updateresult.Result != null)
                        {
                            var marketPlaceStatus = await SendStatusToMarketPlaceAsync(request, marketPlaceId, versionId, RowStatus.Active);
                            if(marketPlaceStatus.Status == ResponseStatus.Failed)
                            {
                                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                                return ActionResponse<AppVersion>.CreateErrorResponse("404", marketPlaceStatus.Message);
                            }
                            successmsg = $"Installed {providerType} - {displaytext} Successfully";
                        }
                        else
                        {
                            if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                            return ActionResponse<AppVersion>.CreateErrorResponse("101", "Status Updation failed");
                        }
                    }
                    else
                    {
                        // For a new version, the file is imported only when a path is given. A
                        // version carrying only queries goes straight to being saved.
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            var result = await UpgradeAsync(request, versionno, filePath, providerType, uniqueId, (DependentType)typeId);
                            if (result.Status == ResponseStatus.Failed)
                            {
                                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                                return ActionResponse<AppVersion>.CreateErrorResponse("417",
                                            $"Error while importing the version {result.Message}");

                            }
                        }
                        // SaveAppStoreVersionAsync reports the status to the store itself, so this
                        // branch makes no separate store call and reuses its message on success.
                        var versionResponse = await SaveAppStoreVersionAsync(request, dict, statusId, marketPlaceId);

                        if (versionResponse.Status == ResponseStatus.Failed)
                        {
                            if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                            return ActionResponse<AppVersion>.CreateErrorResponse("417",
                                            $"{versionResponse.Message}");
                        }
                        successmsg = versionResponse.Message;

                    
                    }

                }
                else if (statusId == RowStatus.Deleted)
                {
                    // Uninstall updates the local status first and notifies the store second. A
                    // store failure then undoes the local change when the transaction is local.
                    var updateresult = await UpdateStatusAndVersionAsync(request, uniqueId, (DependentType)typeId, statusId, versionno);
                    if (updateresult.Status == ResponseStatus.Failed)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<AppVersion>.CreateErrorResponse("417",
                                       $"{updateresult.Message}");

                    }

                    var marketPlaceStatus = await SendStatusToMarketPlaceAsync(request, marketPlaceId, versionId, RowStatus.Deleted);
                    if (marketPlaceStatus.Status == ResponseStatus.Failed)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<AppVersion>.CreateErrorResponse("417", marketPlaceStatus.Message);
                    }

                    successmsg = $"Uninstalled {providerType} - {displaytext} Successfully";
                }

                // Reached after a successful install or uninstall, and also for statuses that
                // matched neither branch.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();


                return ActionResponse<AppVersion>.CreateSuccessResponse(successmsg, null);
            }
        }

        /// <summary>
        /// Downloads a version file, stores it for the caller's tenant, imports it according to its
        /// type, and sends the requesting user a reminder describing the outcome. The import
        /// response is returned as is. Any exception becomes a 417 response carrying the exception
        /// message. If the file helper reports that the path does not exist, the method returns a
        /// 417 error without downloading.
        /// </summary>
        public async Task<ActionResponse<List<string>>> UpgradeAsync(ActionRequest request, string VersionNo, string filePath, string providerType, string uniqueId, DependentType typeId)
        {

            var srequest = SelectRequest.FromRequest(request);
            Ellano.Platform.Reminders.Managers.IReminderManager remindermanager = DependencyConfig.Resolve<Ellano.Platform.Reminders.Managers.IReminderManager>();
            string subject = string.Empty;
            string message = string.Empty;
            List<string> importLog = new List<string>();
            try
            {
                // A FileProvider setting of "1" makes the download base the FTP server setting.
                // Any other value uses AppStoreSettings:Url. The version path is appended directly
                // to that base.
                string fileProvider = ConfigurationRegistry.Configuration["FileProvider"];
                string remoteFile = ""; ;
                if (fileProvider == "1")
                {
                    remoteFile = ConfigurationRegistry.Configuration["FileProviderConfiguration:FTPServer"] + filePath;
                }
                else
                    remoteFile = ConfigurationRegistry.Configuration["AppStoreSettings:Url"] + filePath;

                using (var webClient = new HttpClient())
                {
                    // The saved copy is named after the provider type, for example Report.xml, not
                    // after the remote file.
                    var newFileName = providerType;
                    newFileName += ".xml";
                    string newfilepath = "";
                    // The last path segment without ".xml" is kept for reminder texts only. For
                    // example, a/b/sales.xml gives sales.
                    string[] parts = filePath.Split('/');
                    string Filename = parts[parts.Length - 1];
                    string _Filename = Filename.Replace(".xml", "");

                    // Existence is checked on the store path before downloading. If it is missing,
                    // nothing is downloaded, no reminder is sent, and control reaches the error
                    // return at the end.
                    var VersionFileInfo = await _fileHelper.GetFileInfoAsync(filePath);
                    if (VersionFileInfo.Exists == true)
                    {

                        var byteData = await webClient.GetByteArrayAsync(remoteFile);
                        var _file = new File(byteData, newFileName);
                        newfilepath = await _fileHelper.SaveFileAsync(_file, srequest.Identity.TenantId);
                        // File info is reloaded from the saved path so the import reads the local
                        // copy.
                        VersionFileInfo = await _fileHelper.GetFileInfoAsync(newfilepath);

                        var importInfo = await importXmlAsync(request, providerType, uniqueId, VersionFileInfo, typeId);

                        if (importInfo.Status == ResponseStatus.Failed)
                        {
                            subject = "App Store Update:-" + providerType + " Imported Failed";
                            message = "Error :" + providerType + " info doesn't exists to update the " + _Filename + " " + providerType;
                        }
                        else
                        {

                            // A Warning status carries log lines, and the first of them becomes
                            // the reminder message.
                            if (importInfo.Status == ResponseStatus.Warning)
                            {
                                importLog.AddRange(importInfo.Result);
                                subject = "App Store Update:-" + _Filename + " " + providerType + " Imported With Partial Errors";
                                message = importInfo.Result[0];
                            }
                            else
                            {
                                subject = "App Store Update:-" + providerType + " imported successfully";
                                message = _Filename + "-" + providerType + "  imported successfully";
                            }

                        }
                        // A reminder goes out for failure, warning and success alike. It is
                        // addressed to the user and id of the request's identity and dated with
                        // local time.
                        var reminderObj = new Ellano.Platform.Reminders.Requests.Reminder
                        {
                            Subject = subject,
                            Message = message,
                            ToEllanoId = request.Identity.EllanoId,
                            ToUserId = request.Identity.UserId,
                            ReminderStatusId = 1,
                            RefGuid = "",
                            ReminderTypeId = 6,
                            UrlType = Ellano.Platform.Automation.Enums.NotificationType.Template.ToString(),
                            ReminderDate = DateTime.Now
                        };
                        await remindermanager.SendReminderAsync(request, reminderObj);
                        // The import response is passed back unchanged, failure included, so
                        // SaveAndUpdateVersionAsync can decide whether to roll back.
                        return importInfo;
                    }
                   
                }
            }
            catch (Exception ex)
            {
                // Covers errors in the download, the file save, the import and the reminder send
                // alike.
                return ActionResponse<List<string>>.CreateErrorResponse("417",
                                   $"{ex.Message.ToString()}");

            }
            return ActionResponse<List<string>>.CreateErrorResponse("417",
                                   $"versionfile diesn't exsit");
        }

        /// <summary>
        /// Routes the stored file to the importer for its type: App uses ImportAppAsync, Report
        /// uses the report manager, and Portlet uses the portlet manager. Widget and every other
        /// type get a 404 "Provider Not Found" response.
        /// </summary>
        public async Task<ActionResponse<List<string>>> importXmlAsync(ActionRequest request, string providerType, string uniqueId, Ellano.Core.Helpers.Files.Infos.File fileInfo, DependentType typeId)
        {
            // The portlet manager is resolved from the dependency container on every call, even
            // when the type is not Portlet.
            IPortletManager _portletmanager = DependencyConfig.Resolve<IPortletManager>();
            switch (typeId)
            {
                case DependentType.App:
                    {
                        return await ImportAppAsync(request, fileInfo);
                        
                    }
                case DependentType.Report:
                    {
                        // The report import response is copied into the list-typed response field
                        // by field: code, message, status and errors are kept, but Result is not
                        // set.
                        var importInfo = await _reportManager.ImportAllReportsAsync(request, fileInfo, true);

                        var actionResponse = new ActionResponse<List<string>>
                        {
                            Code = importInfo.Code,
                            Message = importInfo.Message,
                            Status = importInfo.Status,
                            Errors = importInfo.Errors
                        };

                        return actionResponse;
                    }
                case DependentType.Portlet:

                    {
                        // Same copy as the report case: Result stays unset while code, message,
                        // status and errors carry over.
                        var importInfo = await _portletmanager.ImportPortletAsync(request, fileInfo);
                        var actionResponse = new ActionResponse<List<string>>
                        {
                            Code = importInfo.Code,
                            Message = importInfo.Message,
                            Status = importInfo.Status,
                            Errors = importInfo.Errors
                        };

                        return actionResponse;
                    }
                default:
                    {
                        return ActionResponse<List<string>>.CreateErrorResponse("404",
                                       $"Provider Not Found");
                    }

            }
        }

        /// <summary>
        /// Turns the store details dictionary into a version record and saves it. It then updates
        /// the item's status and reports Active to the store with the newly saved VersionId. It
        /// opens no transaction of its own, so undoing earlier steps after a failure is left to the
        /// caller.
        /// </summary>
        public async Task<ActionResponse<AppVersion>> SaveAppStoreVersionAsync(ActionRequest request, IDictionary<string, object> dict, RowStatus status, long marketPlaceId)
        {

            List<AppVersionQuery> appVersionQueries = new List<AppVersionQuery>();
            var filePath = dict["VersionFilePath"].ToString() ?? string.Empty;
            var uniqueId = dict["AppUniqueId"].ToString() ?? string.Empty;
            string versionno = dict["VersionNo"].ToString();
            var description = dict["Description"].ToString();
            var querystring = dict["QueryString"].ToString();
            var queryname = dict["QueryName"].ToString();
            var typeId = Convert.ToInt16(dict["TypeId"].ToString());
            var marketpalaceid = Convert.ToInt64(dict["MarketPlaceId"]);
            var providerType = typeId == 1 ? DependentType.App.ToString() : typeId == 2 ? DependentType.Report.ToString() : typeId == 3 ? DependentType.Widget.ToString() : typeId == 5 ? DependentType.Portlet.ToString() : "";
            var versionTitle = await getVersionNameAsync(request, uniqueId, (DependentType)typeId);
            // QueryString is the JSON array built in GetVersionDetailsFromMarketPlaceAsync. Each
            // non-empty entry becomes a query with VersionQueryId 0 and the single QueryName taken
            // from the newest store row.
            var deserializedQuries = Ellano.Core.Helpers.JsonHelper.DeserializeJson<List<string>>(querystring);
            for (int i = 0; i < deserializedQuries.Count; i++)
            {
                if (!string.IsNullOrEmpty(deserializedQuries[i].ToString()))
                {
                    appVersionQueries.Add(new AppVersionQuery
                    {
                        QueryString = deserializedQuries[i].ToString(),
                        QueryName = queryname,
                        VersionQueryId = 0
                    });
                }
            }
            // The record carries both the raw JSON query text and the parsed query list. The name
            // returned by getVersionNameAsync is stored in its MarketPlace field.
            var versioninfo = new Requests.AppVersion
            {
                AppUniqueId = uniqueId,
                VersionNo = versionno,
                VersionFilePath = filePath,
                ReportId = 0,
                WidgetId = 0,
                AppId = 0,
                PortletId = 0,
                ProviderType = providerType,
                Description = description,
                QueryString = querystring,
                Queries = appVersionQueries,
                MarketPlaceId = marketpalaceid,
                MarketPlace = versionTitle
            };
                    // The steps run in order: save, status update, store report. The first step to
                    // fail ends the method, and the later steps are skipped.
                    var versionInfo = await SaveVersionAsync(request, versioninfo);
                        if (versionInfo.Status == ResponseStatus.Success)
                        {
                            var updateStatus = await UpdateStatusAndVersionAsync(request, uniqueId, (DependentType)typeId, status, versionno);
                            if (updateStatus.Status == ResponseStatus.Success)
                            {
                                // Unlike the reactivation path, which reports the incoming
                                // versionId, this call reports the VersionId of the row just
                                // saved.
                                var marketPlaceStatus = await SendStatusToMarketPlaceAsync(request, marketPlaceId, versionInfo.Result.VersionId, RowStatus.Active);
                                if (marketPlaceStatus.Status == ResponseStatus.Failed)
                                {
                                    return ActionResponse<AppVersion>.CreateErrorResponse("417", marketPlaceStatus.Message.ToString());
                                }
                                // The store's reply message becomes the success message that
                                // SaveAndUpdateVersionAsync hands back to its caller.
                                return ActionResponse<AppVersion>.CreateSuccessResponse(marketPlaceStatus.Message.ToString(), null);
                            }
                            return ActionResponse<AppVersion>.CreateErrorResponse("417", $"{updateStatus.Message}");
                           

                        }

                        // Reached when the save did not succeed; the save
                        // response is returned as is.
                        return versionInfo;
                    
                }
            }

        }
