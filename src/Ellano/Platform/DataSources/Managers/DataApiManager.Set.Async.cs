/*
 * Runs a configured data API for an ActionRequest and records one log entry for the call. SetAsync
 * first resolves the optional source and, for the savedynform method, the form's primary key
 * value. It then either reuses cached invocation options found through the shared _urlList, or
 * loads the DataApi definition and branches on it: integrator service, a reflective call of a
 * named class method, a report query, or a dynamic form save. Reflective calls with ApiTypeId 1
 * add their URL to _urlList and cache their options, so later matching URLs skip the DataApi
 * lookup. Exceptions roll back the request transaction, and the finally block saves the log with
 * the total and invocation durations.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Configurations;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Integrations.Managers;
using Ellano.Platform.Integrations.Requests;
using Ellano.Platform.Managers;
using Ellano.Security.Principal;

using DataApi = Ellano.Platform.DataSources.Infos.DataApi;
using DataApiLog = Ellano.Platform.DataSources.Requests.DataApiLog;
using UrlOptions = Ellano.Platform.DataSources.Infos.UrlOptions;

namespace Ellano.Platform.DataSources.Managers
{
    /*
     DataApiManager class have methods to execute APIs
     */
    internal partial class DataApiManager : BaseManager, IDataApiManager
    {

        /// <summary>
        /// Execute the Dataapi by Parameters
        /// </summary>
        /// <param name="request">Action Request</param>
        /// <param name="options">Api Options</param>
        /// <returns>Action Response</returns>
        public async Task<ActionResponse> SetAsync(ActionRequest request, Set_ApiOptions options)
        {
            // This check sits before the try block, so this rejection never reaches the finally
            // block and is never logged.
            if (request.Identity == null)
                return ActionResponse.CreateErrorResponse("417", "User Authentication Failed");
            // enableLog starts false and becomes true when any of these holds: an integration call
            // asks for it, the DataApi has EnableLog set, a dynamic form save runs, or an
            // exception is caught. The finally block also logs when request logging is enabled
            // globally.
            bool enableLog = false;
            long sourceSystemDuration = 0;
            // Start of the whole call, in 100 ns ticks. The finally block turns the elapsed ticks
            // into RefColumnValue3. For example, a difference of 15,000,000 ticks is stored as
            // "00:00:01.5000000".
            var duration = DateTime.Now.Ticks;
            bool isDynFormCalled = false;
            var isIntegrationType = options.IsIntegration;
            if (isIntegrationType) enableLog = options.EnableApiLog;
            // The log entry is filled in step by step along every branch and saved in the finally
            // block. RequestObject holds Data if it is present, otherwise ListData, otherwise
            // null. RefColumnName4 labels RefColumnValue4, which holds the time spent only in the
            // invoked method.
            DataApiLog apilog = new DataApiLog()
            {
                RequestUrl = options.RequestUrl,
                RequestObject = options.Data == null ? (options.ListData == null ? null : JsonSerializer.Serialize(options.ListData)) : JsonSerializer.Serialize(options.Data),
                IdValue = options.IdValue,
                Parameters = (options.Parameters == null ? "" : JsonSerializer.Serialize(options.Parameters)),
                RefId = options.RefId,
                DataApiLogId = options.DataApiLogId,
                RemotePkId = options.RemotePkId,
                IsRefresh = options.IsRefresh,
                IsQueueable = options.IsQueue,
                SourceName = options.SourceName,
                RefColumnName4 = "Duration"
            };
            // Item logging follows the caller's option here, but the savedynform branch below
            // forces it on.
            apilog.EnableApiItemLog = options.EnableApiLog;
            try
            {
                dynamic res = null;
                IAppIdentity identity = request.Identity == null ? new AppIdentity("", 0) : request.Identity;
                SelectRequest req2 = SelectRequest.FromRequest(request);
                IFormManager formManager = DependencyConfig.Resolve<IFormManager>();
                // A named source must exist. Its SourceId is written into the request's identity,
                // so every later call that receives this request sees that source.
                if (!string.IsNullOrEmpty(options.SourceName))
                {
                    ISourceManager sourceManager = DependencyConfig.Resolve<ISourceManager>();
                    var sourceRes = await sourceManager.GetSourceAsync(req2, options.SourceName);
                    if (sourceRes.Result == null)
                    {
                        return ActionResponse.CreateErrorResponse("417", "Source not found");
                    }
                    request.Identity.SourceId = sourceRes.Result.SourceId;
                    sourceManager = null;
                    sourceRes = null;
                }
                // For savedynform, IdValue is the form id. A null or "0" IdValue converts to 0 and
                // is rejected before any lookup.
                if (options.MethodName == "savedynform")
                {
                    apilog.EnableApiItemLog = true;
                    isDynFormCalled = true;
                    var formid = Convert.ToInt64(options.IdValue);
                    if (formid == 0)
                    {
                        return ActionResponse.CreateErrorResponse("417", "Form Not Found !");
                    }
                    else
                    {
                        var formres = await formManager.GetFormAsync(req2, formid);
                        var form = formres.Result;
                        if (form == null) return ActionResponse.CreateErrorResponse("417", "Form Not Found !");
                        else
                        {
                            // The value in Data under the form's primary key column becomes the
                            // log's RefId. A value that does not parse as a long leaves RefId at
                            // 0.
                            var pkcolumn = form.PrimaryKeyColumn;
                            IDictionary<string, object> nameorids = options.Data;
                            if (nameorids.ContainsKey(pkcolumn))
                            {
                                long refid_value = 0;
                                var rid = nameorids[form.PrimaryKeyColumn].ToString();
                                long.TryParse(rid, out refid_value);
                                apilog.RefId = refid_value;
                                rid = null;
                            }
                            formres = null;
                            form = null;
                            pkcolumn = null;
                            nameorids = null;
                        }
                    }

                }
                UrlOptions urltemplate;
                // _urlList is shared across calls, so reads and writes to it are done under this
                // lock. Only entries with RequestTypeId 3 are matched against the request URL for
                // the caller's tenant.
                lock (_urlList)
                    urltemplate = _urlList.Where(a => a.RequestTypeId == 3).ToList().FirstOrDefault(a => a.CheckUrl(options.RequestUrl, request.Identity.TenantId));
                Infos.DataApiOptions dapiOption = null;
                if (urltemplate != null)
                {
                    // The cache key is the DataApiId plus the tenant. This is the same key that
                    // the reflective branch uses when it stores its options, which is what makes
                    // this fast path work.
                    var cacheKey = new CacheKey()
                    {
                        Id = urltemplate.DataApiId.ToString(),
                        UniqueKey = Resources.Variables.CacheUniqueKey,
                        TenantId = request.Identity.TenantId
                    };
                    var isInCacahe = _cacheHelper.IsInCache(cacheKey);
                    if (isInCacahe) dapiOption = _cacheHelper.Get<Infos.DataApiOptions>(cacheKey);
                    cacheKey = null;
                }
                // Fast path: the options cached by an earlier reflective call already hold the
                // instance, the method name and the alias and type maps. Only the parameters are
                // rebuilt here, and the DataApi definition is not loaded.
                if (dapiOption != null)
                {
                    if (dapiOption.EnableLog) enableLog = true;
                    apilog.DataApiId = dapiOption.DataApiId;
                    apilog.ApiName = dapiOption.ApiName;
                    apilog.StatusCode = 0;
                    apilog.RequestUrl = options.RequestUrl;
                    apilog.ApiTypeId = dapiOption.ApiTypeId;
                    apilog.RequestTypeId = options.RequestTypeId;
                    Requests.DataApiOptions dopt = new Requests.DataApiOptions()
                    {
                        RequestParameters = new List<object>() { request },
                        ParamTypes = new List<Type>() { typeof(ActionRequest) },
                        Set_Options = options,
                        AliasNames = dapiOption.AliasNames,
                        DataTypes = dapiOption.DataTypes
                    };
                    // BuildRequest turns the request and options into the argument values and
                    // their types. The types select the method overload by signature below.
                    var resDapiopt = await BuildRequest(req2, dopt);
                    if (resDapiopt.Status == ResponseStatus.Failed) return ActionResponse.CreateErrorResponse("417", "Invalid Parameters");
                    else
                    {
                        var dapiinfores = resDapiopt.Result;
                        // The invocation timer starts here. It stays 0 until this point, which
                        // lets the catch block tell whether the method was ever reached.
                        sourceSystemDuration = DateTime.Now.Ticks;
                        // Constructor holds the object instance that was created and cached by the
                        // reflective branch. The method is looked up on that object's runtime
                        // type.
                        var methodInfo = dapiOption.Constructor.GetType().GetMethod(dapiOption.MethodFullName, dapiinfores.ParamTypes.ToArray());
                        if (methodInfo == null) return ActionResponse.CreateErrorResponse("417", dapiOption.MethodFullName + " - Method Not Found");
                        else
                        {
                            if (dapiOption.IsAsync)
                            {
                                // An async target returns a Task whose result type is not known
                                // here. The method is awaited first, and then its Result property
                                // is read by reflection.
                                var task = (Task)methodInfo.Invoke(dapiOption.Constructor, dapiinfores.RequestParameters.ToArray());
                                await task.ConfigureAwait(false);
                                var resultProperty = task.GetType().GetProperty("Result");
                                res = resultProperty.GetValue(task);
                                task = null;
                                resultProperty = null;
                            }
                            else
                                res = methodInfo.Invoke(dapiOption.Constructor, dapiinfores.RequestParameters.ToArray());
                            apilog.RefColumnValue4 = (TimeSpan.FromTicks(DateTime.Now.Ticks - sourceSystemDuration)).ToString();
                        }
                        dopt = null;
                        dapiinfores = null;
                        resDapiopt = null;
                        methodInfo = null;
                    }
                }
                else
                {
                    SelectResponse<DataApi> Dresponse = new SelectResponse<DataApi>();
                    // A known DataApiId is loaded directly. Otherwise the DataApi is matched by
                    // package, app, module, method, parameters, request type and whether an id
                    // value is present.
                    if (options.DataApiId != 0)
                    {
                        var seldapi = await GetDataApiAsync(req2, options.DataApiId);
                        Dresponse = seldapi;
                    }
                    else
                    {
                        var seldapi = await GetDataApiAsync(req2, options.PackageName, options.AppName, options.ModuleName, options.MethodName, options.Parameters, options.RequestTypeId, options.HasIdValue);
                        Dresponse = seldapi;
                    }
                    if (Dresponse.Result == null)
                    {
                        return ActionResponse.CreateErrorResponse("417", "DataApi Not Found");
                    }
                    else
                    {
                        if (Dresponse.Result.EnableLog) enableLog = true;
                        apilog.DataApiId = Dresponse.Result.DataApiId;
                        apilog.ApiName = Dresponse.Result.ApiName;
                        apilog.StatusCode = 0;
                        apilog.RequestObject = (options.Data == null ? (options.ListData == null ? null : JsonSerializer.Serialize(options.ListData)) : JsonSerializer.Serialize(options.Data));
                        apilog.ApiTypeId = Dresponse.Result.ApiTypeId;
                        apilog.RequestTypeId = options.RequestTypeId;
                        // Integrator APIs, when this call is not itself an integration call, are
                        // handed off whole to the integrator manager. Its response is returned
                        // unchanged, without the wrapping done at the end of the method, and the
                        // log is still saved by the finally block.
                        if (Dresponse.Result.ApiTypeId == 2 && !options.IsIntegration)
                        {
                            var intSer = DependencyConfig.Resolve<IIntegratorManager>();
                            var intServe = new ExecuteService
                            {
                                Set_Options = options,
                                DataApiInfo = Dresponse.Result,
                                RequestUrl = options.RequestUrl
                            };
                            var int_result = await intSer.ExecuteIntegratorServiceAsync(request, intServe);
                            res = int_result;
                            apilog.ResponseObject = JsonSerializer.Serialize(res);
                            return res;
                        }
                        else
                        {
                            string fromUrl = Dresponse.Result.FromUrl;
                            // MappingJson, when present, is a column alias map. It feeds the
                            // reflective call and the dynamic form mapping below.
                            Dictionary<string, object> columnsOut = string.IsNullOrEmpty(Dresponse.Result.MappingJson) ? null : JsonHelper.DeserializeJson(Dresponse.Result.MappingJson, typeof(Dictionary<string, object>)) as Dictionary<string, object>;

                            // ExecutionTypeId chooses the execution: 1 calls a .NET method by
                            // reflection, 2 runs a report, and 3 saves a dynamic form.
                            if (Dresponse.Result.ExecutionTypeId == 1)
                            {
                                if (Dresponse.Result.ApiTypeId == 1)
                                {
                                    var url = new UrlOptions()
                                    {
                                        TenantId = request.Identity.TenantId,
                                        PackageName = options.PackageName,
                                        AppName = options.AppName,
                                        ModuleName = options.ModuleName,
                                        MethodName = options.MethodName,
                                        Parameters = options.Parameters,
                                        RequestTypeId = options.RequestTypeId,
                                        HasIdValue = options.HasIdValue,
                                        DataApiId = Dresponse.Result.DataApiId,
                                    };
                                    // The URL is added at most once per matching tenant, DataApi,
                                    // route and request type, so repeated calls do not grow the
                                    // list.
                                    lock (_urlList)
                                    {
                                        if (!_urlList.Any(a => a.TenantId == url.TenantId && a.DataApiId == url.DataApiId && a.PackageName == url.PackageName && a.AppName == url.AppName && a.ModuleName == url.ModuleName && a.MethodName == url.MethodName && a.RequestTypeId == url.RequestTypeId && a.HasIdValue == url.HasIdValue))
                                            _urlList.Add(url);
                                    }
                                    url = null;
                                }

                                // SystemName must resolve with Type.GetType, and
                                // Activator.CreateInstance needs a public parameterless
                                // constructor. Each call on this branch creates a new instance.
                                var type = System.Type.GetType(Dresponse.Result.SystemName);
                                if (type == null) return ActionResponse.CreateErrorResponse("417", "File Not Found - " + Dresponse.Result.SystemName);
                                else
                                {
                                    var obj = Activator.CreateInstance(type);
                                    var requestObjects = new List<object>() { request };
                                    List<Type> paramTypes = new List<Type>() { typeof(ActionRequest) };
                                    string dataTypesString = Dresponse.Result.ParamTypes;
                                    // ParamTypes is a JSON object that maps parameter names to
                                    // type names. BuildRequest uses it together with the alias map
                                    // to produce the typed arguments.
                                    Dictionary<string, string> dataTypes = (Dictionary<string, string>)JsonHelper.DeserializeJson(dataTypesString, typeof(Dictionary<string, string>));
                                    Requests.DataApiOptions dataApiOptions = new Requests.DataApiOptions()
                                    {
                                        AliasNames = columnsOut,
                                        DataTypes = dataTypes,
                                        RequestParameters = requestObjects,
                                        Set_Options = options,
                                        ParamTypes = paramTypes,
                                    };
                                    var resDapiopt = await BuildRequest(req2, dataApiOptions);
                                    if (resDapiopt.Status == ResponseStatus.Failed) return ActionResponse.CreateErrorResponse("417", "Invalid Parameters");
                                    else
                                    {
                                        var dapiinfores = resDapiopt.Result;
                                        sourceSystemDuration = DateTime.Now.Ticks;

                                        var methodInfo = obj.GetType().GetMethod(Dresponse.Result.MethodFullName, dapiinfores.ParamTypes.ToArray());
                                        if (methodInfo == null) return ActionResponse.CreateErrorResponse("417", Dresponse.Result.MethodFullName + " - Method Not Found");
                                        else
                                        {
                                            if (Dresponse.Result.IsAsync)
                                            {
                                                var task = (Task)methodInfo.Invoke(obj, dapiinfores.RequestParameters.ToArray());
                                                await task.ConfigureAwait(false);
                                                var resultProperty = task.GetType().GetProperty("Result");
                                                res = resultProperty.GetValue(task);
                                                task = null;
                                                resultProperty = null;
                                            }
                                            else
                                                res = methodInfo.Invoke(obj, dapiinfores.RequestParameters.ToArray());
                                            apilog.RefColumnValue4 = (TimeSpan.FromTicks(DateTime.Now.Ticks - sourceSystemDuration)).ToString();
                                            // The options built for this call are reused as the
                                            // cache entry. The instance is kept as Constructor,
                                            // and RequestParameters is cleared so that no
                                            // per-request values are stored. The fast path
                                            // rebuilds the parameters through BuildRequest.
                                            dapiinfores.MethodFullName = Dresponse.Result.MethodFullName;
                                            dapiinfores.RequestTypeId = options.RequestTypeId;
                                            dapiinfores.TenantId = request.Identity.TenantId;
                                            dapiinfores.ApiName = Dresponse.Result.ApiName;
                                            dapiinfores.EnableLog = Dresponse.Result.EnableLog;
                                            dapiinfores.ApiTypeId = Dresponse.Result.ApiTypeId;
                                            dapiinfores.DataApiId = Dresponse.Result.DataApiId;
                                            dapiinfores.AliasNames = columnsOut;
                                            dapiinfores.DataTypes = dataTypes;
                                            dapiinfores.ParamTypes = paramTypes;
                                            dapiinfores.Constructor = obj;
                                            dapiinfores.RequestParameters = null;
                                            dapiinfores.ParamTypes = null;
                                            dapiinfores.IsAsync = Dresponse.Result.IsAsync;
                                            // Integration calls never populate the cache. An
                                            // existing entry is not overwritten.
                                            if (!options.IsIntegration)
                                            {
                                                var cacheKey = new CacheKey()
                                                {
                                                    Id = Dresponse.Result.DataApiId.ToString(),
                                                    UniqueKey = Resources.Variables.CacheUniqueKey,
                                                    TenantId = request.Identity.TenantId
                                                };
                                                bool isInCacahe = _cacheHelper.IsInCache(cacheKey);
                                                if (!isInCacahe) _cacheHelper.Set(cacheKey, dapiinfores);
                                                cacheKey = null;
                                            }
                                        }
                                        type = null;
                                        obj = null;
                                        requestObjects = null;
                                        paramTypes = null;
                                        dataTypesString = null;
                                        dataTypes = null;
                                        dataApiOptions = null;
                                        resDapiopt = null;
                                        dapiinfores = null;
                                        methodInfo = null;
                                    }
                                }
                            }
                            else if (Dresponse.Result.ExecutionTypeId == 2)
                            {
                                // A caller-supplied StaticFilter is used as it is. Otherwise the
                                // DataApi's filter is treated as a template: [Key] is replaced
                                // from Data and {Key} from Parameters. For example, "Id =
                                // [OrderId] and T = {T}" with OrderId 42 and T 7 becomes "Id = 42
                                // and T = 7". A null filter stays null.
                                var sendFilter = !String.IsNullOrEmpty(options.StaticFilter) ? options.StaticFilter : Dresponse.Result.StaticFilter;
                                if (string.IsNullOrEmpty(options.StaticFilter) && options.Data != null)
                                    foreach (var item in options.Data)
                                        sendFilter = (sendFilter?.Replace(("[" + item.Key + "]"), Convert.ToString(item.Value)));

                                if (string.IsNullOrEmpty(options.StaticFilter) && options.Parameters != null)
                                    foreach (var item in options.Parameters)
                                        sendFilter = (sendFilter?.Replace(("{" + item.Key + "}"), Convert.ToString(item.Value)));

                                IReportManager reportManager = DependencyConfig.Resolve<IReportManager>();
                                ReportViewer reportViewer = new ReportViewer()
                                {
                                    ReportId = Convert.ToInt64(Dresponse.Result.IdValue),
                                    StaticFilter = sendFilter
                                };
                                // Sets a default on the caller's options object itself, so the
                                // change remains visible after this call.
                                if (String.IsNullOrEmpty(options.ReturnType)) options.ReturnType = "JSONarray";
                                var jres = await reportManager.GetReportjsonAsync(req2, reportViewer.ReportId, reportViewer.StaticFilter, options.ReturnType);
                                res = jres;
                                // Report results are returned as they are, while the final
                                // wrapping below serializes Result into a JSON string. Code
                                // defaults to "0" when empty.
                                ActionResponse reportResponse = new ActionResponse();
                                reportResponse.Code = string.IsNullOrEmpty(res.Code) ? "0" : res.Code;
                                reportResponse.Message = res.Message;
                                reportResponse.Result = res.Result;
                                reportResponse.Errors = res.Errors;
                                reportResponse.Status = res.Status;
                                return reportResponse;
                            }
                            else if (Dresponse.Result.ExecutionTypeId == 3)
                            {
                                dynamic repObj = new ExpandoObject();
                                var taskid = Convert.ToInt64(Dresponse.Result.IdValue);
                                // With a mapping, the incoming Data is compared against the alias
                                // map and rebuilt as an ExpandoObject for the form save. A failed
                                // comparison is logged and its response is returned directly.
                                // Without a mapping, an empty object is saved.
                                if (columnsOut != null)
                                {
                                    Dictionary<string, object> columns = string.IsNullOrEmpty(Dresponse.Result.MappingJson) ? null : JsonHelper.DeserializeJson(Dresponse.Result.MappingJson, typeof(Dictionary<string, object>)) as Dictionary<string, object>;
                                    IDictionary<string, object> values = options.Data;
                                    IProviderManager ipm = DependencyConfig.Resolve<IProviderManager>();
                                    var parseResult = ipm.CompareJson(values, columnsOut, columns);
                                    if (parseResult.Status == ResponseStatus.Success) repObj = JsonHelper.DeserializeJson(parseResult.Result.ToString(), typeof(ExpandoObject));
                                    else
                                    {
                                        apilog.ResponseObject = JsonSerializer.Serialize(parseResult);
                                        apilog.StatusCode = (int)ResponseStatus.Failed;
                                        apilog.ExceptionMessage = parseResult.Message;
                                        return parseResult;
                                    }
                                    columns = null;
                                    values = null;
                                    ipm = null;
                                    parseResult = null;
                                }
                                // IdValue is the form id for the save. The returned Result is
                                // recorded as the log's PkId, or 0 when it is null.
                                res = await formManager.SaveDynFormAsync(request, taskid, repObj);
                                enableLog = true;
                                apilog.PkId = res.Result == null ? 0 : res.Result;
                                repObj = null;
                            }
                            fromUrl = null;
                            columnsOut = null;
                            Dresponse = null;
                        }
                    }
                }
                // Every non-returning branch ends here. The dynamic result is copied into an
                // ActionResponse, with Code defaulting to "0" and Result serialized to a JSON
                // string, so callers always receive text in Result.
                ActionResponse response = new ActionResponse();
                response.Code = string.IsNullOrEmpty(res.Code) ? "0" : res.Code;
                response.Message = res.Message;
                response.Result = res.Result == null ? null : JsonSerializer.Serialize(res.Result);
                response.Errors = res.Errors;
                response.Status = res.Status;
                response.TotalRecords = res.TotalRecords;
                if (response.Status == ResponseStatus.Failed)
                    apilog.StatusCode = (int)ResponseStatus.Failed;
                if (enableLog)
                {
                    apilog.ResponseObject = JsonSerializer.Serialize(response);
                }
                // For savedynform, the saved record's key returned in Result is logged as PkId.
                if (isDynFormCalled)
                {
                    apilog.PkId = res.Result == null ? 0 : res.Result;
                }
                return response;
            }
            catch (Exception ex)
            {
                // Any work started on the request's transaction is rolled back. An error response
                // with code 417 is returned instead of rethrowing.
                await request.RollbackTransactionAsync();
                enableLog = true;
                // The invocation time is recorded only if the timer was started, meaning the
                // failure happened during or after the method call.
                if (sourceSystemDuration != 0)
                    apilog.RefColumnValue4 = (TimeSpan.FromTicks(DateTime.Now.Ticks - sourceSystemDuration)).ToString();
                apilog.ExceptionMessage = ex.Message;
                // The inner exception's stack trace and message are preferred when there is one,
                // since reflective invocation wraps errors thrown by the target.
                apilog.StackTrace = ex.InnerException == null ? ex.StackTrace : ex.InnerException.StackTrace;
                apilog.InnerException = ex.InnerException == null ? "" : ex.InnerException.Message;
                apilog.ErrorCode = GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message);
                apilog.StatusCode = (int)ResponseStatus.Failed;
                return ActionResponse.CreateErrorResponse("417", ex.Message);
            }
            finally
            {
                // Runs on every return inside the try, early error returns included, as well as on
                // exceptions. The entry is saved only when logging was enabled along the way or
                // globally.
                if (enableLog || ConfigurationRegistry.IsRequestLogEnabled())
                {
                    apilog.RefColumnValue3 = (TimeSpan.FromTicks(DateTime.Now.Ticks - duration)).ToString();
                    var resp = await SaveDataApiLogAsync(request, apilog);
                }
            }
        }
    }
}
