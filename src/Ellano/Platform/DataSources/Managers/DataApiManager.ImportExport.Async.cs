/*
 * Handles deleting table rows, exporting and importing data API definitions as XML, looking up and
 * saving URL options, and two maintenance helpers. Export runs ExportAsync into
 * ExportDataApiAsync, which reads a stored data API and its installed app and, for report or form
 * execution types, embeds that report or form export; the result is XML-serialized. Import reads
 * that XML back and passes it to the three-argument ImportAsync, which resolves the app, report,
 * form or method provider by unique id (importing a missing report or form), then saves inside a
 * transaction. Delete and import commit or roll back only when requestTrans.StartedLocal is set,
 * leaving a caller's outer transaction to the caller.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Common.Enums;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Entities;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Entities;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;

namespace Ellano.Platform.DataSources.Managers
{
    internal partial class DataApiManager : BaseManager, IDataApiManager
    {
        [ActionMethod(ApiName = "Dynamic Delete", AppName = "platform", ModuleName = "dataapis", UniqueName = "ellano_platform_dataapis_dynamicdelete",
                      Description = "To Delete table data",  MethodName = "dynamicdelete", PackageName = "ellano")]
        public async Task<ActionResponse> DeleteAsync(Data.ActionRequest request, Requests.DeleteApiOptions options)
        {
            // StartedLocal tells whether this call opened the transaction; each commit and
            // rollback below is guarded by it so a transaction owned by the caller is not ended
            // here.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    object id = null;
                    // DataType is compared after ToLower, so "Int64" and "int64" both work; for
                    // DataType "Int64" and Id "42" the id becomes the long 42. Any other DataType
                    // leaves id null, and a non-numeric Id makes Convert throw, which the catch
                    // below turns into an error response.
                    if (options.DataType.ToLower() == "int64")
                        id = Convert.ToInt64(options.Id.ToString());
                    else if (options.DataType.ToLower() == "int32")
                        id = Convert.ToInt32(options.Id.ToString());
                    else if (options.DataType.ToLower() == "string")
                        id = options.Id.ToString();
                    Data.EntityOptions entityOptions = new EntityOptions
                    {
                        Id = id,
                        PkColumn = options.PkColumn,
                        TableName = options.TableName,
                    };
                    // The repository deletes the row of TableName whose PkColumn equals the
                    // converted id.
                    var deleteRes = await _repository.DeleteAsync(request, entityOptions);
                    // A repository error undoes the transaction and returns the repository's
                    // message instead of throwing.
                    if (deleteRes.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return Data.ActionResponse.CreateErrorResponse("Error", deleteRes.Message);
                    }
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    return Data.ActionResponse.CreateSuccessResponse("Record Deleted", deleteRes.Message);
                }
                catch (Exception ex)
                {
                    // Every exception in the block, including id conversion failures, ends here as
                    // an error response carrying the exception message.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return Data.ActionResponse.CreateErrorResponse("Error", ex.Message);
                }
            }
        }

        [SelectMethod(ApiName = "Export DataApis", AppName = "platform", UniqueName = "ellano_platform_dataapis_export", Description = "To Export DataApis Data", MethodName = "export", ModuleName = "dataapis", PackageName = "ellano", HasIdValue = true)]
        public async Task<Data.SelectResponse> ExportAsync(Data.SelectRequest srequest, long DataApiId)
        {
            // Builds the portable export object, including any embedded report or form.
            Ellano.Platform.DataSources.Providers.DataApi dataApi = await ExportDataApiAsync(srequest, DataApiId);
            string xmlData = "";
            using (StringWriter stringWriter = new StringWriter())
            {
                // A StringWriter reports UTF-16, so the serializer writes encoding="utf-16" into
                // the XML declaration.
                XmlSerializer serializer = new XmlSerializer(typeof(Ellano.Platform.DataSources.Providers.DataApi));
                serializer.Serialize(stringWriter, dataApi);
                xmlData = stringWriter.ToString();
            }
            // Removing that attribute leaves a declaration without an encoding, so the returned
            // text does not claim UTF-16.
            xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
            XmlDocument xml = new XmlDocument();
            // LoadXml throws on malformed markup, and since whitespace is not preserved by default
            // the serializer's indentation is dropped, so Result holds the markup in compact form.
            xml.LoadXml(xmlData);
            Data.SelectResponse s = new Data.SelectResponse();
            s.Result = xml.InnerXml;
            return s;
        }

        /// <summary>
        /// Converts a stored data API into its exported form, replacing local numeric ids with
        /// unique keys so the definition can be imported elsewhere.
        /// </summary>
        public async Task<Ellano.Platform.DataSources.Providers.DataApi> ExportDataApiAsync(Data.SelectRequest srequest, long DataApiId)
        {
            // The collaborating managers are resolved from the dependency container on each call
            // rather than held as fields.
            var _appManager = Ellano.Dependency.DependencyConfig.Resolve<IAppManager>();
            var _reportManager = Ellano.Dependency.DependencyConfig.Resolve<IReportManager>();
            var _formManager = Ellano.Dependency.DependencyConfig.Resolve<IFormManager>();
            var dataApiresult = await GetDataApiAsync(srequest, DataApiId);
            var dataApi = dataApiresult.Result;
            // The installed app is read only to export its unique id; when the lookup returns no
            // app, InstalledAppUniqueId is null.
            var installedappInfoRes = await _appManager.GetInstalledAppAsync(srequest, dataApi.InstalledAppId);
            var installedappInfo = installedappInfoRes.Result;
            // Empty parameter names are exported as null, and import turns null back into empty
            // strings, so the pair round-trips; GetUrlOptionsAsync matches unused slots on the
            // empty string.
            Ellano.Platform.DataSources.Providers.DataApi dataApiRequest = new DataSources.Providers.DataApi
            {
                DataApiUniqueId = new Ellano.Platform.Keys.UniqueKey(dataApi.UniqueId),
                ApiName = dataApi.ApiName,
                PackageName = dataApi.PackageName,
                AppName = dataApi.AppName,
                ModuleName = dataApi.ModuleName,
                MethodName = dataApi.MethodName,
                InstalledAppUniqueId = installedappInfo != null ? installedappInfo.UniqueId : null,
                ExecutionType = (ExecutionType)dataApi.ExecutionTypeId,
                RequestType = (RequestType)dataApi.RequestTypeId,
                MethodProviderUniqueId = new Ellano.Platform.Keys.UniqueKey(dataApi.MethodProviderUniqueId),
                SystemName = dataApi.SystemName,
                Description = dataApi.Description,
                MappingJson = dataApi.MappingJson,
                ParamName1 = dataApi.ParamName1 == "" ? null : dataApi.ParamName1,
                ParamName2 = dataApi.ParamName2 == "" ? null : dataApi.ParamName2,
                ParamName3 = dataApi.ParamName3 == "" ? null : dataApi.ParamName3,
                ParamName4 = dataApi.ParamName4 == "" ? null : dataApi.ParamName4,
                ParamName5 = dataApi.ParamName5 == "" ? null : dataApi.ParamName5,
                ParamName6 = dataApi.ParamName6 == "" ? null : dataApi.ParamName6,
                ParamName7 = dataApi.ParamName7 == "" ? null : dataApi.ParamName7,
                ParamName8 = dataApi.ParamName8 == "" ? null : dataApi.ParamName8,
                StaticFilter = dataApi.StaticFilter,
                ApiType = (ApiType)dataApi.ApiTypeId,
                HasIdValue = dataApi.HasIdValue,
                RemoteId = dataApi.VersionGuid
            };

            // An empty IdValue becomes "0" so the Convert.ToInt64 calls below do not throw; this
            // changes the fetched info object, not the export.
            if (string.IsNullOrEmpty(dataApi.IdValue))
                dataApi.IdValue = "0";
            // For a report, the report's own installed app is looked up so its unique id, or ""
            // when none is found, can be passed to ExportReportAsync.
            if (dataApi.ExecutionTypeId == (int)ExecutionType.Report)
            {
                var reportDataRes = await _reportManager.GetReportAsync(srequest, Convert.ToInt64(dataApi.IdValue));
                var reportData = reportDataRes.Result;
                var appInfoRes = await _appManager.GetInstalledAppAsync(srequest, reportData.InstalledAppId);
                var appInfo = appInfoRes.Result;
                var reportInfo = await _reportManager.ExportReportAsync(srequest, Convert.ToInt64(dataApi.IdValue), appInfo != null ? appInfo.UniqueId : "");
                dataApiRequest.Report = reportInfo.Result;
            }
            else if (dataApi.ExecutionTypeId == (int)ExecutionType.Form)
            {
                // FormUniqueId is set only when the form is found, while ExportFormAsync is called
                // either way with the form id as its last argument.
                var formData = await _formManager.GetFormAsync(srequest, Convert.ToInt64(dataApi.IdValue));
                if (formData.Result != null)
                    dataApiRequest.FormUniqueId = new Ellano.Platform.Keys.UniqueKey(formData.Result.FormUniqueId);
                var formInfo = await _formManager.ExportFormAsync(srequest, 0, "", Convert.ToInt64(dataApi.IdValue));
                dataApiRequest.Form = formInfo;
            }
            return dataApiRequest;
        }

        [ActionMethod(ApiName = "Import DataApis", AppName = "platform", UniqueName = "ellano_platform_dataapis_import", Description = "To Create DataApi using Export Data",
             MethodName = "import", ModuleName = "dataapis", PackageName = "ellano")]
        public async Task<Data.ActionResponse> ImportAsync(Data.ActionRequest request, Ellano.Core.Helpers.Files.Infos.File FilePath)
        {
            // Reads an uploaded export file back into the DataApi shape that ExportAsync writes.
            var _fileHelper = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Core.Helpers.IFileHelper>();
            Ellano.Platform.DataSources.Providers.DataApi obj = new Ellano.Platform.DataSources.Providers.DataApi();
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            using (StreamReader sr = await _fileHelper.GetStreamReaderAsync(FilePath.FullName))
            {
                obj = (Ellano.Platform.DataSources.Providers.DataApi)serializer.Deserialize(sr);
            }
            // File imports are never treated as duplicates, so the unique id is kept as exported.
            var importRes = await ImportAsync(request, false, obj);
            // Result, Status and Errors are copied from the typed response into the untyped one
            // this action method returns.
            return new Data.ActionResponse { Result = importRes.Result, Status = importRes.Status, Errors = importRes.Errors };
        }

        /// <summary>
        /// Recreates or updates a data API from its exported form; with IsDuplicate set, the unique
        /// id gets a suffix so the original is left alone.
        /// </summary>
        public async Task<ActionResponse<Infos.DataApi>> ImportAsync(ActionRequest request, bool IsDuplicate, Ellano.Platform.DataSources.Providers.DataApi obj)
        {
            var _appManager = Ellano.Dependency.DependencyConfig.Resolve<IAppManager>();
            var _reportManager = Ellano.Dependency.DependencyConfig.Resolve<IReportManager>();
            var _formManager = Ellano.Dependency.DependencyConfig.Resolve<IFormManager>();
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                // The lookups below use a select request derived from the same action request.
                Data.SelectRequest srequest = Data.SelectRequest.FromRequest(request);
                List<string> error = new List<string>();
                long installedAppId = 0;
                // An app unique id that is absent or not found leaves installedAppId at 0.
                if (obj.InstalledAppUniqueId != null)
                {
                    var installedappInfoRes = await _appManager.GetInstalledAppAsync(srequest, obj.InstalledAppUniqueId);
                    if (installedappInfoRes.Result != null)
                    {
                        var installedappInfo = installedappInfoRes.Result;
                        installedAppId = installedappInfo.InstalledAppId;
                    }
                }
                long methodProviderId = 0;
                string idValue = "";
                // The embedded report is imported even when one with the same unique id exists;
                // the existing report's id wins, otherwise the newly imported id is used.
                if (obj.ExecutionType == ExecutionType.Report)
                {
                    var reportInfo = await _reportManager.GetReportAsync(srequest, obj.Report.UniqueId);
                    var importReport = await _reportManager.ImportReportAsync(request, obj.Report, false);
                    idValue = reportInfo.Result != null ? reportInfo.Result.ReportId.ToString() : importReport.Result.ReportId.ToString();
                }
                else if (obj.ExecutionType == ExecutionType.Form)
                {
                    // A form is imported only when no form has the exported unique id; a failed
                    // import rolls back and returns the import's errors with code "417".
                    var formInfoRes = await _formManager.GetFormAsync(srequest, obj.FormUniqueId.ToString());
                    var formInfo = formInfoRes.Result;
                    if (formInfo == null)
                    {
                        var importForm = await _formManager.ImportFormAsync(request, obj.Form, false, false);
                        if (importForm.Status == ResponseStatus.Success)
                        {
                            idValue = importForm.Result.FormId.ToString();
                        }
                        else
                        {
                            if (requestTrans.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<Infos.DataApi>.CreateErrorResponse("417", importForm.Errors);
                        }
                    }
                    else
                    {
                        idValue = formInfo.FormId.ToString();
                    }
                }
                else if (obj.ExecutionType == ExecutionType.DataApi)
                {
                    // For DataApi execution, the method provider is found by unique id and its
                    // numeric id becomes MethodProviderId.
                    var methodProviderInfo = await GetMethodProviderAsync(srequest, obj.MethodProviderUniqueId.ToString());
                    methodProviderId = methodProviderInfo.Result.MethodProviderId;
                }
                
                // DataApiId 0 marks a new record; for an exported unique id "abc" with IsDuplicate
                // true the stored unique id becomes "abc_duplicate".
                Requests.DataApi dataApiReq = new Requests.DataApi
                {
                    DataApiId = 0,
                    ApiName = obj.ApiName,
                    PackageName = obj.PackageName,
                    AppName = obj.AppName,
                    ModuleName = obj.ModuleName,
                    MethodName = obj.MethodName,
                    UniqueId = IsDuplicate ? obj.DataApiUniqueId.ToString() + "_duplicate" : obj.DataApiUniqueId.ToString(),
                    InstalledAppId = installedAppId,
                    ExecutionTypeId = (int)obj.ExecutionType,
                    RequestTypeId = (int)obj.RequestType,
                    MethodProviderId = methodProviderId,
                    IdValue = idValue,
                    Description = obj.Description,
                    MappingJson = obj.MappingJson,
                    ParamName1 = obj.ParamName1 == null ? "" : obj.ParamName1,
                    ParamName2 = obj.ParamName2 == null ? "" : obj.ParamName2,
                    ParamName3 = obj.ParamName3 == null ? "" : obj.ParamName3,
                    ParamName4 = obj.ParamName4 == null ? "" : obj.ParamName4,
                    ParamName5 = obj.ParamName5 == null ? "" : obj.ParamName5,
                    ParamName6 = obj.ParamName6 == null ? "" : obj.ParamName6,
                    ParamName7 = obj.ParamName7 == null ? "" : obj.ParamName7,
                    ParamName8 = obj.ParamName8 == null ? "" : obj.ParamName8,
                    StaticFilter = obj.StaticFilter,
                    ApiTypeId = (int)obj.ApiType,
                    HasIdValue = obj.HasIdValue,
                    RemoteId = obj.RemoteId,
                };
                // If a data API with the same unique id exists, its id is reused so the save
                // updates that record instead of inserting a second one.
                var dataApiInfo = await GetDataApiAsync(srequest, dataApiReq.UniqueId);
                if (dataApiInfo.Result != null)
                {
                    dataApiReq.DataApiId = dataApiInfo.Result.DataApiId;
                }
                var dataApiResult = new ActionResponse<Infos.DataApi>();
                // Saving happens only when the target was resolved: a non-zero provider id for
                // DataApi, a non-empty idValue for Report or Form, and always for MetaQuery and
                // Script. Otherwise nothing is saved and the blank response is returned.
                if ((dataApiReq.ExecutionTypeId == (int)ExecutionType.DataApi && dataApiReq.MethodProviderId != 0) || (dataApiReq.ExecutionTypeId == (int)ExecutionType.Report && dataApiReq.IdValue != "") || (dataApiReq.ExecutionTypeId == (int)ExecutionType.Form && dataApiReq.IdValue != "") || dataApiReq.ExecutionTypeId == (int)ExecutionType.MetaQuery || dataApiReq.ExecutionTypeId == (int)ExecutionType.Script)
                {
                    dataApiResult = await SaveDataApiAsync(request, dataApiReq);
                }
                // The commit runs whether or not a save was attempted or succeeded.
                if(requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                dataApiResult.Errors = error;
                return dataApiResult;
            }
        }

        public async Task<SelectResponse<Infos.UrlOptions>> GetUrlOptionAsync(Data.SelectRequest request, Int64 DataApiId)
        {
            // The caller's existing filter is extended with the DataApiId match rather than
            // replaced.
            Exp Exp = request.Filter();
            Exp &= Exp.Eq(Infos.UrlOptions.Property.DataApiId.ToString(), DataApiId);
            request.Filter(Exp);
            return await base.GetSingleAsync<Infos.UrlOptions>(request);
        }

        /// <summary>
        /// Finds the URL option whose route, request type and HasIdValue match, and whose parameter
        /// names match the given keys by position.
        /// </summary>
        public async Task<SelectResponse<Infos.UrlOptions>> GetUrlOptionsAsync(Data.SelectRequest request, string PackageName, string AppName, string ModuleName, string MethodName, IDictionary<string, object> Parameters, int RequestTypeId, bool HasIdvalue)
        {
            Exp Exp = request.Filter();
            Exp = Exp & Exp.Eq(Infos.UrlOptions.Property.PackageName.ToString(), PackageName) & Exp.Eq(Infos.UrlOptions.Property.AppName.ToString(), AppName) & Exp.Eq(Infos.UrlOptions.Property.ModuleName.ToString(), ModuleName) & Exp.Eq(Infos.UrlOptions.Property.MethodName.ToString(), MethodName) & Exp.Eq(Infos.UrlOptions.Property.RequestTypeId.ToString(), RequestTypeId) & Exp.Eq(Infos.UrlOptions.Property.HasIdValue.ToString(), HasIdvalue);
            int paramCount = 0;
            if (Parameters != null)
            {
                // Keys are numbered in enumeration order, so keys "id" then "type" require
                // ParamName1 = "id" and ParamName2 = "type"; the same names in another order do
                // not match.
                foreach (string key in Parameters.Keys)
                {
                    paramCount++;
                    Exp &= Exp.Eq("ParamName" + paramCount, key);
                }
            }
            // Every remaining slot up to 8 must be empty; with "id" and "type" that is ParamName3
            // through ParamName8, and the loop does nothing once eight keys are used.
            for (int i = paramCount + 1; i <= 8; i++)
            {
                Exp &= Exp.Eq("ParamName" + i, "");
            }
            request.Filter(Exp);
            return await base.GetSingleAsync<Infos.UrlOptions>(request);
        }

        /// <summary>
        /// Upserts the URL option for obj.DataApiId, keeping at most one saved option per data API
        /// through this path.
        /// </summary>
        public async Task<ActionResponse> SaveUrlOptionsAsync(ActionRequest request, Requests.UrlOptions obj)
        {
            Data.SelectRequest srequest = Data.SelectRequest.FromRequest(request);
            Ellano.Platform.DataSources.Entities.UrlOptionsEntity urlOptionEntity = new UrlOptionsEntity();
            var urlOptionInfo = await GetUrlOptionAsync(srequest, obj.DataApiId);
            // With no existing option a new entity is inserted; otherwise the existing UrlOptionId
            // becomes __Id so the save updates that row.
            if (urlOptionInfo.Result == null)
            {
                urlOptionEntity.__IsNewEntity = true;
            }
            else
            {
                urlOptionEntity.__Id = urlOptionInfo.Result.UrlOptionId;
                urlOptionEntity.__IsNewEntity = false;
            }
            urlOptionEntity.DataApiId = obj.DataApiId;
            urlOptionEntity.PackageName = obj.PackageName;
            urlOptionEntity.AppName = obj.AppName;
            urlOptionEntity.MethodName = obj.MethodName;
            urlOptionEntity.ModuleName = obj.ModuleName;
            urlOptionEntity.HasIdValue = obj.HasIdValue;
            urlOptionEntity.DataApiId = obj.DataApiId;
            urlOptionEntity.RequestTypeId = obj.RequestTypeId;
            // Parameter names are stored as given, with no null to empty conversion, while
            // GetUrlOptionsAsync matches unused slots on "".
            urlOptionEntity.ParamName1 = obj.ParamName1;
            urlOptionEntity.ParamName2 = obj.ParamName2;
            urlOptionEntity.ParamName3 = obj.ParamName3;
            urlOptionEntity.ParamName4 = obj.ParamName4;
            urlOptionEntity.ParamName5 = obj.ParamName5;
            urlOptionEntity.ParamName6 = obj.ParamName6;
            urlOptionEntity.ParamName7 = obj.ParamName7;
            urlOptionEntity.ParamName8 = obj.ParamName8;
            var _urlOptionsResult = await _nsRepository.SaveAsync<UrlOptionsEntity>(request, urlOptionEntity);
            if (_urlOptionsResult.Status == ResponseStatus.Success)
            {
                urlOptionEntity = _urlOptionsResult.Result;
                return Data.ActionResponse.CreateSuccessResponse("Url Option saved Successfuly", null);
            }
            // A failed save returns code "417" with a fixed message; the repository's own message
            // is not passed on.
            return Data.ActionResponse.CreateErrorResponse("417", "Url Option Save failed");
        }

        /// <summary>
        /// Diagnostic run over every IInfo class: each one's query is executed for one row, and the
        /// method returns at the first failure or "All Success" when none fails.
        /// </summary>
        public async Task<string> checkInfosAsync()
        {
            var refHelper = Ellano.Dependency.DependencyConfig.Resolve<Core.Helpers.IReflectionHelper>();
            var infos = refHelper.FindClassesOfType(typeof(IInfo), false);
            Data.SelectRequest request = new SelectRequest(null)
            {
                Identity = new Ellano.Security.Principal.AppIdentity("testuser", 1) { TenantId = 2 }
            };
            foreach (var type in infos)
            {
                // Instantiation runs outside the try, so a type without a public parameterless
                // constructor throws out of the whole method instead of being reported.
                IInfo info = (IInfo)Activator.CreateInstance(type);
                Select query = info.GetQuery();
                NBaseInfo nBaseInfo = info as NBaseInfo;
                ICommonBaseInfo cBaseInfo = info as ICommonBaseInfo;
                try
                {
                    // Types that are NBaseInfo or ICommonBaseInfo, and those with no query, are
                    // skipped.
                    if (query != null && nBaseInfo == null && cBaseInfo == null)
                    {
                        // Both the request paging and SetMaxResults limit each probe query to a
                        // single row.
                        request.SetPaging(0, 1);
                        query = query.SetMaxResults(1);
                        DataTable dt = await GetDataTableAsync(request, query, null);
                        // A null table counts as a failure and returns the type name followed by
                        // the query text.
                        if (dt == null)
                            return info.GetType().AssemblyQualifiedName + "query : " + query.ToString();
                    }
                }
                catch (Exception)
                {
                    // A query that throws is reported by its assembly-qualified type name only.
                    return info.GetType().AssemblyQualifiedName;
                }
            }
            return "All Success";
        }

        [ActionMethod(ApiName = "Re Intiate ApiQueue", AppName = "platform", UniqueName = "ellano_platform_dataapis_reintiateapiqueue", Description = "To Re Intiate ApiQueue",
             MethodName = "reintiateapiqueue", ModuleName = "dataapis", PackageName = "ellano")]
        public async Task<ActionResponse> ExecuteApiQueueAsync(Data.ActionRequest request)
        {
            // Success is reported once the queue run completes; any exception it throws propagates
            // to the caller.
            await _ExecuteApiQueueAsync(request);
            return ActionResponse.CreateSuccessResponse("ApiQueue Reintiated");
        }

        /// <summary>
        /// Turns a value into text: null gives "", a string is returned unchanged rather than
        /// JSON-quoted, and anything else is serialized with System.Text.Json, so 5 gives "5" and
        /// "abc" stays abc.
        /// </summary>
        private string _GetSerializedData(object obj)
        {
            string Output = "";
            if (obj != null)
            {
                if (obj.GetType() == typeof(string))
                {
                    Output = (string)obj;
                }
                else
                {
                    Output = System.Text.Json.JsonSerializer.Serialize(obj);
                }
            }
            return Output;
        }

    }
}
