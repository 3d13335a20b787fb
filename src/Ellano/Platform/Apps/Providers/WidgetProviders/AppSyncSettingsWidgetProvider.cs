/*
 * Describes a full-width grid widget for the app builder that lists sync settings from the
 * AppSyncSettings report, filtered to the installed app on the page. The fixed properties tell the
 * host which report, layout, design and width to use, and GetAppConfigurations supplies the row
 * actions. Each call builds a new list of three actions and shares no state with other calls.
 * Create and Edit open the CreateAppSyncSettings form. Delete loads the shared appconfiguration.js
 * script and passes it the row's appconfigurationid.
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
    /// Grid widget that lists an app's sync settings, with create, edit and delete actions.
    /// </summary>
    public class AppSyncSettingsWidgetProvider : IReportWidgetProvider, IWidgetProvider, IAppConfiguration
    {
        /// <summary>
        /// It spells out this class's own namespace and name followed by the assembly name, so it
        /// goes stale if either the class or its namespace changes.
        /// </summary>
        public string Assembly => "Ellano.Platform.Apps.Providers.WidgetProviders.AppSyncSettingsWidgetProvider,Ellano.Platform.Apps.Providers";
        public string ThumbImageUrl => "";

        public string ImageUrl => "";

        public List<WidgetSetting> WidgetSettings => null;
        public string Description => "";

        public string Icon => null;

        public string FilePath => "";

        public string IconName => "";

        public bool IsMandatory => false;

        public string Title => "AppSyncSettings";

        /// <summary>
        /// The key is taken from the Reports keys and names the report that supplies the rows. It
        /// is separate from the widget key in UniqueKey.
        /// </summary>
        public UniqueKey UniqueId => Resources.Reports.AppSyncSettings;


        /// <summary>
        /// The report's appid parameter is bound from the page's installedappid as a number.
        /// </summary>
        public string Parameter => "appid:=:installedappid:1:number";

        public string LinkUrl => "";

        /// <summary>
        /// A new list is built on every read, and AppBuilder is its only entry.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey>
            {
                Resources.Apps.AppBuilder
            };

        public UniqueKey UniqueKey => Resources.Widgets.AppSyncSettings;

        public string IsFilterable => null;

        public WidgetFormat WidgetFormat => WidgetFormat.Named;

        public WidgetType WidgetType => WidgetType.Grid;

        public ColumnWidth Width => ColumnWidth.TwelveColumn;

        /// <summary>
        /// The report layout and its default design draw the grid. Both values come from the Themes
        /// resources rather than from this app's Resources alias.
        /// </summary>
        public string WidgetLayoutUniqueName => Themes.Resources.WidgetLayouts.Report;

        public string WidgetDesignName => Themes.Resources.WidgetKeys.Report_Default;

        /// <summary>
        /// Js and TemplateText are empty, so the widget adds no script or template beyond the
        /// Delete action's DynamicJs.
        /// </summary>
        public string Js => "";
        public string TemplateText => "";
        /// <summary>
        /// Builds the actions in display order: Create, Edit, Delete.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var appConfigurations = new List<AppConfiguration>();

            // Create uses a Dynamic URL with an empty SettingUrl, so opening it relies on
            // FormUniqueKey. It is the only action with an icon.
            var appConfiguration = new AppConfiguration
            {
                SettingName = "Create",
                RoleSetting = Resources.RoleSettings.CreateAppSyncSettings,
                SettingUrl = "",
                Permission = PermissionLevel.Add,
                UniqueKey = Resources.AppConfigurations.CreateAppSyncSettings,
                IsDefault = true,
                AppConfigType = AppConfigType.Create,
                AppName = Resources.Apps.AppBuilder,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.Resources.Forms.CreateAppSyncSettings,
                SettingUrlType = SettingUrlType.Dynamic
            };
            // Adding the entries in sequence fixes the display order that the method's summary
            // lists.
            appConfigurations.Add(appConfiguration);

            // Edit reuses the CreateAppSyncSettings form in the sidebar and is gated by the update
            // right.
            appConfiguration = new AppConfiguration
            {
                SettingName = "Edit",
                RoleSetting = Resources.RoleSettings.UpdateAppSyncSettings,
                SettingUrl = "",
                Permission = PermissionLevel.Add,
                UniqueKey = Resources.AppConfigurations.UpdateAppSyncSettings,
                IsDefault = true,
                AppConfigType = AppConfigType.LaunchSidebar,
                AppName = Resources.Apps.AppBuilder,
                Icon = "",
                Ungrouped = false,
                FormUniqueKey = Forms.Resources.Forms.CreateAppSyncSettings,
                SettingUrlType = SettingUrlType.Dynamic
            };
            appConfigurations.Add(appConfiguration);

            // Delete goes through the same appconfiguration.js deleteAppConfiguration script as
            // the configurations widget. The row is keyed by {{appconfigurationid}}, and the
            // action is gated by the sync-settings delete right.
            appConfiguration = new AppConfiguration
            {
                SettingName = "Delete",
                RoleSetting = Resources.RoleSettings.DeleteAppSyncSettings,
                SettingUrl = "deleteappconfig.js,deleteappconfig({{appconfigurationid}});",
                DynamicJs = "deleteappconfig(id){Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFile('platform/apps/components/appconfigurations/appconfiguration.js', function(){Ellano.Platform.Apps.Components.AppConfigurations.Instance().deleteAppConfiguration(id)});}",
                Permission = PermissionLevel.Add,
                UniqueKey = Resources.AppConfigurations.DeleteAppSyncSettings,
                IsDefault = true,
                AppConfigType = AppConfigType.LaunchSidebar,
                AppName = Resources.Apps.AppBuilder,
                Icon = "",
                Ungrouped = false,
                SettingUrlType = SettingUrlType.Static
            };
            // Every action, Delete included, carries PermissionLevel.Add, so the role setting on
            // each entry is what separates them.
            appConfigurations.Add(appConfiguration);

            // The list always has exactly three entries, all with IsDefault set to true and
            // AppName set to AppBuilder.
            return appConfigurations;
        }
    }
}
