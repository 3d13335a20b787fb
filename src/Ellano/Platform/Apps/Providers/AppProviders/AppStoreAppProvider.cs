/*
 * Describes the App Store app with fixed property values and list-building methods, in the same
 * shape as the App Builder provider. Each Get method builds a new list per call: two configuration
 * entries, both gated by the ViewAppStore role setting, three permissions, and two detail
 * portlets. The dependency, linked-app and search methods return null, and SeedData reports
 * success without writing data. The class keeps no state, so nothing depends on the order of
 * calls.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Resources;
using Ellano.Helpers;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DevOrgs.Managers;
using Ellano.Dependency;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Apps.Providers.AppProviders
{
    /// <summary>
    /// Describes the App Store app, which is installed by default and has no default widget; it
    /// offers uninstall and import settings.
    /// </summary>
    public class AppStoreAppProvider : BaseAppProvider, IAppProvider, IAppConfiguration
    {
        #region Properties

        public string FriendlyName => "App Store";
        public string GroupName => "Customization";
        /// <summary>
        /// AppImage is an empty string here, while IconName holds a Font Awesome class.
        /// </summary>
        public string AppImage => "";
        public string IconName => "fa fa-flask";
        /// <summary>
        /// The same key is returned by both UniqueKey properties below.
        /// </summary>
        public UniqueKey UniqueId => Ellano.Platform.Apps.Resources.Apps.AppStore;
        /// <summary>
        /// Description is a separate literal, not derived from FriendlyName.
        /// </summary>
        public string Description => "App Sore";
        public string BackgroudColor => "indigo";
        public bool InstallByDefault => true;
        /// <summary>
        /// The report, role-setting and app keys are the AppStore members of the same resource
        /// classes that App Builder uses.
        /// </summary>
        public UniqueKey ParentReport => Platform.Apps.Resources.Reports.AppStore;
        public UniqueKey ViewRoleSetting => Platform.Apps.Resources.RoleSettings.ViewAppStore;
        public UniqueKey AppKey => Platform.Apps.Resources.AppKeys.AppStore;
        /// <summary>
        /// A null DefaultWidget, while DefaultWidgetTemplateText and DefaultWidgetParameters are
        /// still supplied.
        /// </summary>
        public UniqueKey DefaultWidget => null;
        /// <summary>
        /// The template text starts and ends with spaces, unlike the App Builder template.
        /// </summary>
        public string DefaultWidgetTemplateText => " <div class='app_defaultwidget'><div class='d-flex align-items-center'><div class='avatar biz-detail-avatar' data-src='{{imageurl}}' data-icon-name='{{iconname}}'></div><div><h5 class='biz-header-main-text' id='Column1'>{{apptitle}}</h5></div></div></div> ";
        /// <summary>
        /// The template above has placeholders for image, icon and title but no version line; the
        /// parameter mapping is the same as App Builder's.
        /// </summary>
        public string DefaultWidgetParameters => "installedappid:=:recordid";
        /// <summary>
        /// The public UniqueKey and the explicit IAppConfiguration.UniqueKey return the same key.
        /// </summary>
        public  UniqueKey UniqueKey => Ellano.Platform.Apps.Resources.Apps.AppStore;
        /// <summary>
        /// App Store names no parent app.
        /// </summary>
        public UniqueKey ParentAppKey => null;
        UniqueKey IAppConfiguration.UniqueKey => Ellano.Platform.Apps.Resources.Apps.AppStore;
        #endregion

        #region Overrides

        /// <summary>
        /// Both settings are gated by the View role setting but still carry
        /// PermissionLevel.Administrate.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            // A new list is built per call, so callers can change it freely.
            List<AppConfiguration> lstAppSettings = new List<AppConfiguration>();

            // Shown as an icon and named Uninstall, yet it calls appStatus() under the
            // UpdateAppStatus key.
            AppConfiguration appConfigUninstallApp = new AppConfiguration()
            {
                SettingName = "Uninstall",
                RoleSetting = Platform.Apps.Resources.RoleSettings.ViewAppStore,
                SettingUrl = "platform/appstore/components/appstore.js",
                Permission = PermissionLevel.Administrate,
                UniqueKey = Platform.Apps.Resources.AppConfigurations.UpdateAppStatus,
                IsDefault = true,
                AppConfigType = AppConfigType.Icon,
                SettingUrlType = SettingUrlType.Link,
                JsFunction = "Ellano.Platform.AppStore.Components.AppStore.Instance().appStatus();",
            };
            lstAppSettings.Add(appConfigUninstallApp);

            // Calls import(false) on the import component, whereas App Builder calls
            // showImport(false).
            AppConfiguration appConfigManageImportApp = new AppConfiguration()
            {
                SettingName = "Import",
                RoleSetting = Platform.Apps.Resources.RoleSettings.ViewAppStore,
                SettingUrl = "platform/apps/components/import.js",
                Permission = PermissionLevel.Administrate,
                UniqueKey = Platform.Apps.Resources.AppConfigurations.ImportApps,
                IsDefault = true,
                AppConfigType = AppConfigType.Settings,
                SettingUrlType = SettingUrlType.Link,
                JsFunction = "Ellano.Platform.Apps.Components.Import.Instance().import(false);",
                Ungrouped = false
            };
            lstAppSettings.Add(appConfigManageImportApp);

            // Returns two entries, both gated by ViewAppStore and both marked IsDefault.
            return lstAppSettings;
        }

        /// <summary>
        /// View and Manage offer the scoped levels, while Administrate offers only Allow and
        /// Administrate.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            List<AppPermission> lstAppPermissions = new List<AppPermission>();

            // Its SystemName is the key that ViewRoleSetting returns and that gates both
            // configuration entries.
            AppPermission appPermissionView = new AppPermission()
            {
                Description = "View App Store",
                SettingName = "View",
                SystemName = Platform.Apps.Resources.RoleSettings.ViewAppStore,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Allow,
                    PermissionLevel.Inherit,
                    PermissionLevel.Self,
                    PermissionLevel.Group
                },
                SettingType = SettingType.Visibility
            };
            lstAppPermissions.Add(appPermissionView);

            AppPermission appPermissionManage = new AppPermission()
            {
                Description = "Manage App Store",
                SettingName = "Manage",
                SystemName = Platform.Apps.Resources.RoleSettings.ManageAppStore,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Allow,
                    PermissionLevel.Inherit,
                    PermissionLevel.Self,
                    PermissionLevel.Group
                },
                SettingType = SettingType.Management
            };
            lstAppPermissions.Add(appPermissionManage);

            AppPermission appPermissionAdministrate = new AppPermission()
            {
                Description = "Administrate App Store",
                SettingName = "Administrate",
                SystemName = Platform.Apps.Resources.RoleSettings.AdministrateAppStore,
                ApplicableValues = new List<PermissionLevel>
                {
                    PermissionLevel.Allow,
                    PermissionLevel.Administrate
                },
                SettingType = SettingType.Administration
            };
            lstAppPermissions.Add(appPermissionAdministrate);
            // Returns three permissions in the order View, Manage, Administrate.
            return lstAppPermissions;
        }

        /// <summary>
        /// Two portlets, each holding a single widget at WidgetIndex 1.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            // Both widget keys come from the Apps resource class, and each portlet uses its own
            // variable.
            List<PortletWidget> lstProtletWdgets = new List<PortletWidget>();
            PortletWidget protletWidgets1 = new PortletWidget()
            {
                PortletName = "Details",
                PortletIndex = 1,
                WidgetIndex = 1,
                WidgetUniqueId = Platform.Apps.Resources.Widgets.AppDetails
            };
            lstProtletWdgets.Add(protletWidgets1);

            PortletWidget protletWidgets2 = new PortletWidget()
            {
                PortletName = "Dependencies",
                PortletIndex = 2,
                WidgetIndex = 1,
                WidgetUniqueId = Platform.Apps.Resources.Widgets.DependentApps
            };
            lstProtletWdgets.Add(protletWidgets2);

            // Returns two portlets at indices 1 and 2.
            return lstProtletWdgets;
        }
        #endregion

        public List<string> GetDependencies()
        {
            // Returns null, not an empty list, so callers must check for null as they do for App
            // Builder.
            return null;
        }

        public List<LinkedApp> GetLinkedApps()
        {
            return null;
        }

        /// <summary>
        /// The request is not read, and null is returned for any search.
        /// </summary>
        public List<string> GetSearchResults(SelectRequest request)
        {
            return null;
        }

        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            // Neither argument is read; success is reported for any installed app id.
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
