/*
 * Describes a full-width grid widget for the app builder whose rows come from the AppPermission
 * report, narrowed to the page's installed app. Apart from GetAppConfigurations, every member
 * returns a fixed value that the host reads to place and draw the widget with the report layout.
 * GetAppConfigurations builds a new list of row actions on each call and keeps no state between
 * calls. Create and Edit open the CreateAppPermission form through a Dynamic URL. Delete runs a
 * Static script, and its function name must match between SettingUrl and DynamicJs.
 */
using System.Collections.Generic;
using Ellano.Platform.Themes.Enums;
using Resources = Ellano.Platform.Apps.Resources;
using Ellano.Platform.Forms;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Themes;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;
using Ellano.Core;

namespace Ellano.Platform.Apps.Providers.WidgetProviders
{
    /// <summary>
    /// Grid widget that lists an app's permissions, with create, edit and delete actions.
    /// </summary>
    public class AppPermissionWidgetProvider : IReportWidgetProvider, IWidgetProvider, IAppConfiguration
    {
        /// <summary>
        /// The type name and the assembly name are joined by a comma, as in an assembly-qualified
        /// type name.
        /// </summary>
        public string Assembly => "Ellano.Platform.Apps.Providers.WidgetProviders.AppPermissionWidgetProvider,Ellano.Platform.Apps.Providers";
        public string ThumbImageUrl => "";

        public string ImageUrl => "";

        /// <summary>
        /// UniqueId comes from the Reports keys and names the report behind the grid, while
        /// UniqueKey below comes from the Widgets keys and names the widget itself.
        /// </summary>
        public UniqueKey UniqueId => Resources.Reports.AppPermission;

        public List<WidgetSetting> WidgetSettings => null;
        public string Description => "";

        public string Icon => null;

        public string FilePath => "";

        public string IconName => "";

        public bool IsMandatory => false;

        public string Title => "AppPermissions";

        /// <summary>
        /// This filter has no type segment, unlike the other report widgets. It binds
        /// installedappid from the page's installedappid.
        /// </summary>
        public string Parameter => "installedappid:=:installedappid:1";

        /// <summary>
        /// Each read builds a new list, so a caller that changes it does not affect the next read.
        /// AppBuilder is the only provider listed.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey>
            {
                Resources.Apps.AppBuilder
            };

        public UniqueKey UniqueKey => Resources.Widgets.AppPermission;

        public string IsFilterable => null;

        public WidgetFormat WidgetFormat => WidgetFormat.Named;

        public WidgetType WidgetType => WidgetType.Grid;

        public ColumnWidth Width => ColumnWidth.TwelveColumn;

        public string WidgetLayoutUniqueName => Themes.Resources.WidgetLayouts.Report;

        public string WidgetDesignName => Themes.Resources.WidgetKeys.Report_Default;

        /// <summary>
        /// Js is empty, so the only script this widget supplies is the Delete action's DynamicJs.
        /// </summary>
        public string Js => "";

        /// <summary>
        /// Builds the actions in display order: Create, Edit, Delete.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var appConfigurations = new List<AppConfiguration>();

            // Create needs no SettingUrl because its Dynamic URL opens the CreateAppPermission
            // form. It is the only entry with an icon, and it leaves Ungrouped at its default.
            var appConfiguration = new AppConfiguration
            {
                SettingName = "Create",
                RoleSetting = Resources.RoleSettings.CreateAppPermission,
                SettingUrl = "",
                Permission = PermissionLevel.Add,
                UniqueKey = Resources.AppConfigurations.CreateAppPermission,
                IsDefault = true,
                AppConfigType = AppConfigType.Create,
                AppName = Resources.Apps.AppBuilder,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.Resources.Forms.CreateAppPermission,
                SettingUrlType = SettingUrlType.Dynamic
            };
            // Entries are added in the order they are shown, so Create stays first.
            appConfigurations.Add(appConfiguration);

            // Edit reuses the CreateAppPermission form in the sidebar and is gated by the update
            // right.
            appConfiguration = new AppConfiguration
            {
                SettingName = "Edit",
                RoleSetting = Resources.RoleSettings.UpdateAppPermission,
                SettingUrl = "",
                Permission = PermissionLevel.Add,
                UniqueKey = Resources.AppConfigurations.UpdateAppPermission,
                IsDefault = true,
                AppConfigType = AppConfigType.LaunchSidebar,
                AppName = Resources.Apps.AppBuilder,
                Icon = "",
                Ungrouped = false,
                FormUniqueKey = Forms.Resources.Forms.CreateAppPermission,
                SettingUrlType = SettingUrlType.Dynamic
            };
            appConfigurations.Add(appConfiguration);

            // Delete calls deleteRoleSetting with the row's {{apppermissionid}} after
            // apppermission.js has loaded. The SettingUrl function name and the DynamicJs function
            // name must match.
            appConfiguration = new AppConfiguration
            {
                SettingName = "Delete",
                RoleSetting = Resources.RoleSettings.DeleteAppPermission,
                SettingUrl = "deleteapppermission.js,deleteapppermission({{apppermissionid}});",
                DynamicJs = "deleteapppermission(id){Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFile('platform/apps/components/apppermissions/apppermission.js', function(){Ellano.Platform.Apps.Components.AppPermission.Instance().deleteRoleSetting(id)});}",
                Permission = PermissionLevel.Add,
                UniqueKey = Resources.AppConfigurations.DeleteAppPermission,
                IsDefault = true,
                AppConfigType = AppConfigType.LaunchSidebar,
                AppName = Resources.Apps.AppBuilder,
                Icon = "",
                Ungrouped = false,
                JsFunction = "",
                SettingUrlType = SettingUrlType.Static
            };
            // Delete is the only entry here that sets JsFunction, and it sets it to an empty
            // string. Like Create and Edit, it carries PermissionLevel.Add, so the three actions
            // are told apart by their role settings rather than by Permission.
            appConfigurations.Add(appConfiguration);

            // All three entries have IsDefault set to true and AppName set to AppBuilder.
            return appConfigurations;
        }
    }
}
