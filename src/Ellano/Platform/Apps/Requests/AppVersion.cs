/*
 * Holds the fields for creating or editing an app version, and checks before saving that its
 * VersionNo is not already taken. ValidateAsync starts from the filter already on the incoming
 * request. It narrows that filter to AppUniqueId for known provider types, matches VersionNo, and
 * leaves out the version's own row when VersionId is set. It then asks IAppManager for matching
 * versions. Any match gives an error response with code "417"; no match gives a success response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public class AppVersion : BaseRequest, IRequest
    {
        /// <summary>
        /// Zero marks a new version. A nonzero value is left out of the duplicate lookup in
        /// ValidateAsync.
        /// </summary>
        public long VersionId { get; set; }
        public string VersionNo { get; set; }
        public long AppId { get; set; }
        public string Description { get; set; }
        public File FileObj { get; set; }
        public List<AppVersionQuery> Queries { get; set; }
        public string QueryName { get; set; }
        public string QueryString { get; set; }
        public bool IsUpgrade { get; set; }
        public long VersionGroupId { get; set; }
        /// <summary>
        /// Compared case-sensitively against fixed names in ValidateAsync to decide whether the
        /// duplicate check is limited to AppUniqueId.
        /// </summary>
        public string ProviderType { get; set; }
        public bool IsNew { get; set; }
        public long StageId { get; set; }
        public string AppUniqueId { get; set; }
        public string VersionFilePath { get; set; }
        public long ReportId { get; set; }
        public long WidgetId { get; set; }
        public long PortletId { get; set; }
        public long MarketPlaceId { get; set; }
        public string MarketPlace { get; set; }
        /// <summary>
        /// Returns null, not a response. The version-number check is done only by ValidateAsync.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
        public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            List<string> errors = new List<string>();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();

            // Reads the filter srequest already carries, so every condition below is ANDed onto
            // whatever the caller set.
            var exp = srequest.Filter();
            // Each of the six provider types adds the same AppUniqueId condition; any other
            // ProviderType, including null, checks VersionNo across all apps.
            if (ProviderType == "App")
                exp &= Exp.Eq(Infos.AppVersion.Property.AppUniqueId.ToString(), AppUniqueId);
            if (ProviderType == "Widget")
                exp &= Exp.Eq(Infos.AppVersion.Property.AppUniqueId.ToString(), AppUniqueId);
            if (ProviderType == "Report")
                exp &= Exp.Eq(Infos.AppVersion.Property.AppUniqueId.ToString(), AppUniqueId);
            if (ProviderType == "DashboardPortlet")
                exp &= Exp.Eq(Infos.AppVersion.Property.AppUniqueId.ToString(), AppUniqueId);
            if (ProviderType == "Dashboard" || ProviderType == "Portlet")
                exp &= Exp.Eq(Infos.AppVersion.Property.AppUniqueId.ToString(), AppUniqueId);
            exp &= Exp.Eq(Infos.AppVersion.Property.VersionNo.ToString(), VersionNo);
            // On edit, leaves out this version's own row so saving it again with the same number
            // is not a clash. Example: version 12 with "1.0" matches only if another row, say 15,
            // also has "1.0".
            if (VersionId != 0)
                exp &= !Exp.Eq(Infos.AppVersion.Property.VersionId.ToString(), VersionId);
            srequest.Filter(exp);
            SelectResponse<List<Infos.AppVersion>> versionData = await _appManager.GetVersionsAsync(srequest);
            // Any matching row counts as a clash, whatever its other fields hold.
            if (versionData.Result.Count > 0)
            {
                errors.Add("Version Already Exists");
            }

            exp = srequest.Filter();
            if (ProviderType == "App")
                exp &= Exp.Eq(Infos.AppVersion.Property.AppUniqueId.ToString(), AppUniqueId);
            if (ProviderType == "Widget")
                exp &= Exp.Eq(Infos.AppVersion.Property.AppUniqueId.ToString(), AppUniqueId);
            if (ProviderType == "Report")
                exp &= Exp.Eq(Infos.AppVersion.Property.AppUniqueId.ToString(), AppUniqueId);
            if (ProviderType == "DashboardPortlet")
                exp &= Exp.Eq(Infos.AppVersion.Property.AppUniqueId.ToString(), AppUniqueId);
            if (ProviderType == "Dashboard" || ProviderType == "Portlet")
                exp &= Exp.Eq(Infos.AppVersion.Property.AppUniqueId.ToString(), AppUniqueId);
            exp &= Exp.Eq(Infos.AppVersion.Property.VersionNo.ToString(), this.VersionNo);
            if (VersionId != 0)
                exp &= Exp.Eq(Infos.AppVersion.Property.VersionId.ToString(), this.VersionId);
            srequest.Filter(exp);
            // The "417" code and the single message are the only failure this method produces.
            if (errors.Count > 0)
            {
                return ActionResponse.CreateErrorResponse("417", errors);
            }
            result = ActionResponse.CreateSuccessResponse("Success", null);
            return result;
        }
    }
}
