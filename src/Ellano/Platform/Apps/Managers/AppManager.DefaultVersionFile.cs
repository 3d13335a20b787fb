/*
 * Exports an app, report, widget, portlet or dashboard as XML, stores that XML as a tenant file,
 * records a version entry that points at the file, and then writes the new version number onto the
 * matching source row. The DependentType argument picks both the export call and the table that is
 * updated at the end. Each export returns a dynamic response whose Status and Result (the XML
 * string) are read later. A failed export, an empty stored path or a failed version save each
 * return an error response.
 */
using System.IO;
using System.Xml;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Managers;
using Ellano.Utilities;
using File = Ellano.Core.Helpers.Files.Requests.File;
using Ellano.Core.Helpers.Files;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Apps.Enums;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager : BaseManager_Ext, IAppManager
    {
        /// <summary>
        /// The obj argument must be a Requests.AppVersion, because the cast below throws for any
        /// other type.
        /// </summary>
        public async Task<ActionResponse<string>> SaveDefaultVersionWithFileAsync(ActionRequest request, object obj,DependentType DepType)
        {
           
            var newobj = (Requests.AppVersion)obj;
            // The response stays dynamic, so Status, Message and Result are bound at runtime to
            // whatever the chosen manager returns.
            dynamic resobj = new System.Dynamic.ExpandoObject();
            var srequest = SelectRequest.FromRequest((Request)request);
            if (DepType == DependentType.App)
            {
                resobj = await ExportAppAsync(srequest, newobj.AppId, false);

                if (resobj.Status != ResponseStatus.Success)
                {
                    return ActionResponse<string>.CreateErrorResponse("404", "Error while exporting app : " + resobj.Message);
                }

            }

            else if (DepType==DependentType.Report)
            {
                // The report, layout and portlet managers are resolved from DependencyConfig on
                // each call.
                IReportManager _reportmanager = DependencyConfig.Resolve<IReportManager>();
                resobj = await _reportmanager.ExportReportAsync(srequest, newobj.ReportId);
                if (resobj.Status != ResponseStatus.Success)
                {
                    return ActionResponse<string>.CreateErrorResponse("404", "Error while exporting report : " + resobj.Message);
                }
            }
            else if (DepType == DependentType.Widget)
            {
                ILayoutManager _layoutmanager = DependencyConfig.Resolve<ILayoutManager>();
                resobj = await _layoutmanager.ExportWidgetByPortletWidgetIdApiAsync(srequest, newobj.WidgetId);
                if (resobj.Status != ResponseStatus.Success)
                {
                    return ActionResponse<string>.CreateErrorResponse("404", "Error while exporting widget : " + resobj.Message);
                }
            }
            else if (DepType == DependentType.Portlet || DepType == DependentType.Dashboard)
            {
                // Portlet and Dashboard share one export path, keyed by PortletId.
                IPortletManager _portletmanager = DependencyConfig.Resolve<IPortletManager>();
                resobj = await _portletmanager.ExportPortletAsync(srequest, newobj.PortletId);
                if (resobj.Status != ResponseStatus.Success)
                {
                    return ActionResponse<string>.CreateErrorResponse("404", "Error while exporting dashborad : " + resobj.Message);
                }
            }

            // All whitespace is removed from MarketPlace to form the file title, e.g. "My Store"
            // becomes "MyStore".
            string Title = new string(newobj.MarketPlace.ToCharArray()
                 .Where(c => !Char.IsWhiteSpace(c))
                  .ToArray());

            // Slashes, backslashes and ampersands are swapped so they do not reach the file name,
            // e.g. "A/B&C" becomes "A^B_C".
            if (Title.Contains('/') ||
                Title.Contains('\\') ||
                Title.Contains('&'))
            {
                Title = Title.Replace('/', '^')
                    .Replace('\\', '`')
                    .Replace('&', '_');
            }

            string xmlData = resobj.Result;
            File _file = new File("", "");
            // LoadXml throws an XmlException if the export is not well-formed, and the re-saved
            // document supplies the bytes that get base64-encoded.
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlData);
            byte[] xmlBytes;
            using (var stream = new MemoryStream())
            {
                xmlDoc.Save(stream);
                xmlBytes = stream.ToArray();
            }

            // For example, title "MyStore" with DependentType.Report gives "MyStore - Report.xml".
            string newFileName = Title+" - "+ DepType.ToString() + ".xml";

            _file = new File(Convert.ToBase64String(xmlBytes), newFileName);
            // The file is stored under the request identity's tenant id, and an empty returned
            // path counts as a failed save.
            var Versionfilepath = await _fileHelper.SaveFileAsync(_file, srequest.Identity.TenantId);
            if (string.IsNullOrEmpty(Versionfilepath))
                return ActionResponse<string>.CreateErrorResponse("404", "Error while saving the file");
            // The version record copies the caller's fields, swaps in the stored file path, and
            // omits the source ids.
            Requests.AppVersion versionObj = new Requests.AppVersion()
            {
                VersionFilePath = Versionfilepath,
                MarketPlace = newobj.MarketPlace,
                AppUniqueId = newobj.AppUniqueId,
                IsUpgrade = newobj.IsUpgrade,
                Description = newobj.Description,
                VersionNo = newobj.VersionNo,
                StatusId=newobj.StatusId,
                ProviderType=newobj.ProviderType,
                QueryString=newobj.QueryString,
                Queries=newobj.Queries
            };
            var saveversion = await SaveVersionAsync(request, versionObj);


            // Only a Failure status aborts here, so any other status goes on to the row update.
            if (saveversion.Status == ResponseStatus.Failure)
            {
                return ActionResponse<string>.CreateErrorResponse("400", "version saved failed");
            }

            // None of these update results are checked, so a failed or zero-row update still ends
            // in the success response.
            if (DepType == DependentType.App)
            {
                // Each update matches the source row whose uniqueid equals AppUniqueId.
                IDmlQuery updateQry = new Update("ellano_installedapps").Value("appversion", newobj.VersionNo).Where(Exp.Eq("uniqueid", newobj.AppUniqueId));
                await _repository.ExecuteAsync(request, updateQry);
            }
            else if (DepType == DependentType.Report)
            {
                IDmlQuery updateQry = new Update("ellanoanalytics_reports").Value("versionno", newobj.VersionNo).Where(Exp.Eq("uniqueid", newobj.AppUniqueId));
                await _repository.ExecuteAsync(request, updateQry);
            }
            else if (DepType == DependentType.Widget)
            {
                IDmlQuery updateQry = new Update("ellano_widgets").Value("versionno", newobj.VersionNo).Where(Exp.Eq("uniqueid", newobj.AppUniqueId));
                await _repository.ExecuteAsync(request, updateQry);
            }
            else if (DepType == DependentType.Portlet || DepType == DependentType.Dashboard)
            {
                // Portlet rows are matched on versionguid instead, and remoteid is also set to
                // AppUniqueId.
                IDmlQuery updateQry = new Update("ellano_portlets").Value("versionno", newobj.VersionNo).Value("remoteid", newobj.AppUniqueId).Where(Exp.Eq("versionguid", newobj.AppUniqueId));
                await _repository.ExecuteAsync(request, updateQry);
            }

            return ActionResponse<string>.CreateSuccessResponse("version saved succesfully");
        }
    }
}
