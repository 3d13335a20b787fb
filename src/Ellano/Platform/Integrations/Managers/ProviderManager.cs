/*
 * Runs the follow-up "response service" attached to an executed service and records the outcome in
 * an API log entry. The response service is loaded with its data API and settings, and may inherit
 * header settings from the parent request. If the response service is the same service, a response
 * URL is rebuilt from the accumulated results and that service is called again. Otherwise the
 * request data is passed as options to a separate service call. The log entry is filled in along
 * the way and saved in the finally block, so it is written on every exit path, including
 * exceptions.
 */
using System.Dynamic;

namespace Ellano.Platform.Integrations.Managers
{
    using Dependency;
    using Core;
    using Data;
    using DataSources.Managers;
    using DataSources.Requests;
    using Managers;
    using Platform.Managers;
    using Requests;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Text.Json;
    using System.Threading.Tasks;
    using Helpers;
    using RestSharp;
    using RestSharp.Authenticators;
    using RestSharp.Serializers.Json;
    using Ellano.Core.Helpers;
    using ServiceSetting = Ellano.Platform.Integrations.Infos.ServiceSetting;
    using ResponseStatus = Ellano.Platform.Data.ResponseStatus;
    using DataApiLogStatus = Ellano.Platform.Data.ResponseStatus;
    using DataApiLog = Ellano.Platform.DataSources.Requests.DataApiLog;

    internal partial class ProviderManager : BaseManager, IProviderManager
    {
        #region Run Services
        /// <summary>
        /// Returns an empty ActionResponse when obj.ResponseServiceId is 0. Otherwise it returns
        /// the result of the response-service call, or an early result when the URL cannot be fully
        /// resolved.
        /// </summary>
        private async Task<ActionResponse> ExecuteResponseServiceAsync(ActionRequest request, ExecuteService obj)
        {
            // Created before the try so that the catch and finally blocks can fill in and save the
            // same entry whichever way the method exits.
            var dataApiLogReq = new DataApiLog() { RefId = obj.ServiceIntegratorId, RefGuid = obj.ServiceIntegratorInfo.VersionGuid, DataApiLogId = obj.DataApiLogid , DataApiId = obj.DataApiInfo.DataApiId};
            try
            {
                var responseResult = new ActionResponse();
                var srequest = SelectRequest.FromRequest(request);
                if (obj.ResponseServiceId != 0)
                {
                    // Describes the separate response service. It is used only by the else branch;
                    // the same-service branch re-runs obj itself.
                    var responseObj = new ExecuteService()
                    {
                        ServiceIntegratorId = obj.ServiceIntegratorId != 0 ? obj.ServiceIntegratorId : 0,
                        IsInternalService = true,
                        ParentResult = obj.ParentResult,
                        DataApiLogid = !string.IsNullOrEmpty(obj.DataApiLogid) ? obj.DataApiLogid : "",
                    };
                    var serviceinfo = await GetServiceAsync(srequest, obj.ResponseServiceId);
                    if (serviceinfo.Result != null)
                    {
                        responseObj.ServiceInfo = serviceinfo.Result;
                        // Falls back to an empty list so the Concat calls below have a list to
                        // extend.
                        responseObj.ServiceSettings = serviceinfo.Result.ServiceSettings != null ? serviceinfo.Result.ServiceSettings : new List<ServiceSetting>();
                    }

                    var dataApiInfo = await _dataApiManager.GetDataApiAsync(srequest, serviceinfo.Result.DataApiId);
                    if (dataApiInfo.Result != null)
                    {
                        responseObj.DataApiInfo = dataApiInfo.Result;
                    }
                    // A type-25 setting whose value converts to 1 turns on header inheritance. A
                    // missing setting gives null, which Convert.ToInt32 turns into 0, so nothing
                    // is inherited.
                    var parentSettingId = serviceinfo.Result.ServiceSettings?.Where(s => s.SettingTypeId == 25).Select(s => s.SettingValue).FirstOrDefault();
                    if (Convert.ToInt32(parentSettingId) == 1)
                    {
                        // Takes the parent's type-4 settings, which this method treats as headers.
                        var parentHeaders = obj.ServiceInfo.ServiceSettings.Where(s => s.SettingTypeId == 4).ToList();
                        var headerNames = parentHeaders.Select(x => x.SettingName).ToList();
                        // The parent request is cast to RestRequest. Only parameters whose names
                        // match a parent header setting are used.
                        foreach (var param in ((RestRequest)obj.ParentRequest).Parameters)
                        {
                            if (headerNames.Contains(param.Name))
                            {
                                var header = parentHeaders.Where(s => s.SettingName == param.Name).FirstOrDefault();
                                // The header keeps the value that was actually sent with the
                                // parent request, rather than the configured value. A null
                                // parameter value becomes null.
                                header.SettingValue = param.Value?.ToString();
                            }

                        }
                        // The inherited headers are appended to both setting lists,
                        // ServiceInfo.ServiceSettings and ServiceSettings.
                        responseObj.ServiceInfo.ServiceSettings = responseObj.ServiceInfo.ServiceSettings.Concat(parentHeaders).ToList();
                        responseObj.ServiceSettings = responseObj.ServiceSettings.Concat(parentHeaders).ToList();
                    }
                    dataApiLogReq.ApiName = "Response Service - " + serviceinfo.Result.ServiceCode;
                    // The response service is the one that just ran, so the same service is called
                    // again at a URL built from the results.
                    if (obj.ResponseServiceId == obj.ServiceInfo.ServiceId)
                    {
                        // Type-20 settings hold the response URL template. If it is empty, this
                        // branch does nothing and the empty responseResult flows on to the status
                        // check below.
                        var responseUrl = obj.ServiceInfo.ServiceSettings.Where(s => s.SettingTypeId == 20).Select(s => s.SettingValue).FirstOrDefault();
                        if (!string.IsNullOrEmpty(responseUrl))
                        {
                            // The current request data is added to the parent results before token
                            // replacement, so the URL template can reference it too.
                            obj.ParentResult.Add(obj.RequestData);
                            var webIntegrator = new WebIntegrator();
                            var nextUrl = webIntegrator.TokenReplace(obj.ParentResult, responseUrl);
                            dataApiLogReq.RequestUrl = nextUrl;
                            // The request data is stored as a JSON file under the tenant,
                            // integrator name and log id. The file name is stamped with the local
                            // time, for example Acme_05.03.2024_14.20.09. The saved path becomes
                            // the log's response object.
                            var fileReq = new Core.Helpers.Files.Requests.File
                            {
                                FilePath = "tenants/Integrations/" + request.Identity.TenantId + @"/" + obj.ServiceIntegratorInfo.ServiceIntegratorName + @"/" + obj.DataApiLogid,
                                Data = obj.RequestData,
                                FileName = obj.ServiceIntegratorInfo.ServiceIntegratorName + "_" + DateTime.Now.ToString("dd.MM.yyyy_HH.mm.ss"),
                                FileType = "json"

                            };
                            var fileHelper = DependencyConfig.Resolve<IFileHelper>();
                            var filePath = await fileHelper.SaveFileAsync(fileReq, request.Identity.TenantId);
                            if (filePath != null) dataApiLogReq.ResponseObject = filePath;
       
                            // A "{{" left after replacement means the URL could not be fully
                            // built. The call is not made; the serialized response data is
                            // returned instead.
                            if (nextUrl.IndexOf("{{", StringComparison.Ordinal) > -1)
                            {
                                var responseJson = JsonSerializer.Serialize(obj.ResponseData);
                                
                                // A non-zero execution type sends the data on to an internal
                                // service build. Otherwise the JSON itself is the successful
                                // result.
                                if (obj.DataApiInfo.ExecutionTypeId != 0)
                                {
                                    return await BuildInternalServiceAsync(request, responseJson, obj);
                                }
                                else
                                {
                                    return ActionResponse.CreateSuccessResponse(responseResult.Message, responseJson);
                                }
                            }

                            // The type-1 address setting is overwritten in both setting lists with
                            // the resolved URL, since either list may be read when the request is
                            // built.
                            var serviceInfoAddressSetting = obj.ServiceInfo.ServiceSettings.FirstOrDefault(s => s.SettingTypeId == 1);
                            serviceInfoAddressSetting.SettingValue = nextUrl;

                            var addressSetting = obj.ServiceSettings.FirstOrDefault(s => s.SettingTypeId == 1);
                            addressSetting.SettingValue = nextUrl;

                            obj.IsInternalService = true;
                            // Before re-running obj, the service is marked as internal and its
                            // parent results are cleared.
                            obj.ParentResult = null;
                            responseResult = await BuildServiceRequestAsync(request, obj);
                        }
                    }
                    else
                    {
                        if (responseObj.Set_Options == null) responseObj.Set_Options = new Set_ApiOptions() { DataApiId = serviceinfo.Result.DataApiId };
                        // The request data is trimmed and read as a string. It is then parsed as
                        // one object if it is wrapped in braces, or as a list if it is wrapped in
                        // brackets. Any other text leaves both Data and ListData unset.
                        obj.RequestData = obj.RequestData.ToString().Trim();
                        if(obj.RequestData.StartsWith("{") && obj.RequestData.EndsWith("}"))
                        {
                            responseObj.Set_Options.Data = JsonHelper.DeserializeJson<ExpandoObject>(obj.RequestData);
                        }
                        else if(obj.RequestData.StartsWith("[") && obj.RequestData.EndsWith("]"))
                        {
                            responseObj.Set_Options.ListData = JsonHelper.DeserializeJson<List<ExpandoObject>>(obj.RequestData);
                        }

                        responseObj.ServiceIntegratorInfo = obj.ServiceIntegratorInfo;
                        // Provider settings are attached only when the lookup returns a result.
                        var providerSettings = await GetProviderSettingsAsync(srequest, serviceinfo.Result.ProviderId);
                        if (providerSettings.Result != null) responseObj.ProviderSettings = providerSettings.Result;
                        responseResult = await BuildServiceRequestAsync(request, responseObj);
                        // This branch returns right away, so it sets the status code itself
                        // before the log entry is saved.
                        dataApiLogReq.ResponseObject = JsonSerializer.Serialize(responseResult.Result);
                        if (responseResult.Status != ResponseStatus.Success)
                        {
                            dataApiLogReq.ExceptionMessage = responseResult.Message;
                            dataApiLogReq.StatusCode = (int)DataApiLogStatus.Failed;
                            return responseResult;
                        }
                        dataApiLogReq.StatusCode = (int)DataApiLogStatus.Success;
                        return ActionResponse.CreateSuccessResponse(responseResult.Message, responseResult.Result);

                    }

                    // The status check is reached by the same-service path, including when no
                    // response URL was configured.
                    if(responseResult.Status == ResponseStatus.Success)
                    {
                        dataApiLogReq.StatusCode = (int)DataApiLogStatus.Success;
                    }
                    else
                    {
                        dataApiLogReq.ExceptionMessage = responseResult.Message;
                        dataApiLogReq.StatusCode = (int)DataApiLogStatus.Failed;

                    }
                    
                }

                return responseResult;
            }
            
            catch (Exception ex)
            {
                // The inner exception's message and stack trace are preferred when one exists.
                // InnerException is set to an empty string otherwise.
                var exceptionMessage = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                dataApiLogReq.ExceptionMessage = exceptionMessage;
                dataApiLogReq.StackTrace =  ex.InnerException == null ? ex.StackTrace : ex.InnerException.StackTrace;
                dataApiLogReq.InnerException = ex.InnerException == null ?"" :  ex.InnerException.Message;
                dataApiLogReq.ErrorCode = GetErrorCode(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, ex.Message);
                dataApiLogReq.StatusCode = (int)DataApiLogStatus.Failed;
                // The error code is computed from the inner exception's message when one exists,
                // unlike the ErrorCode logged above, which uses the outer exception's message.
                return ActionResponse.CreateErrorResponse(GetErrorCode(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()?.Name, exceptionMessage), exceptionMessage);
                
            }
            finally
            {
                // A local resolved here shadows the class field of the same name. The log save
                // runs on every exit path, and its result is not checked.
                var _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
                var dataApiLogResult = await _dataApiManager.SaveApiLogItemAsync(request, dataApiLogReq);
            }
        }
        #endregion
    }
}
