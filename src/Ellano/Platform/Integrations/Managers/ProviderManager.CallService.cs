/*
 * Runs one configured integration service call and records its outcome in an API log entry. A
 * setting selects one of two paths. Path 0 fills a request template from the settings and lets a
 * provider class built by reflection send it. It then narrows and reshapes the JSON reply and
 * hands it to a file download, a response service or an internal service. Path 1 optionally runs a
 * parent service first and lets the provider execute the request itself. Whatever path is taken,
 * including caught failures, the finally block saves the log entry.
 */
using System.Dynamic;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Integrations.Entities;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Providers;
using Ellano.Platform.Integrations.Requests;
using Ellano.Platform.Managers;
using DataApiLog = Ellano.Platform.DataSources.Requests.DataApiLog;
using ServiceSetting = Ellano.Platform.Integrations.Infos.ServiceSetting;
using DataApi = Ellano.Platform.DataSources.Infos.DataApi;

namespace Ellano.Platform.Integrations.Managers
{
    internal partial class ProviderManager : BaseManager, IProviderManager
    {
        /// <summary>
        /// Exceptions thrown in the body are turned into an error response, and the log save in the
        /// finally block still runs afterwards.
        /// </summary>
        public async Task<ActionResponse> CallServiceAsync(ActionRequest request, ExecuteService obj)
        {
            // The log entry is built before any work so the finally block can save it on every
            // exit, including the early returns below.
            DataApiLog apiLog = new DataApiLog()
            {
                RefId = obj.ServiceIntegratorId,
                DataApiLogId = obj.DataApiLogid,
                RequestUrl = obj.RequestUrl,
                ApiName = obj.ServiceIntegratorInfo.ServiceIntegratorName
            };
            SelectRequest sreq = SelectRequest.FromRequest(request);
            try
            {
                try
                {
                    long providerId = obj.ServiceInfo.IntegrationProviderId;
                    DateTime lastExecutionDt = obj.ServiceIntegratorInfo.LastSyncDate;
                    bool isToDate = obj.ServiceIntegratorInfo.IsTodate;
                    DateTime toDate = obj.ServiceIntegratorInfo.ToDate;
                    // The setting with type id 2 picks the path. Convert.ToInt16 turns a missing
                    // (null) value into 0, so a service without that setting takes the template
                    // path.
                    int method = Convert.ToInt16(obj.ServiceSettings.Where(s => s.SettingTypeId == 2).Select(s => s.SettingValue).FirstOrDefault());
                    string response = "";
                    List<ServiceSetting> serviceSettings = obj.ServiceSettings;
                    if (method == 0)
                    {
                        string requestText = obj.ServiceSettings.Where(s => s.SettingTypeId == 23).Select(s => s.SettingValue).FirstOrDefault();
                        requestText = System.Web.HttpUtility.UrlDecode(requestText);
                        // The pattern captures placeholders made of non-brace, non-digit
                        // characters, and Substring strips the two braces on each side, so
                        // "{{ApiKey}}" yields "ApiKey". A placeholder containing a digit is not
                        // matched and stays in the text.
                        dynamic matchFields = Regex.Matches(requestText, "{{[^{{}}\\d]*}}").Cast<Match>().Select(p => p.Value.Substring(2, p.Value.Length - 4))
                            .ToList();
                        foreach (string key in matchFields)
                        {
                            // Only the first setting with that name is used, and placeholders with
                            // no matching setting are left in the text as they are.
                            ServiceSetting keyMatch = obj.ServiceSettings.Where(s => s.SettingName == key).FirstOrDefault();
                            if (keyMatch != null)
                            {
                                requestText = requestText.Replace("{{" + key + "}}", keyMatch.SettingValue);
                            }
                        }
                        SelectResponse<IntegrationProvider> providerResult = await GetIntegrationProviderAsync(sreq, providerId);
                        string controllerClass = providerResult.Result.ControllerClass;
                        // Type.GetType resolves the stored class name, and Activator needs a
                        // parameterless constructor. An unresolvable name fails here and ends in
                        // the catch block.
                        IIntegrationProvider providerClass = (IIntegrationProvider)Activator.CreateInstance(Type.GetType(controllerClass));
                        // The provider receives the filled text plus both setting lists and
                        // returns the raw reply, which becomes both the working response and the
                        // logged response object.
                        dynamic requestResult = await providerClass.BuildRequestAsync(sreq, requestText, serviceSettings, obj.ProviderSettings, lastExecutionDt, obj.DataApiLogid, obj.ServiceIntegratorId);
                        bool isDownload = obj.IsDownload;
                        response = requestResult;
                        apiLog.RequestObject = requestText;
                        apiLog.ResponseObject = requestResult;
                        string responsePath = obj.ServiceSettings.Where(s => s.SettingTypeId == 18).Select(s => s.SettingValue).FirstOrDefault();
                        if (!string.IsNullOrEmpty(responsePath))
                        {
                            // Each '|'-separated key descends one level: the current text is
                            // parsed as an object and that key's value becomes the next text, so
                            // "data|items" yields the items value inside data. A missing key
                            // throws and ends in the catch block.
                            string[] keys = responsePath.Split('|');
                            string readResponse = response;
                            foreach (string pathKey in keys)
                            {
                                object node = JsonHelper.DeserializeJson(readResponse, typeof(ExpandoObject));
                                readResponse = ((IDictionary<string, object>)node)[pathKey].ToString();
                            }
                            response = readResponse;
                        }
                        string finalResponseNode = obj.ServiceSettings.Where(s => s.SettingTypeId == 24).Select(s => s.SettingValue).FirstOrDefault();
                        List<ExpandoObject> objList = new List<ExpandoObject>();
                        dynamic responseData = "";
                        // A single object is wrapped in brackets so both shapes deserialize as a
                        // list; "{...}" becomes a one-item list.
                        if (response.StartsWith("[") && response.EndsWith("]"))
                        {
                            responseData = JsonHelper.DeserializeJson(response, typeof(List<ExpandoObject>));
                        }
                        else
                        {
                            response = "[" + response + "]";
                            responseData = JsonHelper.DeserializeJson(response, typeof(List<ExpandoObject>));
                        }
                        // When a final node is set, each item holding that key contributes its
                        // value parsed as an object, and items without the key are dropped.
                        foreach (dynamic item in responseData)
                        {
                            if (!string.IsNullOrEmpty(finalResponseNode) && ((IDictionary<string, object>)(ExpandoObject)item).ContainsKey(finalResponseNode))
                            {
                                string responseString = ((ExpandoObject)item).FirstOrDefault(r => r.Key == finalResponseNode).Value.ToString();
                                ExpandoObject convertedObject = JsonHelper.DeserializeJson(responseString, typeof(ExpandoObject)) as ExpandoObject;
                                objList.Add(convertedObject);
                            }
                        }
                        // Without a final node, the parsed items are used unchanged.
                        if (string.IsNullOrEmpty(finalResponseNode))
                        {
                            objList = responseData;
                        }
                        List<ExpandoObject> mappedData = new List<ExpandoObject>();
                        // Date formats come from ServiceInfo.ServiceSettings, not
                        // obj.ServiceSettings. Each such setting names a column and a format
                        // string.
                        List<ServiceSetting> dateSettings = obj.ServiceInfo.ServiceSettings.Where(s => s.SettingTypeId == 31).ToList();
                        if (dateSettings.Count > 0)
                        {
                            foreach (ServiceSetting dateSetting in dateSettings)
                            {
                                string dateColumnName = dateSetting.SettingName;
                                string dateFormat = dateSetting.SettingValue;
                                // Rows are changed in place and the same objects are returned, so
                                // each date setting builds on the rows left by the previous one.
                                // Values that fail TryParse keep their original text.
                                mappedData = objList.Select(eo =>
                                {
                                    IDictionary<string, object> row = eo;
                                    if (row != null && row.ContainsKey(dateColumnName) && DateTime.TryParse(Convert.ToString(row[dateColumnName]), out DateTime dateValue))
                                    {
                                        row[dateColumnName] = dateValue.ToString(dateFormat);
                                    }
                                    return eo;
                                }).ToList();
                            }
                        }
                        else
                        {
                            mappedData = objList;
                        }
                        string newResponse = JsonSerializer.Serialize(mappedData);
                        // A download request ends here, before any response service runs.
                        if (isDownload)
                        {
                            return await ConvertJsonToFileAsync(request, newResponse, 3, obj.ServiceInfo.ServiceName);
                        }
                        // A linked response service gets the reshaped JSON as its input and takes
                        // over the service settings and, if set, the data API. Otherwise the JSON
                        // goes to the internal service.
                        if (obj.ServiceInfo.ResponseServiceId != 0L)
                        {
                            obj.RequestData = newResponse;
                            if (obj.ResponseData == null)
                            {
                                obj.ResponseData = new List<ExpandoObject>();
                            }
                            obj.ResponseServiceId = obj.ServiceInfo.ResponseServiceId;
                            obj.ServiceSettings = obj.ServiceInfo.ServiceSettings;
                            if (obj.ServiceInfo.DataApiId != 0L)
                            {
                                SelectResponse<DataApi> dataApiResponse = await _dataApiManager.GetDataApiAsync(sreq, obj.ServiceInfo.DataApiId);
                                obj.DataApiInfo = dataApiResponse.Result;
                            }
                            return await ExecuteResponseServiceAsync(request, obj);
                        }
                        return await BuildInternalServiceAsync(request, newResponse, obj);
                    }
                    if (method == 1)
                    {
                        // A parent service runs only when its id is non-empty and not "0". If it
                        // fails, this call stops with the parent's message.
                        if (obj.ServiceInfo.ParentServiceId != "" && obj.ServiceInfo.ParentServiceId != null && obj.ServiceInfo.ParentServiceId != "0")
                        {
                            ActionResponse<List<object>> parentResponse = await ExecuteParentServiceAsync(request, obj);
                            if (parentResponse.Status == ResponseStatus.Success)
                            {
                                obj.ParentResult = parentResponse.Result;
                            }
                            else
                            {
                                return ActionResponse.CreateErrorResponse("Error", parentResponse.Message);
                            }
                        }
                        // Convert.ToBoolean turns a missing value into false, so without an ISJSON
                        // setting the service integrator record is loaded and saved back through
                        // the repository.
                        bool isJson = Convert.ToBoolean(serviceSettings.Where(s => s.SettingName == "ISJSON").Select(s => s.SettingValue).FirstOrDefault());
                        if (!isJson)
                        {
                            ServiceIntegratorEntity serviceIntegrator = await _repository.GetAsync<ServiceIntegratorEntity>(sreq, obj.ServiceIntegratorId);
                            await _repository.SaveAsync(request, serviceIntegrator);
                        }
                        SelectResponse<IntegrationProvider> providerResult = await GetIntegrationProviderAsync(sreq, providerId);
                        string controllerClass = providerResult.Result.ControllerClass;
                        IIntegrationProvider providerClass = (IIntegrationProvider)Activator.CreateInstance(Type.GetType(controllerClass));
                        // Only the first parent result item is passed on, or an empty string when
                        // there is no parent result.
                        ActionResponse providerResponse = await providerClass.ExecuteRequestAsync(sreq, serviceSettings, obj.ProviderSettings, lastExecutionDt, toDate, obj.DataApiLogid, obj.ServiceIntegratorId, (List<dynamic>)obj.ParentResult != null ? ((List<dynamic>)obj.ParentResult)[0] : "", isToDate);
                        // Status code 2 marks a failed call in the log and 0 a successful one; the
                        // provider's message is logged in both cases.
                        if (providerResponse.Status == ResponseStatus.Error)
                        {
                            apiLog.ExceptionMessage = providerResponse.Message;
                            apiLog.StatusCode = 2;
                            return ActionResponse.CreateErrorResponse("Error", providerResponse.Message);
                        }
                        apiLog.ExceptionMessage = providerResponse.Message;
                        apiLog.StatusCode = 0;
                        return ActionResponse.CreateSuccessResponse("Success", providerResponse);
                    }
                    // Any method value other than 0 or 1 yields null.
                    return null;
                }
                catch (Exception ex)
                {
                    // When an inner exception is present, it supplies the message and stack trace.
                    // The logged error code is built from the outer message, while the returned
                    // one uses the chosen message.
                    string message = (ex.InnerException == null) ? ex.Message : ex.InnerException.Message;
                    apiLog.ExceptionMessage = message;
                    apiLog.StackTrace = (ex.InnerException == null) ? ex.StackTrace : ex.InnerException.StackTrace;
                    apiLog.InnerException = (ex.InnerException == null) ? "" : ex.InnerException.Message;
                    apiLog.ErrorCode = GetErrorCode(GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message);
                    apiLog.StatusCode = 2;
                    return ActionResponse.CreateErrorResponse(GetErrorCode(GetType().Name, MethodBase.GetCurrentMethod().Name, message), message);
                }
            }
            finally
            {
                // This block runs on success, error and early return alike, and resolves the
                // manager from the container instead of using _dataApiManager.
                IDataApiManager dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
                // When a stored log item id is set, its saved request and response objects replace
                // the ones collected above before the entry is saved.
                if (!string.IsNullOrEmpty(apiLog.ApiLogItemId))
                {
                    SelectResponse<ApiLogItem> logItemResponse = await dataApiManager.GetApiLogItemAsync(sreq, apiLog.ApiLogItemId);
                    apiLog.RequestObject = logItemResponse.Result.RequestObject;
                    apiLog.ResponseObject = logItemResponse.Result.ResponseObject;
                }
                await dataApiManager.SaveApiLogItemAsync(request, apiLog);
            }
        }
    }
}
