/*
 * Replays failed data API calls from their stored logs, runs and tracks queued API requests, and
 * reads, saves and deletes queue and log records. A failed log is reloaded by id, the caller's
 * identity is swapped for the one kept in the log, and then the call is either resubmitted through
 * SetAsync or retried as a file upload through the provider manager. Queue items move from Draft
 * to Inprogress to Completed or Failed. The background runner uses the shared _isAlreadyExecuting
 * flag so that only one pass runs at a time, and it starts another pass while items keep changing
 * state. Deleting queue items uses a transaction and commits it only when this call started it.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Entities;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Integrations.Enums;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Managers;
using Ellano.Platform.Membership;
using Ellano.Security.Principal;
using Ellano.Platform.Managers;
using ApiQueue = Ellano.Platform.DataSources.Infos.ApiQueue;
using DataApiLog = Ellano.Platform.DataSources.Infos.DataApiLog;

namespace Ellano.Platform.DataSources.Managers
{
    internal partial class DataApiManager : BaseManager, IDataApiManager
    {
        #region Actions

        /// <summary>
        /// Looks up the log by id and replays it according to RequestTypeId. Types 3, 4 and 5 go
        /// back through SetAsync, and type 2 becomes a file upload. Any other type in an existing
        /// log falls through to a null return, and a missing log gives an "Api Not Found" error.
        /// </summary>
        [ActionMethod(ApiName = "Execute Failed Api", PackageName = "ellano", AppName = "platform", ModuleName = "dataapis", MethodName = "executefailedapi", Description = "To Execute FailedApi by DataApiLogId", UniqueName = "ellano_platform_dataapis_executefailedapi", ParamName1 = "id")]
        public async Task<ActionResponse> ExecuteFailedApiAsync(ActionRequest request, string DataApiLogId)
        {
            ActionResponse sresponse = new();
            var srequest = SelectRequest.FromRequest(request);
            // GetDataApiLogAsync adds the id condition to srequest's existing filter, so srequest
            // carries that filter from here on.
            var apiLogInfoResult = await GetDataApiLogAsync(srequest, DataApiLogId);
            DataApiLog apiLogInfo = apiLogInfoResult.Result;
            if (apiLogInfo != null)
            {
                // Every later call made with request runs under the identity rebuilt from the auth
                // token stored in the log, not the identity of whoever asked for the replay.
                AppIdentity identity = IdentityRegistry.GetIdentityByAuthToken(apiLogInfo.Identity);
                request.Identity = identity;

                ExpandoObject requestObj = new();
                // An empty stored parameter string gives null parameters rather than an empty
                // dictionary.
                IDictionary<string, object> parameters = string.IsNullOrEmpty(apiLogInfo.Parameters) ? null : JsonHelper.DeserializeJson<IDictionary<string, object>>(apiLogInfo.Parameters);

                if (apiLogInfo.RequestTypeId == 3 || apiLogInfo.RequestTypeId == 4 || apiLogInfo.RequestTypeId == 5
                )
                {

                    // When no request body was logged, Data stays an empty ExpandoObject rather
                    // than null.
                    if (!string.IsNullOrEmpty(apiLogInfo.RequestObject))
                        requestObj = JsonHelper.DeserializeJson<ExpandoObject>(apiLogInfo.RequestObject);
                    // The options rebuild the original set call from the logged DataApiId,
                    // IdValue, RefId and parameters. IsRefresh is forced to true on every replay.
                    var setOptions = new Set_ApiOptions
                    {
                        DataApiId = apiLogInfo.DataApiId,
                        Data = requestObj,
                        IdValue = apiLogInfo.IdValue,
                        Parameters = parameters,
                        RefId = apiLogInfo.RefId,
                        IsRefresh = true
                    };
                    var sresult = await SetAsync(request, setOptions);

                    // An error from SetAsync is rewrapped with the same message and the fixed code
                    // "417". Any other status returns the SetAsync response unchanged.
                    if (sresult.Status == ResponseStatus.Error)
                    {
                        return ActionResponse.CreateErrorResponse("417", sresult.Message);
                    }
                    return sresult;


                }



                else if (apiLogInfo.RequestTypeId == 2)
                {
                    string remotePath = "";
                    string localPath = "";
                    // The local file path to upload was stored in the log's RefColumnName4, and
                    // the catch block writes it back there.
                    if (!string.IsNullOrEmpty(apiLogInfo.RefColumnName4))
                        localPath = apiLogInfo.RefColumnName4;
                    bool enableSSL = false;

                    #region For SFTP only

                    // These defaults stay in place when no provider is found for the DataApiId. In
                    // that case remotePath stays empty and enableSSL stays false.
                    ProviderSetting authorization = new ProviderSetting();
                    IDictionary<string, object> paramObjs = new Dictionary<string, object>();
                    IProviderManager _providerManager = Dependency.DependencyConfig.Resolve<IProviderManager>();
                    var providerInfo = await _providerManager.GetProviderByDataApiIdAsync(srequest, apiLogInfo.DataApiId);
                    if (providerInfo.Result != null)
                    {
                        var serviceSettings = new List<ServiceSetting>();
                        var pSettings = providerInfo.Result.ProviderSettings != null ? providerInfo.Result.ProviderSettings : new List<ProviderSetting>();
                        // FirstOrDefault returns null when the provider has no Authorization
                        // setting. The credential step inside the try then throws, and the catch
                        // turns that into an error response.
                        authorization = pSettings.Where(s => s.SettingTypeId == (short)Integrations.Enums.SettingType.Authorization).Select(s => s).FirstOrDefault();
                        enableSSL = providerInfo.Result.EnableSSL;
                        // Only the first service's settings are read. A provider with no Service
                        // gives an empty settings list.
                        if (providerInfo.Result.Service != null)
                            serviceSettings = providerInfo.Result.Service[0].ServiceSettings != null ? providerInfo.Result.Service[0].ServiceSettings : new List<ServiceSetting>();

                        string fileName = serviceSettings.Where(s => s.SettingTypeId == (short)Integrations.Enums.SettingType.FileName).Select(s => s.SettingValue).FirstOrDefault();
                        // A missing FileMode setting converts to 0, because Convert.ToInt16 of a
                        // null string is 0.
                        short fileMode = Convert.ToInt16(serviceSettings.Where(s => s.SettingTypeId == (short)Integrations.Enums.SettingType.FileMode).Select(s => s.SettingValue).FirstOrDefault());
                        // In Unique mode a timestamp in the form dd.MM.yyyy_HH.mm.ss is appended
                        // to the base name, so each upload gets its own file name.
                        if (fileMode == (short)FileMode.Unique)
                            fileName += "_" + DateTime.Now.ToString("dd.MM.yyyy_HH.mm.ss");
                        short fileType = Convert.ToInt16(serviceSettings.Where(s => s.SettingTypeId == (short)Integrations.Enums.SettingType.FileType).Select(s => s.SettingValue).FirstOrDefault());
                        string hostname = pSettings.Where(s => s.SettingTypeId == (short)Integrations.Enums.SettingType.FTP).Select(s => s.SettingValue).FirstOrDefault();
                        // Worked example: an FTP setting of H, a RemotePath of R and a file name
                        // of F give the folder "H/R". With a FileType number whose enum name is T,
                        // the full path becomes "H/R/F.T".
                        string remoteFolder = hostname + "/" + serviceSettings.Where(s => s.SettingTypeId == (short)Integrations.Enums.SettingType.RemotePath).Select(s => s.SettingValue).FirstOrDefault();
                        remotePath = remoteFolder + "/" + fileName + "." + Enum.GetName(typeof(Integrations.Enums.FileType), fileType);

                    }
                    #endregion


                    using (WebClient client = new WebClient())
                    {
                        // This log request carries only the ids plus the outcome fields set below,
                        // and the finally block sends it to UpdateDataApiLogAsync.
                        var dataApiLogReq = new Requests.DataApiLog
                        {
                            DataApiId = apiLogInfo.DataApiId,
                            DataApiLogId = apiLogInfo.DataApiLogId
                        };

                        try
                        {
                            // The credentials set on the client are the authorization setting's
                            // name and value. The upload itself is done by the provider manager,
                            // which receives the same pair plus the SSL flag.
                            client.Credentials = new NetworkCredential(authorization.SettingName, authorization.SettingValue);
                            await _providerManager._uploadFile(remotePath, localPath, authorization.SettingName, authorization.SettingValue, enableSSL);

                            var result = new ActionResponse
                            {
                                Message = "Success, File has been uploaded to " + remotePath,
                                Result = localPath
                            };

                            // The success response is serialized into the log entry before it is
                            // returned, so the stored ResponseObject matches what the caller
                            // receives.
                            dataApiLogReq.ResponseObject = System.Text.Json.JsonSerializer.Serialize(result);
                            return result;


                        }
                        catch (Exception ex)
                        {
                            dataApiLogReq.RefColumnName4 = localPath;
                            dataApiLogReq.ExceptionMessage = ex.Message;
                            // The inner exception's stack trace and message are stored when there
                            // is one; otherwise the outer exception's stack trace is used and
                            // InnerException is left empty.
                            dataApiLogReq.StackTrace = ex.InnerException == null ? ex.StackTrace : ex.InnerException.StackTrace;
                            dataApiLogReq.InnerException = ex.InnerException == null ? "" : ex.InnerException.Message;
                            // The error code is derived from this class name, the current method
                            // name and the exception message.
                            dataApiLogReq.ErrorCode = GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                            dataApiLogReq.StatusCode = (short)ResponseStatus.Error;
                            return ActionResponse.CreateErrorResponse("417", ex.Message); ;
                        }
                        finally
                        {
                            // The log update runs on both the success and the failure path, after
                            // the return value is set but before it reaches the caller.
                            var dataApiLogResult = await UpdateDataApiLogAsync(request, dataApiLogReq);
                        }

                    }
                    return ActionResponse.CreateSuccessResponse("Success");

                }
            }
            else
            {
                return ActionResponse.CreateErrorResponse("Error", "Api Not Found");
            }

            return null;
        }
        #endregion

        #region DataApiLog
        /// <summary>
        /// Adds an equality condition on DataApiLogId to the request's existing filter and returns
        /// a single matching log. The caller's SelectRequest is changed in place.
        /// </summary>
        [SelectMethod(ApiName = "Get Data Api Log", PackageName = "ellano", AppName = "platform", ModuleName = "dataapis", MethodName = "getdataapilog", Description = "To get dataapilog by id", UniqueName = "ellano_platform_dataapis_getdataapilog", HasIdValue = true)]
        public async Task<SelectResponse<DataApiLog>> GetDataApiLogAsync(SelectRequest request, string DataApiLogId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(DataApiLog.Property.DataApiLogId.ToString(), DataApiLogId);
            request.Filter(exp);
            return await GetSingleAsync<DataApiLog>(request);
        }

        /// <summary>
        /// Does the same as the overload above, but filters on DataApiId instead of the log's own
        /// id.
        /// </summary>
        public async Task<SelectResponse<DataApiLog>> GetDataApiLogAsync(SelectRequest request, long DataApiId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(DataApiLog.Property.DataApiId.ToString(), DataApiId);
            request.Filter(exp);
            return await GetSingleAsync<DataApiLog>(request);
        }


        #endregion

        #region ApiQueue
        /// <summary>
        /// Maps a queue request onto an entity and saves it. An empty ApiQueueId creates a new row,
        /// and any other value updates the row with that id.
        /// </summary>
        public async Task<ActionResponse> SaveApiQueueAsync(ActionRequest request, Requests.ApiQueue obj)
        {
            var srequest = SelectRequest.FromRequest(request);
            var apiRequestEntity = new ApiQueueEntity();
            if (string.IsNullOrEmpty(obj.ApiQueueId))
            {
                apiRequestEntity.__IsNewEntity = true;
            }
            else
            {
                apiRequestEntity.__Id = obj.ApiQueueId;
                apiRequestEntity.__IsNewEntity = false;
            }
            // TenantName and the encrypted Identity come from the calling request, not from obj.
            // The queue runners later rebuild the identity from this stored value.
            apiRequestEntity.TenantName = request.Identity.Name;
            apiRequestEntity.RequestObject = obj.RequestObject;
            apiRequestEntity.Identity = request.Identity.Encrypt();
            apiRequestEntity.ApiStatusId = obj.ApiStatusId;
            // The status text is the ApiStatus member name for the id. An id with no matching
            // member gives a null name.
            apiRequestEntity.ApiStatus = Enum.GetName(typeof(ApiStatus), obj.ApiStatusId);
            apiRequestEntity.Headers = obj.Headers;
            apiRequestEntity.ResponseStatus = obj.ResponseStatus;
            apiRequestEntity.MethodName = obj.MethodName;
            apiRequestEntity.RequestUrl = obj.RequestUrl;

            apiRequestEntity.RemotePkId = obj.RemotePkId;
            apiRequestEntity.RefId = obj.RefId;
            apiRequestEntity.RefColumnName1 = obj.RefColumnName1;
            apiRequestEntity.RefColumnName2 = obj.RefColumnName2;
            apiRequestEntity.RefColumnName3 = obj.RefColumnName3;
            apiRequestEntity.RefColumnName4 = obj.RefColumnName4;
            apiRequestEntity.RefColumnValue1 = obj.RefColumnValue1;
            apiRequestEntity.RefColumnValue2 = obj.RefColumnValue2;
            apiRequestEntity.RefColumnValue3 = obj.RefColumnValue3;
            apiRequestEntity.RefColumnValue4 = obj.RefColumnValue4;
            apiRequestEntity.IsRefresh = obj.IsRefresh;



            // Only a Success status counts as saved. Every other status produces the generic "Api
            // Queue Save failed" error.
            var apiRequestResult = await _nsRepository.SaveAsync<ApiQueueEntity>(request, apiRequestEntity);

            if (apiRequestResult.Status == ResponseStatus.Success)
            {
                apiRequestEntity = apiRequestResult.Result;

                return ActionResponse.CreateSuccessResponse("Api Queue saved Successfuly");
            }

            return ActionResponse.CreateErrorResponse("417", "Api Queue Save failed");
        }
        /// <summary>
        /// Reruns a single queue item by id, records Completed or Failed together with the result
        /// message, and returns null when no item is found.
        /// </summary>
        [ActionMethod(ApiName = "Execute Failed Api", PackageName = "ellano", AppName = "platform", ModuleName = "dataapis", MethodName = "executefailedapiqueue", Description = "To Execute FailedApiQueue by Api Queue", UniqueName = "ellano_platform_dataapis_executefailedapiqueue", ParamName1 = "id")]
        public async Task<ActionResponse> ExecuteFailedApiQueueAsync(ActionRequest request, string apiQueueId)
        {
            var srequest = SelectRequest.FromRequest(request);
            srequest.Filter(Exp.Eq("ApiQueueId", apiQueueId));
            var apiQueueEntity = await _nsRepository.GetAsync<ApiQueueEntity>(srequest, apiQueueId);
            if (apiQueueEntity != null)
            {
                // The stored identity replaces the caller's identity, both for SetAsync and for
                // the status save that follows.
                AppIdentity identity = IdentityRegistry.GetIdentityByAuthToken(apiQueueEntity.Identity);
                request.Identity = identity;
                // RequestObject holds serialized Set_ApiOptions. IsQueue is set to true before
                // every run.
                var options = JsonHelper.DeserializeJson<Set_ApiOptions>(apiQueueEntity.RequestObject);
                options.IsQueue = true;
                var result = await SetAsync(request, options);

                if (result.Status == ResponseStatus.Success)
                {
                    apiQueueEntity.ApiStatus = ApiStatus.Completed.ToString();
                    apiQueueEntity.ApiStatusId = (short)ApiStatus.Completed;
                    apiQueueEntity.IsRefresh = true;
                }
                else
                {
                    apiQueueEntity.ApiStatus = ApiStatus.Failed.ToString();
                    apiQueueEntity.ApiStatusId = (short)ApiStatus.Failed;
                    apiQueueEntity.IsRefresh = true;
                }
                apiQueueEntity.ResponseStatus = result.Message;
                // __Id has to be set so that the save updates the existing row. SaveApiQueueAsync
                // sets __Id the same way for updates.
                apiQueueEntity.__Id = apiQueueEntity.ApiQueueId;
                // The status is saved before the result is checked, so an error still leaves the
                // item marked Failed.
                var finalStatus = await _nsRepository.SaveAsync<ApiQueueEntity>(request, apiQueueEntity);
                if (result.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse("417", result.Message);
                }
                return result;
            }
            return null;
        }
        /// <summary>
        /// Runs every Draft queue item once. The _isAlreadyExecuting flag makes any call that
        /// arrives during a pass return without doing anything.
        /// </summary>
        private async Task _ExecuteApiQueueAsync(ActionRequest request)
        {
            try
            {
                if (!_isAlreadyExecuting)
                {
                    _isAlreadyExecuting = true;
                    var srequest = SelectRequest.FromRequest(request);
                    // Only Draft items are picked, and GetApiQueueItemsAsync orders them newest
                    // first.
                    srequest.Filter(Exp.Eq(ApiQueue.Property.ApiStatusId.ToString(), (int)ApiStatus.Draft));
                    var apiQueueInfo = await GetApiQueueItemsAsync(srequest);

                    if (apiQueueInfo.Result.Count > 0)
                    {
                        bool anyStatusUpdated = false;
                        foreach (var item in apiQueueInfo.Result)
                        {
                            var areq = new ActionRequest
                            {
                                Identity = request.Identity
                            };
                            // Each item gets its own request, so the identity swap further down
                            // does not carry over to the next item.
                            var sreq = SelectRequest.FromRequest(areq);
                            var apiQueueEntity = new ApiQueueEntity();
                            try
                            {
                                // The full entity is reloaded because the list query returns only
                                // a few columns.
                                apiQueueEntity = await _nsRepository.GetAsync<ApiQueueEntity>(sreq, item.ApiQueueId);
                                apiQueueEntity.__Id = apiQueueEntity.ApiQueueId;
                                apiQueueEntity.ApiStatus = ApiStatus.Inprogress.ToString();
                                apiQueueEntity.ApiStatusId = (short)ApiStatus.Inprogress;
                                // The item is marked Inprogress and saved before it runs. If that
                                // save fails, the item is skipped and stays in Draft.
                                var updateStatus = await _nsRepository.SaveAsync<ApiQueueEntity>(areq, apiQueueEntity);

                                if (updateStatus.Status == ResponseStatus.Success)
                                {
                                    anyStatusUpdated = true;
                                    // The item then runs under the identity stored with it, and
                                    // that identity also records its final status.
                                    AppIdentity identity = IdentityRegistry.GetIdentityByAuthToken(item.Identity);
                                    areq.Identity = identity;
                                    var options = JsonHelper.DeserializeJson<Set_ApiOptions>(item.RequestObject);
                                    options.IsQueue = true;
                                    var result = await SetAsync(areq, options);

                                    if (result.Status == ResponseStatus.Success)
                                    {
                                        apiQueueEntity.ApiStatus = ApiStatus.Completed.ToString();
                                        apiQueueEntity.ApiStatusId = (short)ApiStatus.Completed;
                                    }
                                    else
                                    {
                                        apiQueueEntity.ApiStatus = ApiStatus.Failed.ToString();
                                        apiQueueEntity.ApiStatusId = (short)ApiStatus.Failed;
                                    }
                                    apiQueueEntity.__Id = apiQueueEntity.ApiQueueId;
                                    apiQueueEntity.ResponseStatus = result.Message;
                                    var finalStatus = await _nsRepository.SaveAsync<ApiQueueEntity>(areq, apiQueueEntity);
                                }
                            }
                            catch (Exception ex)
                            {
                                apiQueueEntity.__Id = apiQueueEntity.ApiQueueId;

                                apiQueueEntity.ApiStatus = ApiStatus.Failed.ToString();
                                apiQueueEntity.ApiStatusId = (short)ApiStatus.Failed;
                                apiQueueEntity.ResponseStatus = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                                var finalStatus = await _nsRepository.SaveAsync<ApiQueueEntity>(areq, apiQueueEntity);

                            }

                        }

                        // The flag is cleared before the recursive call, because otherwise that
                        // call would see it set and return at once.
                        _isAlreadyExecuting = false;
                        // When at least one item reached Inprogress, another pass runs. It picks
                        // up Draft items that exist by then and stops once a pass changes nothing.
                        if (anyStatusUpdated)
                            await _ExecuteApiQueueAsync(request);
                    }
                    else
                        _isAlreadyExecuting = false;
                }
            }
            catch (Exception ex)
            {
                // Clearing the flag here means an exception in the list query or in a status save
                // cannot leave later runs blocked.
                _isAlreadyExecuting = false;
            }

        }
        #endregion

        #region GetAll
        /// <summary>
        /// Lists queue items newest first, keeping the caller's filter and reading only the six
        /// named columns into ApiQueue objects.
        /// </summary>
        public async Task<SelectResponse<List<ApiQueue>>> GetApiQueueItemsAsync(SelectRequest request)
        {
            Exp exp = request.Filter();
            // This sort replaces whatever sort the request already had.
            request.SortBy(new SortList { new Sort("createddate", SortOrder.Descending) });
            request.Filter(exp);
            var info = new ApiQueue();
            var columns = new List<string>();
            columns.Add("createddate");
            columns.Add("ApiQueueId");
            columns.Add("MethodName");
            columns.Add("ApiStatusId");
            columns.Add("Identity");
            columns.Add("RequestObject");

            GetOptions options = new GetOptions
            {
                TableName = info.__TableName,
                Columns = columns
            };
            var list = await _nsRepository.GetListAsync(request, options);

            #region Convert object list into LIST

            // The raw rows are turned into typed objects through a JSON round trip. TotalRecords
            // takes list.Count, not the size of the typed list.
            List<ApiQueue> apiQueueInfo = JsonHelper.DeserializeJson(list.Data, typeof(List<ApiQueue>)) as List<ApiQueue>;
            var by = new SelectResponse<List<ApiQueue>>
            {
                Result = apiQueueInfo,
                TotalRecords = list.Count
            };

            #endregion

            return by;
        }
        #endregion

        #region Delete

        /// <summary>
        /// Deletes every queue item whose status is Completed, one row at a time, inside a
        /// transaction.
        /// </summary>
        [ActionMethod(ApiName = "Delete ApiQueue", PackageName = "ellano", AppName = "platform", ModuleName = "dataapis", MethodName = "deleteapiqueue", Description = "To delete Completed stage ApiQueue Items", UniqueName = "ellano_platform_dataapis_deleteapiqueue")]
        public async Task<ActionResponse> DeleteApiQueueAsync(ActionRequest request)
        {
            // BeginTransactionAsync may join a transaction that the caller already started, and
            // StartedLocal below shows which case applies.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var selectRequest = SelectRequest.FromRequest(request);
                selectRequest.Filter(Exp.Eq("ApiStatusId", (int)ApiStatus.Completed));
                var apiQueue = await _nsRepository.GetListAsync<ApiQueueEntity>(selectRequest);

                if (apiQueue.Count > 0)
                {
                    foreach (var item in apiQueue)
                    {
                        await _nsRepository.DeleteAsync<ApiQueueEntity>(request, item.ApiQueueId);
                    }
                }

                // The transaction is committed only when this call started it, so a caller's outer
                // transaction is left for that caller to commit. "Deleted" is returned even when
                // nothing matched.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Deleted");
            }
        }

        #endregion
    }

}
