/*
 * Saves an app version after its form is submitted, driven by the parameters of the
 * ellanoapps_versions document entry. Execute reads the stored row by version guid, prefers the
 * installed app's unique id when one is found, and rewrites appuniqueid and versionfilepath only
 * when the uploaded document exists. ExecuteAsync does not read the stored row. When the document
 * exists, it first copies the portlet name onto the version row and stamps versionNo onto the
 * portlet, the widget and the report's widgets, then writes the same path update. Neither method
 * checks the update results; each returns a success response once the work finishes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Files.Infos;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Managers;

namespace Ellano.Platform.Forms.Providers.ActionProviders
{
    /// <summary>
    /// Form action for saving an app version. It writes the installed app's identifier and the
    /// uploaded package path onto the ellanoapps_versions row. The async path also stamps the
    /// version number onto the linked portlet, widget and report widgets.
    /// </summary>
    class AppverionPreActionProvider : BaseManager, IFormActionProvider
    {
        public string ControllerClass
        {
            get
            {
                return "Ellano.Platform.Apps.Forms.Providers.ActionProviders.AppverionPostActionProvider";
            }
        }

        public string FormActionName
        {
            get
            {
                return "App Version";
            }
        }

        public string Description
        {
            get
            {
                return "App version Saving";
            }
        }

        public int ActionType
        {
            get
            {
                return 2;
            }
        }

        public Ellano.Platform.Keys.UniqueKey UniqueId
        {
            get
            {
                return Ellano.Platform.Apps.Resources.Actions.AppVersion;
            }
        }

        /// <summary>
        /// A new empty list is built on every read, so items a caller adds are not kept between
        /// reads.
        /// </summary>
        public List<Ellano.Platform.Keys.UniqueKey> AppliedApps
        {
            get
            {
                List<Ellano.Platform.Keys.UniqueKey> appUniqueKeys = new List<Ellano.Platform.Keys.UniqueKey>();
                return appUniqueKeys;
            }
        }

        #region IFormActionProvider Implementation

        /// <summary>
        /// The ref defaultPKValue is never assigned here, so the caller's value comes back
        /// unchanged.
        /// </summary>
        ActionResponse<ExpandoObject> IFormActionProvider.Execute(ActionRequest request, object IdValue, System.Dynamic.ExpandoObject obj, List<DocParameter> docParametersList, ref long defaultPKValue)
        {
            var srequest = SelectRequest.FromRequest(request);
            var dictObj = obj as IDictionary<string, object>;

            var _fileHelper = DependencyConfig.Resolve<IFileHelper>();
            var _fileManager = DependencyConfig.Resolve<IFileManager>();
            var _appManager = DependencyConfig.Resolve<IAppManager>();
            // obj must be an ExpandoObject with a RequestObj key. Otherwise dictObj is null, or
            // the indexer throws before any database work.
            var requestObj = dictObj["RequestObj"] as IDictionary<string, object>;
            // Find returns null when no ellanoapps_versions entry exists, and the parameter reads
            // below then throw. Each key read must be present, or the dictionary throws. A null
            // value converts to 0, an empty string or false.
            var versionInfo = docParametersList.Find(x => x.DocType == "ellanoapps_versions");
            var appId = Convert.ToInt64(versionInfo.Parameters["appid"]);
            var documentId = Convert.ToInt64(versionInfo.Parameters["documentid"]);
            var versionId = Convert.ToInt64(versionInfo.Parameters["versionid"]);
            var providerType = Convert.ToString(versionInfo.Parameters["providertype"]);
            var versionNo = Convert.ToString(versionInfo.Parameters["versionno"]);
            var isNew = Convert.ToBoolean(versionInfo.Parameters["isnew"]);
            var versionguId = Convert.ToString(versionInfo.Parameters["versionguid"]);

            // Reads the values already stored for this version so they can serve as fallbacks
            // before any update.
            var selectVersionUniqueInfo = new Select("ellanoapps_versions").Columns("versionfilepath", "appuniqueid").Where(Exp.Eq("versionguid", versionguId));
            List<Ellano.Data.Parameter> parameters = new List<Ellano.Data.Parameter>();
            parameters.Add(new Ellano.Data.Parameter("versionguid", versionguId));

            // Rows[0] needs at least one matching row. An unknown versionguid makes the indexing
            // throw, and a DBNull column becomes an empty string through ToString.
            DataTable appUniqueIdInfo = base.GetDataTable(srequest, selectVersionUniqueInfo, parameters);
            string appUniqueId = appUniqueIdInfo.Rows[0]["appuniqueid"].ToString();
            string verionfilepath = appUniqueIdInfo.Rows[0]["versionfilepath"].ToString();

            var appInfo = _appManager.GetInstalledApp(srequest, appId);

            // The installed app's UniqueId wins over the stored column. If no installed app
            // matches appId, the stored appuniqueid from the select is written back as it was.
            if (appInfo.Result != null)
            {
                appUniqueId = appInfo.Result.UniqueId;
            }

            var _fileInfo = _fileManager.GetDocument(srequest, documentId);

            // Nothing is written when the document is not found. DocumentFiles must hold at least
            // one entry, or the [0] index throws.
            if (_fileInfo.Result != null)
            {
                var _versionPath = _fileInfo.Result.DocumentFiles[0].DocumentFilePath;
                // Replace swaps every "~" in the path, not only a leading one. For example,
                // "~/uploads/app.zip" becomes "/wwwroot/uploads/app.zip".
                var _path = _fileInfo.Result.DocumentFiles[0].DocumentFilePath.Replace("~", "/wwwroot");
                var filePath = _path;
                Ellano.Core.Helpers.FileHelper.Object.FileInfo _FileInfo = _fileHelper.GetFileInfo(filePath);
                // The row keeps the original "~" form of the path in _versionPath; only the lookup
                // path gets the /wwwroot prefix.
                var updateVersionPath = new Update("ellanoapps_versions").Value("appuniqueid", appUniqueId).Value("versionfilepath", _versionPath).Where(Exp.Eq("versionid", versionId));
                var response = _repository.Execute(request, updateVersionPath);
            }

            // The same object that came in is returned as the response payload, with no fields
            // added.
            return ActionResponse<ExpandoObject>.CreateSuccessResponse("App Version Saved Successfully.", dictObj as ExpandoObject);
        }

        #endregion IFormActionProvider Implementation

        /// <summary>
        /// Reads the same keys as Execute plus reportid, portletid and widgetid. A missing key
        /// throws, and a null value converts to 0.
        /// </summary>
        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            var IdValue = providerObject.IdValue;
            var obj = providerObject.RequestObject;
            var docParametersList = providerObject.DocParametersList;
            var defaultPKValue = providerObject.DefaultPKValue;

            var srequest = SelectRequest.FromRequest(request);
            var dictObj = obj as IDictionary<string, object>;

            var _fileHelper = DependencyConfig.Resolve<IFileHelper>();
            var _layoutManager = DependencyConfig.Resolve<ILayoutManager>();
            var _reportManager = DependencyConfig.Resolve<IReportManager>();
            var _fileManager = DependencyConfig.Resolve<IFileManager>();
            var _appManager = DependencyConfig.Resolve<IAppManager>();
            var _portletManager = DependencyConfig.Resolve<IPortletManager>();
            var requestObj = dictObj["RequestObj"] as IDictionary<string, object>;
            var versionInfo = docParametersList.Find(x => x.DocType == "ellanoapps_versions");
            var versionQueryInfo = docParametersList.Find(x => x.DocType == "ellanoapps_versionqueries");

            var appId = Convert.ToInt64(versionInfo.Parameters["appid"]);
            var reportId = Convert.ToInt64(versionInfo.Parameters["reportid"]);
            var portletId = Convert.ToInt64(versionInfo.Parameters["portletid"]);
            var widgetId = Convert.ToInt64(versionInfo.Parameters["widgetid"]);
            var documentId = Convert.ToInt64(versionInfo.Parameters["documentid"]);
            var versionId = Convert.ToInt64(versionInfo.Parameters["versionid"]);
            var providerType = Convert.ToString(versionInfo.Parameters["providertype"]);
            var versionNo = Convert.ToString(versionInfo.Parameters["versionno"]);
            var isNew = Convert.ToBoolean(versionInfo.Parameters["isnew"]);
            var versionguId = Convert.ToString(versionInfo.Parameters["versionguid"]);

            // Unlike Execute, there is no stored-row fallback. If no installed app matches appId,
            // the final update writes an empty string to appuniqueid.
            string appUniqueId = string.Empty;
            string portletname = string.Empty;

            var appInfo = await _appManager.GetInstalledAppAsync(srequest, appId);

            if (appInfo.Result != null)
            {
                appUniqueId = appInfo.Result.UniqueId;
            }

            var _fileInfo = await _fileManager.GetDocumentAsync(srequest, documentId);

            // All portlet, widget and report updates sit inside this check, so a missing document
            // skips every write, not just the path update.
            if (_fileInfo.Result != null)
            {
                // Updating portlet name on the app version and version number on the portlet
                var getPortletInfo = await _portletManager.GetPortletAsync(srequest, portletId);
                // Both portlet writes depend on this lookup. The version row gets the portlet's
                // name, and the portlet row gets versionNo, both keyed by the ids from the
                // document parameters.
                if (getPortletInfo.Result != null)
                {
                    portletname = getPortletInfo.Result.PortletName;
                    var portletName = new Update("ellanoapps_versions").Value("portletname", portletname).Where(Exp.Eq("versionid", versionId));
                    var _response = await _repository.ExecuteAsync(request, portletName);

                    var portletVersionInfo = new Update("ellano_portlets").Value("versionno", versionNo).Where(Exp.Eq("portletid", portletId));
                    var _responses = await _repository.ExecuteAsync(request, portletVersionInfo);
                }

                // Updating version number on the widget
                var getWidgetInfo = await _layoutManager.GetWidgetAsync(srequest, widgetId);
                // The widget is matched only by widgetid. If the lookup returns null, the widget's
                // versionno stays as it was.
                if (getWidgetInfo.Result != null)
                {
                    var widgetName = new Update("ellano_widgets").Value("versionno", versionNo).Where(Exp.Eq("widgetid", widgetId));
                    var _response = await _repository.ExecuteAsync(request, widgetName);
                }

                // Updating version number on the report's widget
                var getReportInfo = await _reportManager.GetReportAsync(srequest, reportId);
                if (getReportInfo.Result != null)
                {
                    // This updates ellano_widgets by reportid, not the report table. Every widget
                    // bound to this report receives the same versionNo.
                    var reportInfo = new Update("ellano_widgets").Value("versionno", versionNo).Where(Exp.Eq("reportid", reportId));
                    var _response = await _repository.ExecuteAsync(request, reportInfo);
                }

                // This is the same path handling as in Execute: the stored value keeps "~", and
                // the rewritten /wwwroot path is only used for the file lookup.
                var _versionPath = _fileInfo.Result.DocumentFiles[0].DocumentFilePath;
                var _path = _fileInfo.Result.DocumentFiles[0].DocumentFilePath.Replace("~", "/wwwroot");
                var filePath = _path;
                Ellano.Core.Helpers.FileHelper.Object.FileInfo _FileInfo = _fileHelper.GetFileInfo(filePath);
                // This write runs after the portlet, widget and report updates. Each awaited call
                // finishes before the next one starts, so the writes happen in the order shown.
                var updateVersionPath = new Update("ellanoapps_versions").Value("appuniqueid", appUniqueId).Value("versionfilepath", _versionPath).Where(Exp.Eq("versionid", versionId));
                var response = await _repository.ExecuteAsync(request, updateVersionPath);
            }

            // PkValue passes through the DefaultPKValue from the provider object unchanged, and
            // Obj is the incoming request object.
            FormActionResponse Returnresponse = new FormActionResponse();
            Returnresponse.Obj = dictObj as ExpandoObject;
            Returnresponse.PkValue = defaultPKValue;
            return ActionResponse<FormActionResponse>.CreateSuccessResponse("App Version Saved Successfully.", Returnresponse);
        }
    }
}
