/*
 * Carries the full settings of an installed app and validates them before saving. The settings
 * include titles, icons, module and developer ids, version data, default widget, child duplicates
 * and permission flags. ValidateAsync requires AppTitle. When UniqueId is given, it fetches the
 * installed app with that id through IAppManager, and a hit belonging to a different
 * InstalledAppId is reported as a clash. A static event, raised through AppUpdate_Action, lets
 * other code react to app updates. The synchronous Validate returns null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Dependency;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public class InstalledApp : BaseRequest, IRequest
    {
        public long InstalledAppId { get; set; }
        public string AppTitle { get; set; }
        public int AppIndex { get; set; }
        public int DisplayIndex { get; set; }
        public string IconName { get; set; }
        public string AppColor { get; set; }
        public string Description { get; set; }
        public string RefId { get; set; }
        public bool IsDynamic { get; set; }
        public long ParentAppId { get; set; }
        public string TemplateText { get; set; }
        public string HeaderText { get; set; }
        public long ReportId { get; set; }
        public long DefaultWidgetId { get; set; }
        public string DefaultWidgetParameters { get; set; }
        public string AppProviderUniqueId { get; set; }
        public string DefaultWidgetTemplateText { get; set; }
        public long AppKeyId { get; set; }
        public string UniqueId { get; set; }
        public string DevOrgName { get; set; }
        public string ModuleTypeName { get; set; }
        public string ModuleName { get; set; }
        public long ModuleId { get; set; }
        public long ModuleTypeId { get; set; }
        public long DevOrgId { get; set; }
        public int AppProviderTypeId { get; set; }

        public List<AppDependent> AppDependent { get; set; }
        public long AppGroupId { get; set; }

        public int StatusId { get; set; }

        public string ViewRoleSetting { get; set; }
        public string TableName { get; set; }
        public string PrimaryKeyName { get; set; }
        /// <summary>
        /// Title pairs for duplicated child apps, using the nested DuplicateApp type below.
        /// </summary>
        public List<DuplicateApp> ChildApps { get; set; }
        public bool EnableDefaults { get; set; }
        public bool IsDuplicate { get; set; }
        public long DuplicateId { get; set; }
        public string AppVersion { get; set; }
        public long AppPermissionId { get; set; }
        public bool EnableStage { get; set; }
        public long DefaultDoctypeId { get; set; }
        public string ImageUrl { get; set; }
        public File SvgFileData { get; set; }
        public File FileData { get; set; }
        public string DisplayText { get; set; }
        public string ReverseText { get; set; }
        public string RoleIds { get; set; }
        public bool IsSystemLock { get; set; }
        public long LockAppliedOn { get; set; }
        public bool IsSyncEnabled { get; set; }
        public bool EnableSeriesExport { get; set; }
        public bool EnablePermissionsExport { get; set; }
        public int AppTypeId { get; set; }
        public string VersionFilePath { get; set; }
        public bool IsUpdateAvailable { get; set; }
        public string ProviderType { get; set; }
        public string SvgIconUrl { get; set; }
        public long ReportColumnId { get; set; }
        public bool IsPublic { get; set; }
        public bool EnableBackwardStage { get; set; }
        /// <summary>
        /// Returns null; the checks are done only by ValidateAsync.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
        public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            List<string> errors = new List<string>();

            if (string.IsNullOrEmpty(AppTitle))
                errors.Add("App name is required");

            SelectRequest srequest = SelectRequest.FromRequest(request);
            IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();
            // With no UniqueId there is no lookup, so only the title check applies.
            if (!string.IsNullOrEmpty(UniqueId))
            {
                SelectResponse<Infos.InstalledApp> appinfo = await _appManager.GetInstalledAppAsync(srequest, UniqueId);
                // Skips the check when the found app is this same app, so an edit keeps its own
                // title and id. A new app with InstalledAppId 0 clashes with any found app whose
                // id is not 0.
                if (appinfo.Result != null && appinfo.Result.InstalledAppId!=InstalledAppId)
                {
                    // Adds at most one clash error, and a title match takes precedence. Example:
                    // found app 5 titled "Sales" and this request, id 0, titled "Sales" gives only
                    // "App name already exists".
                    if (appinfo.Result.AppTitle == AppTitle)
                    {
                        errors.Add("App name already exists");
                    }
                    else if (appinfo.Result.UniqueId == UniqueId)
                    {
                        errors.Add("UniqueId already exists");
                    }
                }

            }
            // Errors build up, so a missing title and a clash are returned together.
            return errors.Count == 0 ? ActionResponse.CreateSuccessResponse("Success", null) : ActionResponse.CreateErrorResponse("Error", errors);
        }
        public delegate void OnAppUpdateActionHandler(ActionRequest request, InstalledApp reqObj);
        /// <summary>
        /// Static, so every InstalledApp shares the same handlers, and they stay attached until
        /// removed.
        /// </summary>
        public static event OnAppUpdateActionHandler OnAppUpdateAction;
        public static void AppUpdate_Action(ActionRequest request, InstalledApp reqObj)
        {
            // Does nothing when no handler is attached. Otherwise handlers run on the caller's
            // thread, in the order they were added.
            if (OnAppUpdateAction != null)
                OnAppUpdateAction(request, reqObj);
        }
        /// <summary>
        /// Pairs an existing app title with the title its copy should get.
        /// </summary>
        public class DuplicateApp
        {
            public string OldAppTitle { get; set; }
            public string NewAppTitle { get; set; }
        }
        
    }
}
