/*
 * Runs a configured data API request for a select call. It resolves the API definition either from
 * a per-tenant cache, located through the shared _urlList, or by loading it with GetDataApiAsync.
 * It then dispatches the call to the integrator manager, to a report, or to a method found by
 * reflection on a class created from the stored type name. Reflection targets are cached together
 * with their built argument lists, so repeat calls with the same parameters skip BuildRequest.
 * Each path that completes wraps its outcome in a SelectResponse, and timing and error details
 * collect in one DataApiLog that the finally block saves when logging is on.
 */
#region NameSpaces
using System.Data;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Reflection;
using System.Text.Json;
using Ellano.Core.Helpers;
using Ellano.Platform.Integrations.Managers;
using Ellano.Platform.Integrations.Requests;
using Ellano.Security.Principal;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Dependency;
#endregion

using DataApi = Ellano.Platform.DataSources.Infos.DataApi;
using DataApiLog = Ellano.Platform.DataSources.Requests.DataApiLog;
using UrlOptions = Ellano.Platform.DataSources.Infos.UrlOptions;

namespace Ellano.Platform.DataSources.Managers
{
    internal partial class DataApiManager : BaseManager, IDataApiManager
    {
        /// <summary>
        /// Every handled failure returns code 417. Exceptions also become 417 responses, except on
        /// integration calls, where they are rethrown after the finally block has run.
        /// </summary>
        public async Task<SelectResponse> GetAsync(SelectRequest request, Get_ApiOptions options)
        {
            if (request.Identity == null)
            {
                return SelectResponse.CreateErrorResponse("417", "User Authentication Failed");
            }
            // Logging starts off. It is switched on by options.EnableApiLog for integration calls,
            // by the definition's EnableLog flag, or by any caught exception, and the finally
            // block writes the log only when it is on.
            bool enableLog = false;
            // startticks marks the start of the target invocation and stays 0 until one begins,
            // which lets the catch block tell whether a method duration can be recorded.
            // tstartticks marks the start of the whole call.
            long startticks = 0;
            var tstartticks = DateTime.Now.Ticks;

            bool isIntegration = options.IsIntegration;
            if (isIntegration)
                enableLog = options.EnableApiLog;

            // actionRequest is the form of the request passed to the integrator manager, to
            // GetReportAsync and to the log save.
            var actionRequest = ActionRequest.FromRequest(request); 

            // RefColumnName3 and RefColumnName4 label the two timing values. RefColumnValue3 later
            // holds the whole call time and RefColumnValue4 only the time spent in the invoked
            // target.
            var dataApiLogReq = new DataApiLog
            {
                RequestUrl = options.RequestUrl,
                RefId = options.RefId,
                DataApiLogId = options.DataApiLogId,
                RefColumnName3 = "Total Duration",
                RefColumnName4 = "Duration",
            };
            // EnableApiItemLog copies the caller's flag as given, independent of whether enableLog
            // is switched on later.
            dataApiLogReq.EnableApiItemLog = options.EnableApiLog;
            try
            {
                dynamic result = null;

                Infos.DataApiOptions data = null;

                AppIdentity identity = request.Identity == null ? new AppIdentity("",0) : request.Identity;

                SelectRequest selectRequest = SelectRequest.FromRequest(request);
                UrlOptions dataApiData;
                // Only entries with RequestTypeId 2 are considered, and parameter keys must match
                // in the same order. When either side has no parameters, both must be null to
                // match. Tenant is not part of this match, but it is part of the cache key below,
                // so a hit here yields data only if this tenant's definition is cached.
                lock (_urlList)
                    dataApiData = _urlList.Where(a => a.RequestTypeId == 2).ToList()
                    .Where(a => a.PackageName == options.PackageName && a.AppName == options.AppName && a.ModuleName == options.ModuleName
                        && a.MethodName == options.MethodName && a.HasIdValue == options.HasIdValue
                        && (options.Parameters != null && a.Parameters != null ? a.Parameters.Keys.SequenceEqual(options.Parameters.Keys) : a.Parameters == options.Parameters))
                    .FirstOrDefault();
                if (dataApiData != null)
                {
                    var key = new CacheKey
                    {
                        Id = dataApiData.DataApiId.ToString(),
                        UniqueKey = Variables.CacheUniqueKey,
                        TenantId = request.Identity != null ? request.Identity.TenantId : 0
                    };
                    // The cache holds the options stored at the end of the uncached reflection
                    // path, including the created target instance in Constructor. A hit therefore
                    // skips both the definition lookup and type creation.
                    data = _cacheHelper.Get<Infos.DataApiOptions>(key); 
                }
                if (data != null)
                {
                    if (data.EnableLog)
                        enableLog = true;
                    dataApiLogReq.DataApiId = data.DataApiId;
                    dataApiLogReq.ApiName = data.ApiName;
                    dataApiLogReq.StatusCode = 0;
                    dataApiLogReq.RequestUrl = options.RequestUrl;
                    dataApiLogReq.ApiTypeId = data.ApiTypeId;
                    dataApiLogReq.RequestTypeId = options.RequestTypeId;
                    bool uniqueParams;
                    List<object> cachedParameters;
                    List<Type> cachedParamTypes;
                    // The cached entry is shared between concurrent requests, so the comparison
                    // and the copies of its argument lists happen under its lock, and the
                    // invocation then works on private copies. With a stored IdValue the match is
                    // on IdValue alone. Otherwise the key/value pairs must match in order, and a
                    // stored null parameter set matches anything.
                    lock (data)
                    {
                        uniqueParams = !string.IsNullOrEmpty(data.Get_Options.IdValue) ?
                            data.Get_Options.IdValue == options.IdValue :
                                        data.Get_Options.Parameters == null || data.Get_Options.Parameters.SequenceEqual(options.Parameters);
                        cachedParameters = data.RequestParameters.ToList();
                        cachedParamTypes = data.ParamTypes.ToList();
                    }
                    // A different parameter set means the cached arguments no longer fit, so they
                    // are rebuilt from the current request using the cached alias and type maps.
                    if (!(uniqueParams))
                    {
                        var dataRequest = new Requests.DataApiOptions()
                        {
                            AliasNames = data.AliasNames,
                            DataTypes = data.DataTypes,
                            RequestParameters = new List<object> { selectRequest },
                            ParamTypes = new List<Type> { typeof(SelectRequest) },
                            Get_Options = options,
                            IsAsync = data.IsAsync,
                        };
                        var buildDataRes = await BuildRequest(selectRequest, dataRequest);
                        if (buildDataRes.Status == ResponseStatus.Error)
                        {
                            return SelectResponse.CreateErrorResponse("417", "Invalid Parameters");
                        }
                        var buildData = buildDataRes.Result;
                        startticks = DateTime.Now.Ticks;
                        // The method is found by name and by the exact built parameter types, so
                        // an overload mismatch yields null and the Method Not Found response.
                        MethodInfo methodInfo = data.Constructor.GetType().GetMethod(data.MethodFullName, buildData.ParamTypes.ToArray());
                        if (methodInfo == null)
                        {
                            return SelectResponse.CreateErrorResponse("417", data.MethodFullName + " - Method Not Found");
                        }
                        if (data.IsAsync)
                        {
                            // For async targets the returned Task is awaited and its Result is
                            // read through reflection, because the task's generic type is only
                            // known at run time.
                            Task task = (Task)methodInfo.Invoke(data.Constructor, buildData.RequestParameters.ToArray());
                            await task.ConfigureAwait(false);
                            PropertyInfo resultProperty = task.GetType().GetProperty("Result");
                            result = resultProperty.GetValue(task);
                        }
                        else
                            result = methodInfo.Invoke(data.Constructor, buildData.RequestParameters.ToArray());

                        // An invocation taking 2,500,000 ticks (100 ns each) is logged as
                        // 00:00:00.2500000.
                        dataApiLogReq.RefColumnValue4 = TimeSpan.FromTicks(DateTime.Now.Ticks - startticks).ToString();

                        // Writing the rebuilt arguments and these options back means the next
                        // request with the same parameters takes the faster branch below.
                        lock (data)
                        {
                            data.ParamTypes = buildData.ParamTypes;
                            data.RequestParameters = buildData.RequestParameters;
                            data.Get_Options = options;
                        }
                    }
                    else
                    {
                        // Only the first argument is swapped for the current SelectRequest, and
                        // the other cached arguments are reused as built. This relies on slot 0
                        // holding the SelectRequest, since every list this method hands to
                        // BuildRequest starts with it.
                        cachedParameters[0] = selectRequest;
                        cachedParamTypes[0] = typeof(SelectRequest);
                        startticks = DateTime.Now.Ticks;
                        MethodInfo methodInfo = data.Constructor.GetType().GetMethod(data.MethodFullName, cachedParamTypes.ToArray());
                        if (methodInfo == null)
                        {
                            return SelectResponse.CreateErrorResponse("417", data.MethodFullName + " - Method Not Found");
                        }
                        if (data.IsAsync)
                        {
                            Task task = (Task)methodInfo.Invoke(data.Constructor, cachedParameters.ToArray());
                            await task.ConfigureAwait(false);
                            PropertyInfo resultProperty = task.GetType().GetProperty("Result");
                            result = resultProperty.GetValue(task);
                        }
                        else
                            result = methodInfo.Invoke(data.Constructor, cachedParameters.ToArray());
                        dataApiLogReq.RefColumnValue4 = TimeSpan.FromTicks(DateTime.Now.Ticks - startticks).ToString();
                    }
                }
                else
                {
                    IDictionary<string, object> parameters = options.Parameters;
                   
                    var dataapiInfo = new SelectResponse<DataApi>();
                    // A nonzero DataApiId loads the definition directly. Otherwise it is looked up
                    // by package, app, module, method, parameters, request type and whether an id
                    // value is present.
                    if (options.DataApiId != 0)
                        dataapiInfo = await GetDataApiAsync(selectRequest, options.DataApiId);
                    else
                        dataapiInfo = await GetDataApiAsync(selectRequest, options.PackageName, options.AppName, options.ModuleName, options.MethodName, parameters, options.RequestTypeId, options.HasIdValue);
                    if (dataapiInfo.Result == null)
                    {
                        return SelectResponse.CreateErrorResponse("417", "DataApi Not Found");
                    }
                    
                    if (dataapiInfo.Result.EnableLog)
                        enableLog = true;
                    dataApiLogReq.DataApiId = dataapiInfo.Result.DataApiId;
                    dataApiLogReq.RequestTypeId = dataapiInfo.Result.RequestTypeId;
                    dataApiLogReq.ApiName = dataapiInfo.Result.ApiName;
                    dataApiLogReq.TenantName = request.Identity.Name;
                    dataApiLogReq.StatusCode = 0;
                    dataApiLogReq.ApiTypeId = dataapiInfo.Result.ApiTypeId;
                    dataApiLogReq.RequestTypeId = options.RequestTypeId;
                    // ApiTypeId 2 definitions are run by the integrator manager unless this call
                    // already is an integration call. Its Result is passed back as a string, and
                    // the return still passes through finally, so the log is saved when enabled.
                    if (dataapiInfo.Result.ApiTypeId == 2 && options.IsIntegration == false)
                    {
                        var _integratorManager = DependencyConfig.Resolve<IIntegratorManager>();
                        var executeRequest = new ExecuteService
                        {
                            Get_Options = options,
                            DataApiInfo = dataapiInfo.Result,
                            RequestUrl = options.RequestUrl
                        };
                        result = await _integratorManager.ExecuteIntegratorServiceAsync(actionRequest, executeRequest);
                        var integrationResult = new SelectResponse();
                        integrationResult.Code = string.IsNullOrEmpty(result.Code) ? "0" : result.Code;
                        integrationResult.Message = result.Message;
                        integrationResult.Result = result.Result != null ? result.Result.ToString() : "";
                        integrationResult.Errors = result.Errors;
                        integrationResult.Status = result.Status;
                        integrationResult.TotalRecords = result.TotalRecords;
                        return integrationResult;
                    }
                    // MappingJson, when present, becomes the alias map given to BuildRequest and
                    // later cached; an empty value leaves it null.
                    var aliasNames = !string.IsNullOrEmpty(dataapiInfo.Result.MappingJson) ? Ellano.Core.Helpers.JsonHelper.DeserializeJson(dataapiInfo.Result.MappingJson, typeof(Dictionary<string, object>), null) as Dictionary<string, object> : null;
                    // ExecutionTypeId 1 invokes a method on a class by reflection, while 2 and 6
                    // run a report.
                    if (dataapiInfo.Result.ExecutionTypeId == 1)
                    {
                        if (dataapiInfo.Result.ApiTypeId == 1)
                        {
                            var urlInfo = new UrlOptions
                            {
                                PackageName = options.PackageName,
                                AppName = options.AppName,
                                ModuleName = options.ModuleName,
                                MethodName = options.MethodName,
                                Parameters = options.Parameters,
                                RequestTypeId = options.RequestTypeId,
                                HasIdValue = options.HasIdValue,
                                TenantId = request.Identity.TenantId,
                                DataApiId = dataapiInfo.Result.DataApiId
                            };
                            // Only ApiTypeId 1 definitions are registered for the fast lookup
                            // above. An entry is added at most once per tenant, API id, names,
                            // request type and id flag, and parameters are not part of this
                            // duplicate check.
                            lock (_urlList)
                            {
                                if (!_urlList.Any(a => a.TenantId == urlInfo.TenantId && a.DataApiId == urlInfo.DataApiId && a.PackageName == urlInfo.PackageName && a.AppName == urlInfo.AppName && a.ModuleName == urlInfo.ModuleName && a.MethodName == urlInfo.MethodName && a.RequestTypeId == urlInfo.RequestTypeId && a.HasIdValue == urlInfo.HasIdValue))
                                    _urlList.Add(urlInfo);
                            }
                        }
                        // Type.GetType returns null when SystemName cannot be resolved, which
                        // becomes a File Not Found response. Activator.CreateInstance then needs a
                        // public parameterless constructor.
                        var constructed = Type.GetType(dataapiInfo.Result.SystemName);
                        if (constructed == null)
                        {
                            return SelectResponse.CreateErrorResponse("417", "File Not Found - " + dataapiInfo.Result.SystemName);
                        }
                        object o = Activator.CreateInstance(constructed);
                        var objGetargs = new List<object>
                        {
                            selectRequest
                        };

                        var paramTypes = new List<Type> { typeof(SelectRequest) };
                       
                        // The definition's ParamTypes JSON is read as a string-to-string map and
                        // handed to BuildRequest as DataTypes.
                        var dataTypes = Ellano.Core.Helpers.JsonHelper.DeserializeJson(dataapiInfo.Result.ParamTypes, typeof(Dictionary<string, string>), null);
                        
                        var dataRequest = new Requests.DataApiOptions()
                        {
                            AliasNames = aliasNames,
                            DataTypes = dataTypes,
                            RequestParameters = objGetargs,
                            Get_Options = options,
                            ParamTypes = paramTypes
                        };
                        var buildDataRes = await BuildRequest(selectRequest, dataRequest);
                        if (buildDataRes.Status == ResponseStatus.Error)
                        {
                            return SelectResponse.CreateErrorResponse("417", "Invalid Parameters");
                        }
                        var buildData = buildDataRes.Result;
                        startticks = DateTime.Now.Ticks;
                        MethodInfo methodInfo = o.GetType().GetMethod(dataapiInfo.Result.MethodFullName, buildData.ParamTypes.ToArray());
                        if (methodInfo == null)
                        {
                            return SelectResponse.CreateErrorResponse("417", dataapiInfo.Result.MethodFullName + " - Method Not Found");
                        }
                        if (dataapiInfo.Result.IsAsync)
                        {
                            Task task = (Task)methodInfo.Invoke(o, buildData.RequestParameters.ToArray());
                            await task.ConfigureAwait(false);
                            PropertyInfo resultProperty = task.GetType().GetProperty("Result");
                            result = resultProperty.GetValue(task);
                        }
                        else
                            result = methodInfo.Invoke(o, buildData.RequestParameters.ToArray());

                        dataApiLogReq.RefColumnValue4 = TimeSpan.FromTicks(DateTime.Now.Ticks - startticks).ToString();

                        // The built options are completed with the definition's metadata and the
                        // created instance, so a later cache hit has everything needed to invoke
                        // without reloading or recreating anything.
                        buildData.MethodFullName = dataapiInfo.Result.MethodFullName;
                        buildData.RequestTypeId = options.RequestTypeId;
                        buildData.TenantId = request.Identity.TenantId;
                        buildData.ApiName = dataapiInfo.Result.ApiName;
                        buildData.EnableLog = dataapiInfo.Result.EnableLog;
                        buildData.ApiTypeId = dataapiInfo.Result.ApiTypeId;
                        buildData.DataApiId = dataapiInfo.Result.DataApiId;
                        buildData.IsAsync = dataapiInfo.Result.IsAsync;
                        buildData.AliasNames = aliasNames;
                        buildData.DataTypes = dataTypes;
                        buildData.ParamTypes = paramTypes;
                        buildData.Constructor = o;
                        // Integration calls never populate the cache, and an existing entry for
                        // the key is left in place rather than replaced.
                        if (options.IsIntegration == false)
                        {
                            var key = new CacheKey
                            {
                                Id = dataapiInfo.Result.DataApiId.ToString(),
                                UniqueKey = Variables.CacheUniqueKey,
                                TenantId = request.Identity != null ? request.Identity.TenantId : 0
                            };
                            var hasDataApi = _cacheHelper.IsInCache(key);
                            if (!hasDataApi)
                                _cacheHelper.Set(key, buildData);
                        }
                    }
                    else if (dataapiInfo.Result.ExecutionTypeId == 2 || dataapiInfo.Result.ExecutionTypeId == 6)
                    {
                       
                        // A static filter given in the options is used as is. Otherwise each
                        // {name} placeholder in the definition's filter is replaced by the
                        // matching parameter value, so "CustomerId = {id}" with id 42 becomes
                        // "CustomerId = 42". A blank stored filter becomes null.
                        string staticFilter = string.Empty;
                        if (!string.IsNullOrEmpty(options.StaticFilter))
                        {
                            staticFilter = options.StaticFilter;
                        }
                        else
                        {
                            staticFilter = dataapiInfo.Result.StaticFilter;
                            if (string.IsNullOrWhiteSpace(staticFilter))
                                staticFilter = null;
                            else if (options.Parameters != null)
                            {
                                foreach (KeyValuePair<string, object> parameter in options.Parameters)
                                {
                                    staticFilter = staticFilter.Replace("{" + parameter.Key + "}", parameter.Value.ToString());
                                }
                            }
                        }
                        var _reportManager = DependencyConfig.Resolve<IReportManager>();
                        // The report id comes from the definition's IdValue, converted to a long.
                        var reportReq = new ReportViewer
                        {
                            ReportId = Convert.ToInt64(dataapiInfo.Result.IdValue),
                            StaticFilter = staticFilter,
                            IsJson = true
                        };
                        if (options.Parameters != null)
                        {
                            // Paging is applied only when both index and rows are supplied; either
                            // one alone is ignored.
                            if (options.Parameters.ContainsKey("index") && options.Parameters.ContainsKey("rows"))
                            {
                                reportReq.page = Convert.ToInt32(options.Parameters["index"]);
                                reportReq.pageSize = Convert.ToInt32(options.Parameters["rows"]);
                            }
                        }
                        // The default return type is written back into the options object the
                        // caller passed in, so it stays set after this call.
                        if (string.IsNullOrEmpty(options.ReturnType) == true)
                            options.ReturnType = "JSONarray";
                        reportReq.IsStaticReport = true;
                        reportReq.IsEnableCount = true;

                        dynamic response;
                        // Type 2 goes through GetReportAsync with the paging settings. Type 6 goes
                        // through GetReportjsonAsync, which receives only the id, filter and
                        // return type.
                        if (dataapiInfo.Result.ExecutionTypeId == 2)
                        {
                            response = await _reportManager.GetReportAsync(actionRequest, reportReq);
                        }
                        else
                        {
                            response = await _reportManager.GetReportjsonAsync(selectRequest, reportReq.ReportId, reportReq.StaticFilter, options.ReturnType);
                        }
                        var reportResult = new SelectResponse();
                        reportResult.Code = string.IsNullOrEmpty(response.Code) ? "0" : response.Code;
                        reportResult.Message = response.Message;
                        reportResult.Result = response.Result != null ? response.Result.ToString() : "";
                        reportResult.Errors = response.Errors;
                        reportResult.Status = response.Status;
                        reportResult.TotalRecords = response.TotalRecords;
                        // StatusCode 2 marks a failed response in the log; 0 was set earlier for
                        // the normal case.
                        if (reportResult.Status == ResponseStatus.Error)
                            dataApiLogReq.StatusCode = 2;
                        if (enableLog)
                            dataApiLogReq.ResponseObject = reportResult.Result;
                        return reportResult;
                    }
                }
                // The reflection paths end here. The dynamic result must expose Code, Message,
                // Result, Errors, Status and TotalRecords, or run-time binding throws and the
                // catch block answers. An empty Code is reported as "0".
                var responseResult = new SelectResponse();
                responseResult.Code = string.IsNullOrEmpty(result.Code) ? "0" : result.Code;
                responseResult.Message = result.Message;
                // Unlike the integration and report paths, which use ToString, the payload here is
                // serialized with _GetSerializedData.
                responseResult.Result = result.Result != null ? _GetSerializedData(result.Result) : "";
                responseResult.Errors = result.Errors;
                responseResult.Status = result.Status;
                responseResult.TotalRecords = result.TotalRecords;
                if (responseResult.Status == ResponseStatus.Error)
                    dataApiLogReq.StatusCode = 2;
                if (enableLog)
                    dataApiLogReq.ResponseObject = responseResult.Result;

                return responseResult;
            }
            catch (Exception ex)
            {
                // Integration callers receive the exception itself. The finally block still runs
                // first and saves the log if logging was already on.
                if (isIntegration == true)
                    throw;
                // Every other failure is logged, even when logging was off for this API.
                enableLog = true;
                if (startticks != 0)
                    dataApiLogReq.RefColumnValue4 = TimeSpan.FromTicks(DateTime.Now.Ticks - startticks).ToString();
                dataApiLogReq.ExceptionMessage = ex.Message;
                // The inner exception is preferred because MethodInfo.Invoke wraps exceptions
                // thrown by the target in a TargetInvocationException, whose own trace would only
                // show the reflection call.
                dataApiLogReq.StackTrace = ex.InnerException == null ? ex.StackTrace : ex.InnerException.StackTrace;
                dataApiLogReq.InnerException = ex.InnerException == null ? "" : ex.InnerException.Message;
                // The error code is derived from the class name, the current method name and the
                // exception message.
                dataApiLogReq.ErrorCode = GetErrorCode(this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message);
                dataApiLogReq.StatusCode = 2;
                return SelectResponse.CreateErrorResponse("417", ex.Message);
            }
            finally
            {
                var dataApiLogResult = new ActionResponse();
                if (enableLog)
                {
                    // Measuring from tstartticks here covers every path inside try, including
                    // early returns and caught exceptions, because finally runs on all of them.
                    dataApiLogReq.RefColumnValue3 = TimeSpan.FromTicks(DateTime.Now.Ticks - tstartticks).ToString();
                    dataApiLogResult = await SaveDataApiLogAsync(actionRequest, dataApiLogReq);
                }
            }
        }
    }
}
