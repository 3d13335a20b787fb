/*
 * Records and queries logs of data API calls. Each call is stored as a DataApiLogEntity, and
 * individual items can be stored as ApiLogItemEntity rows that point back to it through
 * DataApiLogId and DataApiLogUniqueId. SaveDataApiLogAsync looks for an existing log by remote or
 * local key and API type, then loads or creates the entity, copies the call's details onto it and
 * saves it through _nsRepository. It then writes the saved ids back onto the caller's object,
 * which is what lets SaveApiLogItemAsync link an item to that log. UpdateDataApiLogAsync rewrites
 * a log known by id, the select methods read items or count logs, and
 * ExecuteFailedApisByFilterAsync passes a filtered rerun to the reminder manager.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Configurations;
using Ellano.Core.Loggers;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Entities;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Managers;
using Ellano.Platform.Reminders.Managers;
using Ellano.Utilities;
using DataApiLog = Ellano.Platform.DataSources.Requests.DataApiLog;
namespace Ellano.Platform.DataSources.Managers
{
    internal partial class DataApiManager : BaseManager, IDataApiManager
    {
        /// <summary>
        /// Registered as an action under the unique name below. It rejects a filter object whose
        /// fields are all blank and otherwise hands ExecuteFailedApiLogsAsync to the reminder
        /// manager.
        /// </summary>
        [ActionMethodAttribute(ApiName = "Execute FailedApisBy Filter", 
            PackageName = "ellano", AppName = "platform", ModuleName = "dataapis", 
            MethodName = "executefailedapisbyfilter", 
            Description = "execute failed apis by filter", 
            UniqueName = "ellano_platform_dataapis_executefailedapisbyfilter")]
        public async Task<ActionResponse> ExecuteFailedApisByFilterAsync(ActionRequest request, ExpandoObject obj)
        {
            // Each key is read and turned into text, and RefId counts as blank when it reads "0".
            // A filter with only RefId = 5 passes, but RemoteId "", ErrorMessage "", RefId "0",
            // FromDate "" and ToDate "" together stop here before any task starts.
            if (obj.ToDictionary()["RemoteId"].ToString() == "" &&
                obj.ToDictionary()["ErrorMessage"].ToString() == "" &&
                obj.ToDictionary()["RefId"].ToString() == "0" &&
                obj.ToDictionary()["FromDate"].ToString() == "" &&
                obj.ToDictionary()["ToDate"].ToString() == "")
            {
                return ActionResponse.CreateErrorResponse("Error", "Please Select atleast one Filter");
            }
            // The reminder manager is resolved from the dependency container on each call, not
            // held as a field of this manager.
            IReminderManager _reminderManager = DependencyConfig.Resolve<IReminderManager>();
            // The lambda defers ExecuteFailedApiLogsAsync so that the reminder manager invokes it
            // under the task name "Refresh All Api's". The same request and filter object are
            // captured and passed through.
            await _reminderManager.RunEllanoTaskAsync(request, "Refresh All Api's", () => ExecuteFailedApiLogsAsync(request, obj), true, 0);
            // The response carries no result of the rerun itself; the outcome is left to the
            // notification named in the message.
            return ActionResponse.CreateSuccessResponse("You will get notification once refresh complete");
        }
        /// <summary>
        /// Lists every ApiLogItem that belongs to one data API log, while keeping whatever filter
        /// the caller already placed on the request.
        /// </summary>
        [SelectMethodAttribute(ApiName = "Get apilogitem", 
            PackageName = "ellano", AppName = "platform", ModuleName = "dataapis", 
            MethodName = "getapilogitembydataapilogid", 
            Description = "To get apilogitem by id", 
            UniqueName = "ellano_platform_dataapis_getapilogitembydataapilogid", HasIdValue = true)]
        public async Task<SelectResponse<List<ApiLogItem>>> GetApiLogItemByDataApiLogIdAsync(SelectRequest request, string DataApiLogId)
        {
            var exp = request.Filter();
            // The id condition is ANDed onto the caller's filter and written back into the
            // request, because the list query reads its filter from the request rather than from
            // this local expression.
            exp &= Exp.Eq(ApiLogItem.Property.DataApiLogId.ToString(), DataApiLogId);
            request.Filter(exp);

            return await GetListAsync<ApiLogItem>(request);
        }

        /// <summary>
        /// Returns one ApiLogItem by its own id, combining filters the same way as the list method
        /// above.
        /// </summary>
        [SelectMethodAttribute(ApiName = "Get apilogitem", 
            PackageName = "ellano", AppName = "platform", ModuleName = "dataapis", 
            MethodName = "getapilogitem", 
            Description = "To get apilogitem by id", 
            UniqueName = "ellano_platform_dataapis_getapilogitem", HasIdValue = true)]
        public async Task<SelectResponse<ApiLogItem>> GetApiLogItemAsync(SelectRequest request, string ApiLogItemId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(ApiLogItem.Property.ApiLogItemId.ToString(), ApiLogItemId);
            request.Filter(exp);

            // GetSingleAsync is used here, so the response holds one item instead of a collection.
            return await GetSingleAsync<ApiLogItem>(request);
        }

        /// <summary>
        /// Counts the data API logs that match the caller's filter and returns only that number in
        /// TotalRecords; no rows are loaded.
        /// </summary>
        [SelectMethodAttribute(ApiName = "get api log count", AppName = "platform", 
            Description = "get api log count", 
            UniqueName = "ellano_platform_dataapis_getapilogcount", 
            MethodName = "getapilogcount", ModuleName = "dataapis", PackageName = "ellano")]
        public async Task<SelectResponse> GetDataApiLogCountAsync(SelectRequest request)
        {
            var exp = request.Filter();

            // A new Infos.DataApiLog supplies the table name, and the connection comes from the
            // request, so the count runs against the data source that the request targets.
            Infos.DataApiLog info = new Infos.DataApiLog();
            ConnectionInfo connection = GetConnection(request);
            long count = await _nsdbContext.CountAsync(connection, info.__TableName, exp);
            SelectResponse s = new SelectResponse();
            s.TotalRecords = count;
            return s;
        }

        /// <summary>
        /// Upserts a data API log, with the key lookup, entity build and save written out in this
        /// one method.
        /// </summary>
        public async Task<ActionResponse> SaveDataApiLogAsync_old(ActionRequest request, DataApiLog obj)
        {
            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                DataApiLogEntity dataapilogEntity = new DataApiLogEntity();
                // A remote key takes precedence. When RemotePkId is set, a match needs RemotePkId,
                // ApiTypeId and RefId; PkId is used only when RemotePkId is empty and PkId is not
                // zero.
                if (!string.IsNullOrEmpty(obj.RemotePkId))
                {
                    Exp exp = srequest.Filter();
                    exp &= Exp.Eq("RemotePkId", obj.RemotePkId);
                    exp &= Exp.Eq("ApiTypeId", obj.ApiTypeId);
                    exp &= Exp.Eq("RefId", obj.RefId);
                    srequest.Filter(exp);
                    var apiInfo = await _nsRepository.GetListAsync<DataApiLogEntity>(srequest);
                    // Only the first match is used. When nothing matches, any DataApiLogId already
                    // on obj stays as it was.
                    if (apiInfo.Count > 0)
                    {
                        obj.DataApiLogId = apiInfo[0].DataApiLogId;
                    }
                }
                else if (obj.PkId != 0)
                {
                    Exp exp = srequest.Filter();
                    exp &= Exp.Eq("PkId", obj.PkId);
                    exp &= Exp.Eq("ApiTypeId", obj.ApiTypeId);
                    srequest.Filter(exp);
                    var apiInfo = await _nsRepository.GetListAsync<DataApiLogEntity>(srequest);
                    if (apiInfo.Count > 0)
                    {
                        obj.DataApiLogId = apiInfo[0].DataApiLogId;
                    }
                }
                if (!string.IsNullOrEmpty(obj.DataApiLogId))
                {
                    // Loading the stored entity and setting __Id, DataApiLogId and __IsNewEntity =
                    // false points the save below at that record.
                    dataapilogEntity = await _nsRepository.GetAsync<DataApiLogEntity>(srequest, obj.DataApiLogId);
                    dataapilogEntity.__Id = obj.DataApiLogId;
                    dataapilogEntity.DataApiLogId = obj.DataApiLogId;
                    dataapilogEntity.__IsNewEntity = false;
                }
                else
                {
                    dataapilogEntity.__IsNewEntity = true;
                    // The unique number is the local time as 15 digits: four for the year, two
                    // each for month, day, hour, minute and second, then one for tenths of a
                    // second. A number of that length fits in a long.
                    long rndNo = Convert.ToInt64(DateTime.Now.ToString("yyyyMMddHHmmssf"));
                    dataapilogEntity.UniqueId = rndNo;
                    dataapilogEntity.TenantName = obj.TenantName;
                    dataapilogEntity.RequestUrl = obj.RequestUrl;
                    dataapilogEntity.ApiTypeId = obj.ApiTypeId;
                    dataapilogEntity.Identity = request.Identity.Encrypt();
                    dataapilogEntity.ApiName = obj.ApiName;
                    dataapilogEntity.RequestTypeId = obj.RequestTypeId;
                    dataapilogEntity.RefId = obj.RefId;
                    dataapilogEntity.RefGuid = obj.RefGuid;
                    dataapilogEntity.IdValue = obj.IdValue;
                    dataapilogEntity.RemotePkId = obj.RemotePkId;
                    dataapilogEntity.ApiType = ((ApiType)obj.ApiTypeId).ToString();
                    dataapilogEntity.RequestType = ((RequestType)obj.RequestTypeId).ToString();
                    dataapilogEntity.TotalCount = obj.TotalCount;
                    dataapilogEntity.RefColumnName1 = obj.RefColumnName1;
                    dataapilogEntity.RefColumnName2 = obj.RefColumnName2;
                    dataapilogEntity.RefColumnValue1 = obj.RefColumnValue1;
                    dataapilogEntity.RefColumnValue2 = obj.RefColumnValue2;
                }
                // These fields are copied on every save, whether the log is new or existing, so a
                // null in obj overwrites a stored value.
                dataapilogEntity.RefColumnName3 = obj.RefColumnName3;
                dataapilogEntity.RefColumnValue3 = obj.RefColumnValue3;
                dataapilogEntity.RefColumnName4 = obj.RefColumnName4;
                dataapilogEntity.RefColumnValue4 = obj.RefColumnValue4;
                dataapilogEntity.Parameters = obj.Parameters;
                dataapilogEntity.DataApiId = obj.DataApiId;
                dataapilogEntity.ExceptionMessage = obj.ExceptionMessage;
                dataapilogEntity.RequestObject = obj.RequestObject;
                dataapilogEntity.StatusCode = obj.StatusCode;
                dataapilogEntity.ErrorCode = obj.ErrorCode;
                dataapilogEntity.InnerException = obj.InnerException;
                dataapilogEntity.ResponseObject = obj.ResponseObject;
                dataapilogEntity.StackTrace = obj.StackTrace;
                dataapilogEntity.PkId = obj.PkId;
                dataapilogEntity.ErrorCount = obj.ErrorCount;
                dataapilogEntity.SuccessCount = obj.SuccessCount;
                dataapilogEntity.Headers = obj.Headers;
                dataapilogEntity.IsRefresh = obj.IsRefresh;
                dataapilogEntity.IsQueueable = obj.IsQueueable;
                dataapilogEntity.SourceName = obj.SourceName;
                // Status is the name of the ResponseStatus member whose number equals StatusCode;
                // a number with no matching member is written as its digits.
                dataapilogEntity.Status = ((ResponseStatus)obj.StatusCode).ToString();
                var _dataapilogresult = await _nsRepository.SaveAsync(request, dataapilogEntity);
                if (_dataapilogresult.Status != ResponseStatus.Success)
                {
                    return ActionResponse.CreateErrorResponse("417","DataApi Log Save failed");
                }
                dataapilogEntity = _dataapilogresult.Result;
                // obj is updated in place with the saved id and unique number, so the caller and
                // the item save below can link to this log.
                obj.DataApiLogId = dataapilogEntity.__Id;
                obj.DataApiLogUniqueId = dataapilogEntity.UniqueId;
                // An insert returns here, so no ApiLogItem is written for a new log even when
                // EnableApiItemLog is set.
                if (obj.IsNew) // insert
                {
                    return ActionResponse.CreateSuccessResponse("DataApi Log saved successfully", dataapilogEntity.__Id);
                }
                if (obj.EnableApiItemLog)
                {
                    var apiLogItemsRes = await SaveApiLogItemAsync(request, obj);
                    if (apiLogItemsRes.Status != ResponseStatus.Success)
                    {
                        return ActionResponse.CreateErrorResponse("417", "ApiLogItem Save failed");
                    }
                }
                return ActionResponse.CreateSuccessResponse("DataApi Log saved successfully", dataapilogEntity.__Id);
            }
            catch (Exception ex)
            {
                // Any exception from the lookup, load or save produces the same 417 response as a
                // failed save.
                return ActionResponse.CreateErrorResponse("417",  "DataApi Log Save failed");
            }
        }

        /// <summary>
        /// Upserts the log for one API call. It matches an existing record by key, loads or creates
        /// the entity, applies the per-call fields, saves, and can then record an ApiLogItem.
        /// </summary>
        public async Task<ActionResponse> SaveDataApiLogAsync(ActionRequest request, DataApiLog obj)
        {
            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                // The lookup runs only when some key is present. With RemotePkId empty and PkId
                // zero, the only way to reach an existing record is a DataApiLogId the caller has
                // already set.
                if (!string.IsNullOrEmpty(obj.RemotePkId) || obj.PkId != 0)
                {
                    Exp exp = srequest.Filter();

                    // RemotePkId wins over PkId. For example, RemotePkId "A1" with PkId 7 searches
                    // on RemotePkId, ApiTypeId and RefId, and PkId plays no part in the match.
                    if (!string.IsNullOrEmpty(obj.RemotePkId))
                    {
                        exp &= Exp.Eq("RemotePkId", obj.RemotePkId)
                             & Exp.Eq("ApiTypeId", obj.ApiTypeId)
                             & Exp.Eq("RefId", obj.RefId);
                    }
                    else
                    {
                        exp &= Exp.Eq("PkId", obj.PkId)
                             & Exp.Eq("ApiTypeId", obj.ApiTypeId);
                    }

                    // The combined condition is written back to srequest because GetListAsync
                    // reads its filter from the request.
                    srequest.Filter(exp);

                    var apiInfo = await _nsRepository.GetListAsync<DataApiLogEntity>(srequest);

                    if (apiInfo.Count > 0)
                    {
                        obj.DataApiLogId = apiInfo[0].DataApiLogId;
                    }
                }

                // A new entity receives the fields that are set only at creation. An existing
                // entity keeps the values stored when it was created, and only SetCommonProperties
                // changes it below.
                DataApiLogEntity dataapilogEntity = string.IsNullOrEmpty(obj.DataApiLogId)
                    ? CreateNewDataApiLogEntity(request, obj)
                    : await GetExistingDataApiLogEntity(srequest, obj);
                SetCommonProperties(dataapilogEntity, obj);
                var saveResult = await _nsRepository.SaveAsync(request, dataapilogEntity);

                if (saveResult.Status != ResponseStatus.Success)
                {
                    return ActionResponse.CreateErrorResponse("417", "DataApi Log Save failed");
                }

                dataapilogEntity = saveResult.Result;
                obj.DataApiLogId = dataapilogEntity.__Id;
                obj.DataApiLogUniqueId = dataapilogEntity.UniqueId;

                // Items are written only for an existing log that has EnableApiItemLog set. At
                // this point obj carries DataApiLogId and DataApiLogUniqueId, which
                // SaveApiLogItemAsync copies onto the item.
                if (!obj.IsNew && obj.EnableApiItemLog)
                {
                    var apiLogItemsRes = await SaveApiLogItemAsync(request, obj);

                    if (apiLogItemsRes.Status != ResponseStatus.Success)
                    {
                        // The log has already been saved by this point, so an item failure returns
                        // an error while the log change remains.
                        return ActionResponse.CreateErrorResponse("417", "ApiLogItem Save failed");
                    }
                }

                return ActionResponse.CreateSuccessResponse("DataApi Log saved successfully", dataapilogEntity.__Id);
            }
            catch (Exception ex)
            {
                // Any exception produces the same 417 response as a failed save.
                return ActionResponse.CreateErrorResponse("417", "DataApi Log Save failed");
            }
        }

        /// <summary>
        /// Loads the stored log by obj.DataApiLogId and marks it as existing. It sets both __Id and
        /// DataApiLogId from obj so the save targets that record.
        /// </summary>
        private async Task<DataApiLogEntity> GetExistingDataApiLogEntity(SelectRequest srequest, DataApiLog obj)
        {
            DataApiLogEntity dataapilogEntity = await _nsRepository.GetAsync<DataApiLogEntity>(srequest, obj.DataApiLogId);
            dataapilogEntity.__Id = obj.DataApiLogId;
            dataapilogEntity.DataApiLogId = obj.DataApiLogId;
            dataapilogEntity.__IsNewEntity = false;
            return dataapilogEntity;
        }

        /// <summary>
        /// Builds an unsaved entity holding the fields set once per log: tenant, URL, identity, API
        /// and request types, references, and the first two reference columns.
        /// </summary>
        private DataApiLogEntity CreateNewDataApiLogEntity(ActionRequest request, DataApiLog obj)
        {
            // UniqueId is the local time as 15 digits (year, month, day, hour, minute, second,
            // tenth of a second). ApiType and RequestType hold the enum member names for their
            // ids, and Identity is stored encrypted.
            return new DataApiLogEntity
            {
                __IsNewEntity = true,
                UniqueId = Convert.ToInt64(DateTime.Now.ToString("yyyyMMddHHmmssf")),
                TenantName = obj.TenantName,
                RequestUrl = obj.RequestUrl,
                ApiTypeId = obj.ApiTypeId,
                Identity = request.Identity.Encrypt(),
                ApiName = obj.ApiName,
                RequestTypeId = obj.RequestTypeId,
                RefId = obj.RefId,
                RefGuid = obj.RefGuid,
                IdValue = obj.IdValue,
                RemotePkId = obj.RemotePkId,
                ApiType = ((ApiType)obj.ApiTypeId).ToString(),
                RequestType = ((RequestType)obj.RequestTypeId).ToString(),
                TotalCount = obj.TotalCount,
                RefColumnName1 = obj.RefColumnName1,
                RefColumnName2 = obj.RefColumnName2,
                RefColumnValue1 = obj.RefColumnValue1,
                RefColumnValue2 = obj.RefColumnValue2
            };
        }

        /// <summary>
        /// Copies the fields that change with each call onto a new or loaded entity, replacing
        /// whatever was there, including with null.
        /// </summary>
        private void SetCommonProperties(DataApiLogEntity dataapilogEntity, DataApiLog obj)
        {
            dataapilogEntity.RefColumnName3 = obj.RefColumnName3;
            dataapilogEntity.RefColumnValue3 = obj.RefColumnValue3;
            dataapilogEntity.RefColumnName4 = obj.RefColumnName4;
            dataapilogEntity.RefColumnValue4 = obj.RefColumnValue4;
            dataapilogEntity.Parameters = obj.Parameters;
            dataapilogEntity.DataApiId = obj.DataApiId;
            dataapilogEntity.ExceptionMessage = obj.ExceptionMessage;
            dataapilogEntity.RequestObject = obj.RequestObject;
            dataapilogEntity.StatusCode = obj.StatusCode;
            dataapilogEntity.ErrorCode = obj.ErrorCode;
            dataapilogEntity.InnerException = obj.InnerException;
            dataapilogEntity.ResponseObject = obj.ResponseObject;
            dataapilogEntity.StackTrace = obj.StackTrace;
            dataapilogEntity.PkId = obj.PkId;
            dataapilogEntity.ErrorCount = obj.ErrorCount;
            dataapilogEntity.SuccessCount = obj.SuccessCount;
            dataapilogEntity.Headers = obj.Headers;
            dataapilogEntity.IsRefresh = obj.IsRefresh;
            dataapilogEntity.IsQueueable = obj.IsQueueable;
            dataapilogEntity.SourceName = obj.SourceName;
            // Status is derived rather than copied: StatusCode is cast to ResponseStatus and the
            // member name is stored, so the text follows the number.
            dataapilogEntity.Status = ((ResponseStatus)obj.StatusCode).ToString();
        }

        /// <summary>
        /// Rewrites the request, response, error, count and header fields and all four reference
        /// columns of a log known by DataApiLogId. Unlike the save path, it never looks up by key
        /// and never creates a record.
        /// </summary>
        public async Task<ActionResponse> UpdateDataApiLogAsync(ActionRequest request, DataApiLog obj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // Without an id, nothing is read or saved and a generic error is returned.
            if (!string.IsNullOrEmpty(obj.DataApiLogId))
            {
                // There is no try block here, so an exception from the load or the save reaches
                // the caller.
                var dataapilogEntity = await _nsRepository.GetAsync<DataApiLogEntity>(srequest, obj.DataApiLogId);
                dataapilogEntity.RequestObject = obj.RequestObject;
                dataapilogEntity.ResponseObject = obj.ResponseObject;
                dataapilogEntity.ExceptionMessage = obj.ExceptionMessage;
                dataapilogEntity.StatusCode = obj.StatusCode;
                dataapilogEntity.StackTrace = obj.StackTrace;
                dataapilogEntity.InnerException = obj.InnerException;
                dataapilogEntity.ErrorCode = obj.ErrorCode;
                dataapilogEntity.SuccessCount = obj.SuccessCount;
                dataapilogEntity.ErrorCount = obj.ErrorCount;
                dataapilogEntity.RefColumnName1 = obj.RefColumnName1;
                dataapilogEntity.RefColumnName2 = obj.RefColumnName2;
                dataapilogEntity.RefColumnName3 = obj.RefColumnName3;
                dataapilogEntity.RefColumnName4 = obj.RefColumnName4;
                dataapilogEntity.RefColumnValue1 = obj.RefColumnValue1;
                dataapilogEntity.RefColumnValue2 = obj.RefColumnValue2;
                dataapilogEntity.RefColumnValue3 = obj.RefColumnValue3;
                dataapilogEntity.RefColumnValue4 = obj.RefColumnValue4;
                dataapilogEntity.Headers = obj.Headers;
                dataapilogEntity.Status = ((ResponseStatus)obj.StatusCode).ToString();
                var dataapilogRes = await _nsRepository.SaveAsync(request, dataapilogEntity);
                if (dataapilogRes.Status == ResponseStatus.Success)
                    return ActionResponse.CreateSuccessResponse("Success");
                else
                    return ActionResponse.CreateErrorResponse("Error", "Failed");
            }
            else
            {
                return ActionResponse.CreateErrorResponse("Error", "Failed");
            }
        }

        /// <summary>
        /// Saves one ApiLogItem for a call. When file logging is enabled in configuration, it also
        /// passes the saved item as JSON to ApiLogHelper.
        /// </summary>
        [ActionMethodAttribute(ApiName = "Save ApiLogItem", 
            PackageName = "ellano", AppName = "platform", ModuleName = "dataapis", 
            MethodName = "saveapilogitem", 
            Description = "To Save ApiLogItem", 
            UniqueName = "ellano_platform_dataapis_saveapilogitem")]
        public async Task<ActionResponse> SaveApiLogItemAsync(ActionRequest request, DataApiLog obj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            ApiLogItemEntity apilogItemEntity = new ApiLogItemEntity();
            // An empty ApiLogItemId means a new item, which receives the call's identity and
            // reference fields. Otherwise the stored item is loaded and only the fields below are
            // replaced.
            if (string.IsNullOrEmpty(obj.ApiLogItemId))
            {
                apilogItemEntity.__IsNewEntity = true;
                // This is the same 15-digit local-time number used for the log's UniqueId, but
                // taken separately, so it may differ from the parent log's value.
                long rndNo = Convert.ToInt64(DateTime.Now.ToString("yyyyMMddHHmmssf"));
                apilogItemEntity.UniqueId = rndNo;
                apilogItemEntity.RefColumnName1 = obj.RefColumnName1;
                apilogItemEntity.RefColumnName2 = obj.RefColumnName2;
                apilogItemEntity.RefColumnName3 = obj.RefColumnName3;
                apilogItemEntity.RefColumnName4 = obj.RefColumnName4;
                apilogItemEntity.RefColumnValue1 = obj.RefColumnValue1;
                apilogItemEntity.RefColumnValue2 = obj.RefColumnValue2;
                apilogItemEntity.RefColumnValue3 = obj.RefColumnValue3;
                apilogItemEntity.RefColumnValue4 = obj.RefColumnValue4;
                apilogItemEntity.TenantName = obj.TenantName;
                apilogItemEntity.RequestObject = obj.RequestObject;
                apilogItemEntity.Identity = request.Identity.Encrypt();
                apilogItemEntity.ApiTypeId = obj.ApiTypeId;
                apilogItemEntity.DataApiId = obj.DataApiId;
                apilogItemEntity.RequestUrl = obj.RequestUrl;
                apilogItemEntity.ApiName = obj.ApiName;
                apilogItemEntity.RefGuid = obj.RefGuid;
                apilogItemEntity.RefId = obj.RefId;
                apilogItemEntity.ApiType = ((ApiType)obj.ApiTypeId).ToString();
                apilogItemEntity.RequestType = ((RequestType)obj.RequestTypeId).ToString();
                apilogItemEntity.Status = ((ResponseStatus)obj.StatusCode).ToString();
                apilogItemEntity.RemotePkId = obj.RemotePkId;
                apilogItemEntity.RequestTypeId = obj.RequestTypeId;
                apilogItemEntity.IsRefresh = obj.IsRefresh;
                apilogItemEntity.IsQueueable = obj.IsQueueable;
                apilogItemEntity.SourceName = obj.SourceName;
            }
            else
            {
                apilogItemEntity = await _nsRepository.GetAsync<ApiLogItemEntity>(srequest, obj.ApiLogItemId);
                apilogItemEntity.__Id = obj.ApiLogItemId;
                apilogItemEntity.__IsNewEntity = false;
            }
            // These fields apply to new and existing items alike. DataApiLogId and
            // DataApiLogUniqueId tie the item to its parent log, and obj needs them set before
            // this call.
            apilogItemEntity.DataApiLogId = obj.DataApiLogId;
            apilogItemEntity.ExceptionMessage = obj.ExceptionMessage;
            apilogItemEntity.StatusCode = obj.StatusCode;
            apilogItemEntity.ErrorCode = obj.ErrorCode;
            apilogItemEntity.InnerException = obj.InnerException;
            apilogItemEntity.ResponseObject = obj.ResponseObject;
            apilogItemEntity.StackTrace = obj.StackTrace;
            apilogItemEntity.PkId = obj.PkId;
            apilogItemEntity.DataApiLogUniqueId = obj.DataApiLogUniqueId;
            apilogItemEntity.Headers = obj.Headers;
            var apiLogResult = await _nsRepository.SaveAsync(request, apilogItemEntity);
            if (apiLogResult.Status == ResponseStatus.Success)
            {
                // The setting is compared as text, so only the exact value "1" turns the extra
                // logging on; a missing key or "true" leaves it off.
                var apiStatus = ConfigurationRegistry.Configuration["ApiLogSettings:IsLogEnable"];
                if (apiStatus == "1")
                {
                    // The entity built here, not apiLogResult.Result, is the one serialized.
                    string apilogJson = System.Text.Json.JsonSerializer.Serialize(apilogItemEntity);
                    ApiLogHelper.SaveAsync(apilogJson);
                }
                // The success response carries no id, and obj.ApiLogItemId is not updated with the
                // new item's id.
                return ActionResponse.CreateSuccessResponse("ApiLogItem saved Successfuly");
            }
            return ActionResponse.CreateErrorResponse("417", "ApiLogItem Save failed");
        }
    }
}
