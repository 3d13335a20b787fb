/*
 * Saves an app version record when a form is posted. Both entry points read the version's values
 * from the "ellanoapps_versions" document parameter set, look up the installed app and the
 * uploaded document, and write the app's unique id and the document's first file path onto the
 * version row, matched by versionid. Execute works synchronously and first loads the row's current
 * path and app id by versionguid, then overwrites them. ExecuteAsync also copies the version's
 * first stored query onto the row and stamps the version number on a matching widget and report.
 * Both return a success response that wraps the request object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Files.Infos;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Apps.Resources;
using System.Web;
using System.Data.Common;
using System.Linq;
using System.Text.Json;
using System.Linq.Expressions;
using Ellano.Core.Helpers.FileHelper.Object;

namespace Ellano.Platform.Apps.Providers.ActionProviders
{
    /// <summary>
    /// Each method resolves its managers from DependencyConfig on every call instead of holding
    /// them in fields.
    /// </summary>
    internal class AppverionPreActionProvider: BaseManager,IFormActionProvider
    {
        public string ControllerClass => "Ellano.Platform.Apps.Providers.ActionProviders.AppverionPostActionProvider";
        public string FormActionName => "App Version Post";
        public string Description => "App version Saving";
        public int ActionType => 2;
        public UniqueKey UniqueId => Actions.AppVersion;
        /// <summary>
        /// A new empty list is built on each read.
        /// </summary>
        public List<UniqueKey> AppliedApps => new List<UniqueKey>();
        /// <summary>
        /// Async manager calls are blocked on with GetAwaiter().GetResult(). defaultPKValue is
        /// passed by ref but never assigned, and obj is returned as it came in.
        /// </summary>
        public ActionResponse<ExpandoObject> Execute(ActionRequest request, object IdValue, ExpandoObject obj, List<DocParameter> docParametersList, ref long defaultPKValue)
        {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                IDictionary<string, object> dictObj = obj as IDictionary<string, object>;

                var _fileHelper = DependencyConfig.Resolve<IFileHelper>();
                var _fileManager = DependencyConfig.Resolve<IFileManager>();
                var _appManager = DependencyConfig.Resolve<IAppManager>();

                var requestObj = dictObj["RequestObj"] as IDictionary<string, object>;
                // If no parameter set has this DocType, Find returns null and reading Parameters
                // on the next line throws.
                var versionInfo = docParametersList.Find(x => x.DocType == "ellanoapps_versions");
                IDictionary<string, object> versionParameters = versionInfo.Parameters;
                // Convert.ToInt64 and the other Convert calls turn a null value into 0, false or
                // an empty string rather than throwing.
                long appId = Convert.ToInt64(versionParameters["appid"]);
                long documentId = Convert.ToInt64(versionParameters["documentid"]);
                long versionId = Convert.ToInt64(versionParameters["versionid"]);
                string providerType = Convert.ToString(versionParameters["providertype"]);
                string versionNo = Convert.ToString(versionParameters["versionno"]);
                bool isNew = Convert.ToBoolean(versionParameters["isnew"]);
                var versionguid = Convert.ToString(versionParameters["versionguid"]);
                // Reads the row by versionguid, with the guid passed as a bound parameter rather
                // than written into the SQL text.
                var getPath = new Select("ellanoapps_versions")
                                .Columns("versionfilepath","appuniqueid")
                                .Where(Exp.Eq("versionguid", versionguid));
                List<Parameter> versionparams = new List<Parameter>();

                versionparams.Add(new Parameter("versionguid", versionguid));
                var getPathDR = GetDataTable( srequest,getPath, versionparams);
                // Rows[0] throws if no row has this guid. The two values read here are only
                // fallbacks that the steps below replace.
                string appid = getPathDR.Rows[0]["appuniqueid"].ToString();
                string _versionPath = getPathDR.Rows[0]["versionfilepath"].ToString();


                string _path = string.Empty;
                string FileMapPath = string.Empty;
                var _appInfo = _appManager.GetInstalledAppAsync(srequest, appId).GetAwaiter().GetResult();
                // When the app is not installed, appid keeps the appuniqueid already stored on the
                // row.
                if (_appInfo.Result != null)
                {
                 appid= _appInfo.Result.UniqueId;
                }
                var _fileInfo = _fileManager.GetDocumentAsync(srequest, documentId).GetAwaiter().GetResult();
                // This step requires the document to exist and to have at least one file, because
                // Result and DocumentFiles[0] are used without a check.
                _versionPath = _fileInfo.Result.DocumentFiles[0].DocumentFilePath;
                // Maps a virtual path to a web-root path, for example "~/apps/v1.zip" becomes
                // "/wwwroot/apps/v1.zip". The stored path keeps the "~" form.
                _path = _fileInfo.Result.DocumentFiles[0].DocumentFilePath.Replace("~", "/wwwroot");
                 FileMapPath = _path;
                var _FileInfo = _fileHelper.GetFileInfo(FileMapPath);
                // This update is keyed by versionid, not by the versionguid used for the lookup
                // above.
                Update updateresult = new Update("ellanoapps_versions").Value("appuniqueid",appid)
                                                            .Value("versionfilepath", _versionPath)
                                                            .Where(Exp.Eq("versionid", versionId));
                // The update's result is not inspected, so the success message is returned either
                // way.
                var versionReponse = BaseManager._repository.Execute(request, updateresult);

                return ActionResponse<ExpandoObject>.CreateSuccessResponse("App Version Saved Successfully.",obj as ExpandoObject);

        } 
        /// <summary>
        /// Unpacks providerObject into locals. The PkValue it returns is the DefaultPKValue it was
        /// given, unchanged.
        /// </summary>
        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {

            object IdValue=providerObject.IdValue;
            ExpandoObject obj=providerObject.RequestObject;
            List<DocParameter> docParametersList=providerObject.DocParametersList;
            long defaultPKValue=providerObject.DefaultPKValue;

            SelectRequest srequest = SelectRequest.FromRequest(request);
            IDictionary<string, object> dictObj = obj as IDictionary<string, object>;
                FormActionResponse Returnresponse=new  FormActionResponse();

            var _fileHelper = DependencyConfig.Resolve<IFileHelper>();
            var _layoutManager = DependencyConfig.Resolve<ILayoutManager>();
            var _reportManager = DependencyConfig.Resolve<IReportManager>();
            var _fileManager = DependencyConfig.Resolve<IFileManager>();
            var _appManager = DependencyConfig.Resolve<IAppManager>();

            // The action needs a "ellanoapps_versions" parameter set, because a null result from
            // Find makes the next line throw.
            var versionInfo = docParametersList.Find(x => x.DocType == "ellanoapps_versions");
            IDictionary<string, object> versionParameters = versionInfo.Parameters;
            long appId = Convert.ToInt64(versionParameters["appid"]);
            // reportid and widgetid are read here but not in Execute. A null value becomes 0, and
            // the lookups below then find nothing.
            long reportId = Convert.ToInt64(versionParameters["reportid"]);
            long widgetId = Convert.ToInt64(versionParameters["widgetid"]);
            long documentId = Convert.ToInt64(versionParameters["documentid"]);
            long versionId = Convert.ToInt64(versionParameters["versionid"]);
            string versionNo = Convert.ToString(versionParameters["versionno"]);

            string appUniqueId = string.Empty;
            string portletname = string.Empty;
            // Only the first query in the list is copied into the version row's querystring
            // column. Any later entries are ignored.
            var _versionqueryinfo = await _appManager.GetVersionQueriesAsync(srequest, versionId);           
            if (_versionqueryinfo.Result.Count > 0)
            {
                var _queryString = _versionqueryinfo.Result[0].QueryString;

                Update _updateresult = new Update("ellanoapps_versions").Value("querystring", _queryString)
                                                                            .Where(Exp.Eq("versionid", versionId));
                await BaseManager._repository.ExecuteAsync(request, _updateresult);
                

            }

            var _appInfo =  await _appManager.GetInstalledAppAsync(srequest, appId);
            // Unlike Execute, there is no fallback here: if the app is not installed, appUniqueId
            // stays empty and that empty string is written to the row below.
            if (_appInfo.Result != null)
            {
                appUniqueId = _appInfo.Result.UniqueId;
            }
            var _fileInfo = await _fileManager.GetDocumentAsync(srequest, documentId);
            // The widget, report and path updates all run only when the document exists and has at
            // least one file. Otherwise the method still reports success.
            if (_fileInfo.Result != null && _fileInfo.Result.DocumentFiles.Count > 0)
            {

                var getWidgetInfo = await _layoutManager.GetWidgetAsync(srequest, widgetId);
                // The widget's version number is updated only when GetWidgetAsync finds a widget
                // for widgetId.
                if (getWidgetInfo.Result != null)
                {
                    Update _widgetName = new Update("ellano_widgets").Value("versionno", versionNo)
                                                                    .Where(Exp.Eq("widgetid", widgetId));
                    await BaseManager._repository.ExecuteAsync(request, _widgetName);

                }

                var getReportInfo = await _reportManager.GetReportAsync(srequest, reportId);
                // The same rule applies to reports: versionno is written only when a report exists
                // for reportId.
                if (getReportInfo.Result != null)
                {
                    Update reportInfo = new Update("ellanoanalytics_reports").Value("versionno", versionNo)
                                                                    .Where(Exp.Eq("reportid", reportId));
                    await BaseManager._repository.ExecuteAsync(request, reportInfo);
                }

                 // The "~" form of the path is what gets stored. The "/wwwroot" form is used only
                 // for the file lookup.
                 var _versionPath = _fileInfo.Result.DocumentFiles[0].DocumentFilePath;
                 var _path = _fileInfo.Result.DocumentFiles[0].DocumentFilePath.Replace("~", "/wwwroot");
                var _FileInfo = await _fileHelper.GetFileInfoAsync(_path);
                Update _updateVersionPath = new Update("ellanoapps_versions").Value("appuniqueid", appUniqueId)
                                                                            .Value("versionfilepath", _versionPath)
                                                                            .Where(Exp.Eq("versionid", versionId));
                // The row's appuniqueid and versionfilepath are overwritten together in one update
                // keyed by versionid.
                await BaseManager._repository.ExecuteAsync(request, _updateVersionPath);


            }
                // dictObj refers to the same object as obj, so this casts back to the original
                // request ExpandoObject.
                Returnresponse.Obj= dictObj as ExpandoObject;
                Returnresponse.PkValue= defaultPKValue;
             return ActionResponse<FormActionResponse>.CreateSuccessResponse("App Version Saved Successfully.", Returnresponse);
        }
    }
}
