/*
 * Runs one configured outbound service call and records a DataApiLog for it. Settings from a
 * parent request and from caller parameters are first merged into the service's settings. The
 * request body is then built according to the data API's execution type, and the call is sent
 * through WebIntegrator. A successful HTTP response can be turned into an error or narrowed by
 * pipe-separated property paths, matched against ordered ServiceResponses, or handed on to a
 * chained service; otherwise it may be reshaped with response headers. The ExecuteService object
 * is changed in place and passed to those follow-up calls, and the log is saved in the finally
 * block on every exit path, including early returns and exceptions.
 */
using Microsoft.Extensions.Configuration;
using RestSharp;
using System.Collections;
using System.Data;
using System.Dynamic;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Requests;
using Ellano.Platform.Managers;
using DataApiLog = Ellano.Platform.DataSources.Requests.DataApiLog;
using ResponseStatus = Ellano.Platform.Data.ResponseStatus;

namespace Ellano.Platform.Integrations.Managers
{
    internal partial class ProviderManager : BaseManager, IProviderManager
    {
        /// <summary>
        /// Returns either an ActionResponse built here, the CompareJson result for a failed list
        /// item, or whatever BuildServiceRequestAsync, ExecuteResponseServiceAsync or
        /// BuildInternalServiceAsync return.
        /// </summary>
        public async Task<object> ExecuteAsync(ActionRequest request, ExecuteService obj)
        {
            // Created before the try so that both the catch and finally blocks can fill and save
            // it; RequestUrl is later overwritten with the URI the response actually came from.
            var requestLog = new DataApiLog
            {
                RefId = obj.ServiceIntegratorId,
                DataApiLogId = obj.DataApiLogid,
                RequestUrl = obj.RequestUrl,
                ApiName = obj.ServiceIntegratorInfo.ServiceIntegratorName,
                RemotePkId = obj.RemotePkId
            };
            try
            {
                // Used only to look up chained services, data APIs and provider settings in the
                // ServiceResponses loop.
                var serviceOptions = SelectRequest.FromRequest(request);
                var settings = "";
                // This value stays a raw string and is null when no setting of type 25 exists,
                // whereas the two values below go through Convert.ToInt32, which turns a missing
                // (null) value into 0.
                var authenticationTypeId = obj.ServiceInfo.ServiceSettings.Where(s => s.SettingTypeId == 25)
                                                                           .Select(s => s.SettingValue).FirstOrDefault();
                var authenticationSettingTypeId = Convert.ToInt32(obj.ServiceSettings.Where(s => s.SettingTypeId == 2).Select(s => s.SettingValue).FirstOrDefault());
                var requestCodeTypeId = Convert.ToInt32(obj.ServiceSettings.Where(s => s.SettingTypeId == 21).Select(s => s.SettingValue).FirstOrDefault());

                if (authenticationTypeId != null)
                {
                    // For type 2, the type-9 settings take their values from same-named entries in
                    // ParentRequest. For example, if a type-9 setting named "token" exists and
                    // ParentRequest holds SettingName "token" with SettingValue "abc", that
                    // setting becomes "abc".
                    if (Convert.ToInt32(authenticationTypeId) == 2)
                    {
                        var integratorInfo = obj.ServiceInfo.ServiceSettings.Where(s => s.SettingTypeId == 9).ToList();
                        var names = integratorInfo.Select(x => x.SettingName).ToList();
                        if (obj.ParentRequest != null)
                        {
                            // ParentRequest is read dynamically, so each item must expose
                            // SettingName and SettingValue; the chained call further down passes a
                            // settings list in exactly this shape.
                            foreach (dynamic param in (IEnumerable)obj.ParentRequest)
                            {
                                if (names.Contains(param.SettingName))
                                {
                                    // FirstOrDefault cannot be null here because names was built
                                    // from this same list; when names repeat, only the first
                                    // matching setting is updated.
                                    integratorInfo.Where(s => s.SettingName == param.SettingName).FirstOrDefault().SettingValue = param.SettingValue;
                                }
                            }
                        }
                        // The entries in integratorInfo are the same objects held in
                        // ServiceInfo.ServiceSettings, so the override already shows there. Concat
                        // also makes them reachable through obj.ServiceSettings, which the lookups
                        // by setting type read later.
                        obj.ServiceInfo.ServiceSettings = obj.ServiceInfo.ServiceSettings.Concat(integratorInfo).ToList();
                        obj.ServiceSettings = obj.ServiceSettings.Concat(integratorInfo).ToList();
                        integratorInfo = null;
                        names = null;
                    }
                }

                // Later lookups for setting types 18, 19 and 37 query obj.ServiceSettings, so it
                // is defaulted to an empty list here.
                obj.ServiceSettings = obj.ServiceSettings == null ? new() : obj.ServiceSettings;

                // Set_Options wins over Get_Options; only one parameter dictionary is ever
                // applied.
                IDictionary<string, object>? parameters = obj.Set_Options != null ? obj.Set_Options.Parameters : obj.Get_Options != null ? obj.Get_Options.Parameters : null;

                if (parameters != null)
                {
                    // ParentResult is created on demand and collects JSON strings in order: these
                    // parameters, then Set_Options.Data, then each response examined against
                    // ServiceResponses.
                    var headesResult = JsonSerializer.Serialize(parameters);
                    if (obj.ParentResult == null) obj.ParentResult = new List<object>();
                    obj.ParentResult.Add(headesResult);
                    foreach (var param in parameters)
                    {
                        // Keys are matched to setting names case-insensitively by lower-casing
                        // both. Only the first matching setting takes the value, and keys with no
                        // matching setting are ignored.
                        var dynObj = obj.ServiceInfo.ServiceSettings.Where(item1 => item1.SettingName.ToLower() == param.Key.ToLower()).Select(item1 => item1).FirstOrDefault();
                        if (dynObj != null) dynObj.SettingValue = param.Value.ToString();
                        // After this loop obj.ServiceSettings is the ServiceInfo list itself, so
                        // any entries that were only in obj.ServiceSettings are no longer seen by
                        // the later lookups.
                        obj.ServiceSettings = (obj.ServiceInfo).ServiceSettings;
                        dynObj = null;
                    }
                    headesResult = null;
                }

                if (obj.Set_Options != null)
                {
                    if (obj.Set_Options.Data != null)
                    {
                        var headesResult = JsonSerializer.Serialize(obj.Set_Options.Data);
                        if (obj.ParentResult == null) obj.ParentResult = new List<object>();
                        obj.ParentResult.Add(headesResult);
                        headesResult = null;
                    }
                }

                // Resolved on every call, though only the report branch uses it.
                var requestObjectData = DependencyConfig.Resolve<IReportManager>();

                // Type 2 takes the body from a report, type 1 with setting 2 equal to 1 or 2 takes
                // it from an internal service, and type 5 builds it from Set_Options. Any other
                // type leaves PostData as the caller set it.
                if (obj.DataApiInfo.ExecutionTypeId == 2)
                {
                    // IdValue is parsed as the report id and the report is requested as static
                    // JSON with a count; if its Result is null, PostData keeps its incoming value.
                    var rep = new ReportViewer { ReportId = Convert.ToInt64(obj.DataApiInfo.IdValue), StaticFilter = obj.DataApiInfo.StaticFilter, IsJson = true };
                    rep.IsStaticReport = true;
                    rep.IsEnableCount = true;
                    dynamic report = await requestObjectData.GetReportAsync(request, rep);
                    if (report.Result != null)
                    {
                        settings = report.Result.ToString();
                        obj.PostData = settings;
                    }
                    rep = null;
                    report = null;
                }
                else if (obj.DataApiInfo.ExecutionTypeId == 1
                && (authenticationSettingTypeId == 2 || authenticationSettingTypeId == 1))
                {
                    // The internal result is used only when its Status is Success; otherwise
                    // PostData becomes the empty string held in settings.
                    dynamic internalResult = await ExecuteInternalServiceAsync(request, obj);
                    if (internalResult.Status == Ellano.Platform.Data.ResponseStatus.Success)
                    {
                        settings = internalResult.Result;
                    }
                    obj.PostData = settings;
                    internalResult = null;
                }
                else if (obj.DataApiInfo.ExecutionTypeId == 5)
                {
                    var postData = string.Empty;
                    // Without custom JSON, Data is serialized as-is, or else ListData; with
                    // neither present the body is an empty string.
                    if (!obj.ServiceInfo.IsCustomJson)
                    {
                        if (obj.Set_Options != null)
                        {
                            if (obj.Set_Options.Data != null) postData = JsonSerializer.Serialize(obj.Set_Options.Data);
                            else if (obj.Set_Options.ListData != null) postData = JsonSerializer.Serialize(obj.Set_Options.ListData);
                        }
                        obj.PostData = postData;
                    }
                    else if (obj.Set_Options != null)
                    {
                        if (obj.Set_Options.Data != null)
                        {
                            var data = obj.Set_Options.Data;
                            // MappingJson is parsed into a dictionary (null when empty) and passed
                            // as both mapping arguments to CompareJson, whose Result becomes the
                            // body.
                            var mapping = string.IsNullOrEmpty(obj.DataApiInfo.MappingJson) ? null : JsonHelper.DeserializeJson(obj.DataApiInfo.MappingJson, typeof(Dictionary<string, object>)) as Dictionary<string, object>;
                            var compareResult = CompareJson(data, mapping, mapping);
                            obj.PostData = compareResult.Result;
                            data = null;
                            mapping = null;
                            compareResult = null;
                        }
                        else if (obj.Set_Options.ListData != null)
                        {
                            // List data under custom JSON is accepted only when setting 21 equals
                            // 2. Each item is mapped separately, and the first item whose mapping
                            // reports Error is returned at once.
                            if (requestCodeTypeId == 2)
                            {
                                var listData = new List<ExpandoObject>();
                                foreach (var item in obj.Set_Options.ListData)
                                {
                                    var itemData = item;
                                    var mapping = string.IsNullOrEmpty(obj.DataApiInfo.MappingJson) ? null : JsonHelper.DeserializeJson(obj.DataApiInfo.MappingJson, typeof(Dictionary<string, object>)) as Dictionary<string, object>;
                                    var compareResult = CompareJson(itemData, mapping, mapping);
                                    if (compareResult.Status == Ellano.Platform.Data.ResponseStatus.Error)
                                    {
                                        return compareResult;
                                    }
                                    // Each mapped result is parsed back into an ExpandoObject so
                                    // that the final body serializes as a JSON array of objects
                                    // rather than an array of strings.
                                    var itemObject = JsonHelper.DeserializeJson(compareResult.Result.ToString(), typeof(ExpandoObject)) as ExpandoObject;
                                    listData.Add(itemObject);
                                }
                                var listJson = JsonSerializer.Serialize(listData);
                                obj.PostData = listJson;
                                listData = null;
                                listJson = null;
                            }
                            else
                            {
                                return ActionResponse.CreateErrorResponse("Error", "PostData not matched with requestcode");
                            }
                        }
                        else obj.PostData = obj.DataApiInfo.MappingJson;
                    }
                    else
                    {
                        // With no Set_Options, the mapping JSON itself is sent as the body.
                        obj.PostData = obj.DataApiInfo.MappingJson;
                    }
                    postData = null;
                }

                // The call is sent using obj, including the PostData set above. When Content is
                // null, result falls back to the transport error message, so result may be error
                // text instead of a response body.
                dynamic res = await new WebIntegrator().ExecuteAsync(request, obj);
                dynamic result = res.Content;
                if (result == null) result = ((RestResponseBase)res).ErrorMessage;
                requestLog.ResponseObject = result;
                requestLog.RequestUrl = res.ResponseUri == null ? "" : res.ResponseUri.AbsoluteUri;
                // Only HttpHeader parameters are logged as headers, and only the first RequestBody
                // parameter's value is logged as the request object.
                ParametersCollection requestParameters = res.Request.Parameters;
                var headerParameters = requestParameters.Where(x => x.Type == ParameterType.HttpHeader).ToList();
                requestLog.Headers = res.Headers == null ? "" : JsonSerializer.Serialize(headerParameters);
                dynamic requestObject = requestParameters.Where(x => x.Type == ParameterType.RequestBody).FirstOrDefault();

                requestLog.RequestObject = requestObject == null ? "" : requestObject.Value;

                // RestSharp reports Completed when any HTTP response arrived; Error and the
                // remaining states (such as a timeout or an abort) are handled by the two branches
                // below.
                if (res.ResponseStatus == RestSharp.ResponseStatus.Completed)
                {
                    // Only 200 and 201 count as success; any other completed status is logged with
                    // its numeric code and name, for example 404 and "NotFound".
                    if (res.StatusCode == HttpStatusCode.OK || res.StatusCode == HttpStatusCode.Created)
                    {
                        var mappingAlert = obj.ServiceSettings.Where(s => s.SettingTypeId == 19).Select(s => s.SettingValue).FirstOrDefault();
                        var mappingString = obj.ServiceSettings.Where(s => s.SettingTypeId == 18).Select(s => s.SettingValue).FirstOrDefault();
                        // Setting 19 is a pipe-separated path. If the response text contains the
                        // first segment, the path is walked by parsing each level as JSON and
                        // taking the named key. For "error|message", content["error"] is read,
                        // then its "message". A key missing at any level throws
                        // KeyNotFoundException and ends in the catch block.
                        if (!string.IsNullOrEmpty(mappingAlert))
                        {
                            var arrName = mappingAlert.Split('|');
                            string resultString = result;
                            if (resultString.Contains(arrName[0]))
                            {
                                foreach (var name in arrName)
                                {
                                    var data = JsonHelper.DeserializeJson(resultString, typeof(ExpandoObject));
                                    resultString = ((IDictionary<string, Object>)data)[name].ToString();
                                }
                                res.Content = resultString;
                                // The narrowed text is stored in res.Content, while the error
                                // response carries the full original result.
                                return ActionResponse.CreateErrorResponse("Error", result);
                            }
                            arrName = null;
                            resultString = null;
                        }

                        // Setting 18 uses the same path walk, but the narrowed value replaces
                        // result and processing continues.
                        if (!string.IsNullOrEmpty(mappingString))
                        {
                            var arrName = mappingString.Split('|');
                            string resultString = result;
                            if (resultString.Contains(arrName[0]))
                            {
                                foreach (var name in arrName)
                                {
                                    var data = JsonHelper.DeserializeJson(resultString, typeof(ExpandoObject));
                                    resultString = ((IDictionary<string, Object>)data)[name].ToString();
                                }
                                res.Content = resultString;
                                result = res.Content;
                            }
                            arrName = null;
                            resultString = null;
                        }

                        // ServiceResponses are examined in Index order, and each one examined
                        // appends the current response text to ParentResult. A nonzero
                        // ResponseServiceId hands off immediately, so later entries are never
                        // reached.
                        if (obj.ServiceInfo.ServiceResponses.Count > 0)
                        {
                            string responseContent = result;
                            var orderedResponses = obj.ServiceInfo.ServiceResponses.OrderBy(x => x.Index);
                            foreach (var serviceResponse in orderedResponses)
                            {
                                // ParentResult is created here when neither parameters,
                                // Set_Options.Data nor the caller supplied it.
                                if (obj.ParentResult == null) obj.ParentResult = new List<object>();
                                obj.ParentResult.Add(responseContent);
                                if (serviceResponse.ResponseServiceId != 0)
                                {
                                    var service = await GetServiceAsync(serviceOptions, serviceResponse.ResponseServiceId);
                                    // Passing the current settings as ParentRequest lets the
                                    // type-9 override above fill the chained service's settings.
                                    // ParentResult is the same list object, so the chained call
                                    // sees everything collected so far.
                                    var executeService = new ExecuteService
                                    {
                                        ParentRequest = obj.ServiceInfo.ServiceSettings,
                                        ServiceIntegratorId = obj.ServiceIntegratorId,
                                        ServiceInfo = service.Result,
                                        ServiceSettings = service.Result?.ServiceSettings,
                                        IsInternalService = true,
                                        DataApiLogid = obj.DataApiLogid,
                                        RequestUrl = obj.RequestUrl,
                                        ServiceIntegratorInfo = obj.ServiceIntegratorInfo,
                                        ParentResult = obj.ParentResult
                                    };
                                    // The service lookup uses ?. when building executeService, so
                                    // a missing service reaches this check instead of throwing
                                    // earlier.
                                    if (service.Result != null)
                                    {
                                        var dataApi = await _dataApiManager.GetDataApiAsync(serviceOptions, service.Result.DataApiId);
                                        var providerSettings = await GetProviderSettingsAsync(serviceOptions, service.Result.ProviderId);
                                        executeService.DataApiInfo = dataApi.Result;
                                        executeService.ProviderSettings = providerSettings.Result;
                                        dataApi = null;
                                        providerSettings = null;
                                    }
                                    else
                                    {
                                        return ActionResponse.CreateErrorResponse("Error", "No Services Found.");
                                    }
                                    return await BuildServiceRequestAsync(request, executeService);
                                }
                                // The response must parse to a JSON object. If the named property
                                // is absent, the entry is skipped; if its text equals
                                // PropertyValue, success is returned with that entry's message.
                                // When no entry matches, processing falls through.
                                var responseData = JsonHelper.DeserializeJson(responseContent, typeof(ExpandoObject));
                                if (!((IDictionary<string, object>)responseData).TryGetValue(serviceResponse.PropertyName, out var propertyObject)) continue;
                                var propertyValue = propertyObject.ToString();
                                if (propertyValue == serviceResponse.PropertyValue)
                                {
                                    return ActionResponse.CreateSuccessResponse(serviceResponse.ResponseMessage, responseContent);
                                }
                                responseData = null;
                                propertyValue = null;
                            }
                            responseContent = null;
                            orderedResponses = null;
                        }

                        // obj is reconfigured in place for the response service. ParentResult is
                        // reset to only this result, and ParentRequest becomes the RestSharp
                        // request.
                        if (obj.ServiceInfo.ResponseServiceId != 0)
                        {
                            if (obj.ResponseData == null) obj.ResponseData = new List<ExpandoObject>();
                            obj.ResponseServiceId = obj.ServiceInfo.ResponseServiceId;
                            obj.ServiceSettings = obj.ServiceInfo.ServiceSettings;
                            obj.ParentRequest = res.Request;
                            obj.ParentResult = new List<object> { result };
                            obj.RequestData = res.Content;
                            // When the response service is this same service, the response must
                            // parse as a JSON array. Its items are appended to ResponseData, which
                            // grows across repeated calls; a first call returning two items leaves
                            // two entries.
                            if (obj.ResponseServiceId == obj.ServiceInfo.ServiceId)
                            {
                                IEnumerable<ExpandoObject> responseItems = JsonHelper.DeserializeJson(result, typeof(List<ExpandoObject>));
                                obj.ResponseData = obj.ResponseData.Concat(responseItems).ToList();
                                responseItems = null;
                            }
                            return await ExecuteResponseServiceAsync(request, obj);
                        }

                        // Execution types other than 0 and 5 hand the raw result to
                        // BuildInternalServiceAsync; types 0 and 5 continue to the header shaping
                        // below.
                        if (obj.DataApiInfo.ExecutionTypeId != 0 && obj.DataApiInfo.ExecutionTypeId != 5)
                        {
                            return await BuildInternalServiceAsync(request, result, obj);
                        }
                        mappingAlert = null;
                        mappingString = null;
                    }
                    else
                    {
                        requestLog.ExceptionMessage = res.StatusDescription.ToString();
                        requestLog.StatusCode = (int)res.StatusCode;
                        requestLog.ErrorCode = res.StatusCode.ToString();
                        return ActionResponse.CreateErrorResponse(res.StatusDescription.ToString(), result);
                    }
                }
                // log unsuccesful attempts.
                else if (res.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    requestLog.ExceptionMessage = res.ErrorMessage != null ? res.ErrorMessage : ((RestResponseBase)res).StatusDescription;
                    // Transport failures store 2 as StatusCode rather than an HTTP code, as the
                    // catch block does.
                    requestLog.StatusCode = 2;
                    return ActionResponse.CreateErrorResponse(res.ErrorMessage, result);
                }
                else
                {
                    requestLog.ExceptionMessage = res.ErrorMessage;
                    requestLog.StatusCode = 2;
                    return ActionResponse.CreateErrorResponse(res.ErrorMessage, result);
                }

                // Setting 37 reshapes a successful result. "2" replaces it with the headers as
                // JSON. "3" appends the content to the headers JSON and replaces "}{" with "," so
                // that two objects merge: {"h":"1"}{"id":5} becomes {"h":"1","id":5}. The replace
                // affects every "}{" in the text. Any other value, or no setting, leaves result
                // unchanged.
                var responseType = obj.ServiceSettings.Where(s => s.SettingTypeId == 37).FirstOrDefault();
                if (responseType != null)
                {
                    if (responseType.SettingValue == "2")
                    {
                        var headersResult = await HeadersToJsonObjectAsync(res.Headers);
                        result = headersResult;
                    }
                    else if (responseType.SettingValue == "3")
                    {
                        var headersResult = await HeadersToJsonObjectAsync(res.Headers);
                        result = headersResult + res.Content;
                        string resultString = result;
                        result = resultString.Replace("}{", ",");
                    }
                }
                return ActionResponse.CreateSuccessResponse("Success", result);
            }
            catch (Exception ex)
            {
                // The inner exception is preferred for the message and stack trace. The logged
                // ErrorCode is built from the outer ex.Message, while the returned code uses the
                // inner-preferred message.
                var exceptionMessage = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                requestLog.ExceptionMessage = exceptionMessage;
                requestLog.StackTrace = ex.InnerException == null ? ex.StackTrace : ex.InnerException.StackTrace;
                requestLog.InnerException = ex.InnerException == null ? "" : ex.InnerException.Message;
                requestLog.ErrorCode = GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex.Message);
                requestLog.StatusCode = 2;
                return ActionResponse.CreateErrorResponse(GetErrorCode(this.GetType().Name, MethodInfo.GetCurrentMethod()?.Name, exceptionMessage), exceptionMessage);
            }
            finally
            {
                // Runs after every return and after the catch block, so each call, including early
                // returns and exceptions, saves exactly one log entry.
                var dalManager = DependencyConfig.Resolve<IDataApiManager>();
                // Save Log
                var resultLog = await dalManager.SaveApiLogItemAsync(request, requestLog);
                resultLog = null;
                dalManager = null;
            }
        }
    }
}
