/*
 * Holds everything that describes one app as a single object graph. That covers its identity and
 * display fields, its development organisation and module, and lists of the pieces that belong to
 * it: configurations, permissions, role settings, stages with their roles and reasons, number
 * series, versions, portlets, data APIs and integrations. The class has no behaviour of its own.
 * Where a type name exists both in this namespace and in Apps.Infos, such as AppConfiguration or
 * StageStatus, the lists use the class from this namespace.
 */
using System.Collections.Generic;
using Ellano.Data.Sql;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Portability.Providers;
using Ellano.Platform.Themes.Providers;
using File = Ellano.Core.Helpers.Files.Infos.File;
using Ellano.Platform.Integrations.Providers;

namespace Ellano.Platform.Apps.Providers
{
	public class App : BaseProvider
	{
		#region #1 Constructors 'Public'
		public App()
		{

		}
		#endregion

		#region #2 Properties 'Public'
		public DevOrg DevOrg { get; set; }
        /// <summary>
        /// ModuleTypeExport and ModuleExport hold the module type and module as objects, while the
        /// string properties ModuleType and Module further down hold only text.
        /// </summary>
        public ModuleType ModuleTypeExport { get; set; }
        public Module ModuleExport { get; set; }
        public string AppTitle { get; set; }
        public int AppIndex { get; set; }
        public string IconName { get; set; }
        public string AppColor { get; set; }
        public string Description { get; set; }
        public bool IsDynamic { get; set; }
        public UniqueKey TagCategoryUniqueKey { get; set; }
        public string TemplateText { get; set; }
        public string HeaderText { get; set; }
        public UniqueKey ReportUniqueKey { get; set; }
        public long DefaultWidgetId { get; set; }
        public string SystemName { get; set; }
        public string DefaultWidgetParameters { get; set; }
        public string DefaultWidgetTemplateText { get; set; }
        public string AppUniqueId { get; set; }
        public long InstalledAppId { get; set; }
        public long ParentAppId { get; set; }
        public int AppProviderTypeId { get; set; }
        public string CompanyName { get; set; }
        public string ModuleType { get; set; }
        public string Module { get; set; }
        public int Rating { get; set; }
        public int StatusId { get; set; }
        public UniqueKey ParentAppUniqueKey { get; set; }
        public string AppImage { get; set; }
        public bool IsInstalled { get; set; }
        public bool EnableStage { get; set; }
        public string DocTypeUniqueId { get; set; }
        public string ImageUrl { get; set; }
        public string DisplayText { get; set; }
        public string ReverseText { get; set; }
        public List<string> RoleNames { get; set; }
        /// <summary>
        /// Written out in full because inside this namespace the bare name File resolves to the
        /// File class declared here, ahead of the File alias in the using directives.
        /// </summary>
        public Ellano.Core.Helpers.Files.Infos.File AppImageFileData { get; set; }
        public string BgColor { get; set; }
        public string GroupName { get; set; }
        public string AppVersionNo { get; set; }
        public List<UniqueKey> DependentAppUniqueKeys { get; set; }
        /// <summary>
        /// AppConfiguration here is the Providers class, not the Infos one, because types of the
        /// enclosing namespace are found before those imported by using Ellano.Platform.Apps.Infos.
        /// The same lookup decides StageStatus below.
        /// </summary>
        public List<AppConfiguration> AppConfigurations { get; set; }
        public List<AppPermissions> AppPermissions { get; set; }
        public List<AppRolesettings> AppRoleSettings { get; set; }
        /// <summary>
        /// AppKeyUniqueKey refers to the app key by key and Appkey carries the AppKeys object
        /// itself. They are separate properties, and nothing in this class keeps them in step.
        /// </summary>
        public UniqueKey AppKeyUniqueKey { get; set; }
        public AppKeys Appkey { get; set; }
        public List<Doctype> AppDoctypes { get; set; }
        public List<FormExport> Form { get; set; }
        public List<StageStatus> StageStatus { get; set; }
        public List<Stage> Stages { get; set; }
        public List<StageRole> StageRoles { get; set; }
        public List<DefaultStageRole> DefaultStageRoles { get; set; }
        public List<StageReason> StageReasons { get; set; }
        public List<Series> Series { get; set; }
        public Report Report { get; set; }
        public List<AppVersion> AppVersion { get; set; }
        public List<Portlet> Portlets { get; set; }
        public List<DataApi> DataApis { get; set; }
        public List<DocPropertyActionProviderExport> DocPropertyActionProviders { get; set; }
        public List<PortabilityProvider> PortabilityProviders { get; set; }
        public NotificationRules NotificationRules { get; set; }
        public List<Provider> Integrations { get; set; }
        public bool IsSystemLock { get; set; }
        public string LockPropertyUniqueId { get; set; }
        /// <summary>
        /// EnableSeriesEXport and EnablePermissionsExport are plain flags. This class does not
        /// itself add or drop Series or AppPermissions based on them.
        /// </summary>
        public bool EnableSeriesEXport { get; set; }
        public bool EnablePermissionsExport { get; set; }
        public int AppTypeId { get; set; }
		public bool IsNewImport { get; set; }
        public string SvgIconUrl { get; set; }
        public string OldAppUniqueId { get; set; }
        public bool IsPublic { get; set; }
        public bool EnableBackwardStage { get; set; }
        #endregion

    }
}
