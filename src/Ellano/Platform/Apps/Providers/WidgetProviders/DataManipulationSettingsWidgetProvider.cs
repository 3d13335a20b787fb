/*
 * Describes a full-width grid widget for the app builder that lists data-change settings from the
 * DataManipulationSettings report, filtered to the page's installed app. Every property returns a
 * constant that the host uses to find the report, the layout and the width, while
 * GetAppConfigurations returns the actions offered on each row. Each call builds a new list with
 * three new entries, so nothing is shared between calls. Create and Edit both use the
 * CreateManipulationSettings form. Delete reuses the appconfiguration.js delete script, keyed by
 * appconfigurationid.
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
    /// Grid widget that lists an app's data-change settings, with create, edit and delete actions.
    /// </summary>
    public class DataManipulationSettingsWidgetProvider : IReportWidgetProvider, IWidgetProvider, IAppConfiguration
    {
        /// <summary>
        /// The string is this class's namespace and name followed by its assembly name, so it has
        /// to be updated if the class is renamed or moved.
        /// </summary>
        public string Assembly => "Ellano.Platform.Apps.Providers.WidgetProviders.DataManipulationSettingsWidgetProvider,Ellano.Platform.Apps.Providers";
        public string ThumbImageUrl => "";

        public string ImageUrl => "";

        public List<WidgetSetting> WidgetSettings => null;
        public string Description => "";

        public string Icon => null;

        public string FilePath => "";

        public string IconName => "";

        public bool IsMandatory => false;

        public string Title => "DataManipulationSettings";

        /// <summary>
        /// UniqueId is a report key and UniqueKey is a widget key. The two are distinct and name
        /// different things.
        /// </summary>
        public UniqueKey UniqueId => Resources.Reports.DataManipulationSettings;


        /// <summary>
        /// The report's appid parameter is bound from the page's installedappid as a number.
        /// </summary>
        public string Parameter => "appid:=:installedappid:1:number";

        public string LinkUrl => "";

        /// <summary>
        /// The list is built anew on each read, with AppBuilder as the sole provider, so callers
        /// may change it freely.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey>
            {
                Resources.Apps.AppBuilder
            };

        public UniqueKey UniqueKey => Resources.Widgets.DataManipulationSettings;

        public string IsFilterable => null;

        public WidgetFormat WidgetFormat => WidgetFormat.Named;

        public WidgetType WidgetType => WidgetType.Grid;

        public ColumnWidth Width => ColumnWidth.TwelveColumn;

        /// <summary>
        /// The Report layout and the Report_Default design are the same pair that the other
        /// report-backed widgets here use.
        /// </summary>
        public string WidgetLayoutUniqueName => Themes.Resources.WidgetLayouts.Report;

        public string WidgetDesignName => Themes.Resources.WidgetKeys.Report_Default;

        /// <summary>
        /// The widget has no script or template of its own. Js and TemplateText are empty strings,
        /// not null.
        /// </summary>
        public string Js => "";
        public string TemplateText => "";
        /// <summary>
        /// Builds the actions in display order: Create, Edit, Delete.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var appConfigurations = new List<AppConfiguration>();

            // Create leaves SettingUrl empty because its Dynamic URL opens the form named by
            // FormUniqueKey. It alone carries the fa fa-plus icon.
            var appConfiguration = new AppConfiguration
            {
                SettingName = "Create",
                RoleSetting = Resources.RoleSettings.CreateManipulationSettings,
                SettingUrl = "",
                Permission = PermissionLevel.Add,
                UniqueKey = Resources.AppConfigurations.CreateManipulationSettings,
                IsDefault = true,
                AppConfigType = AppConfigType.Create,
                AppName = Resources.Apps.AppBuilder,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.Resources.Forms.CreateManipulationSettings,
                SettingUrlType = SettingUrlType.Dynamic
            };
            // The order of the Add calls is the order in which the actions appear.
            appConfigurations.Add(appConfiguration);

            // Edit reuses the CreateManipulationSettings form in the sidebar and is gated by the
            // update right.
            appConfiguration = new AppConfiguration
            {
                SettingName = "Edit",
                RoleSetting = Resources.RoleSettings.UpdateManipulationSettings,
                SettingUrl = "",
                Permission = PermissionLevel.Add,
                UniqueKey = Resources.AppConfigurations.UpdateManipulationSettings,
                IsDefault = true,
                AppConfigType = AppConfigType.LaunchSidebar,
                AppName = Resources.Apps.AppBuilder,
                Icon = "",
                Ungrouped = false,
                FormUniqueKey = Forms.Resources.Forms.CreateManipulationSettings,
                SettingUrlType = SettingUrlType.Dynamic
            };
            // Edit carries the same PermissionLevel.Add as Create. The role setting, not
            // Permission, sets it apart.
            appConfigurations.Add(appConfiguration);

            // Delete goes through the shared appconfiguration.js deleteAppConfiguration script,
            // with the row keyed by {{appconfigurationid}}. Only the role setting and the unique
            // key differ from the other delete actions.
            appConfiguration = new AppConfiguration
            {
                SettingName = "Delete",
                RoleSetting = Resources.RoleSettings.DeleteManipulationSettings,
                SettingUrl = "deleteappconfig.js,deleteappconfig({{appconfigurationid}});",
                DynamicJs = "deleteappconfig(id){Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFile('platform/apps/components/appconfigurations/appconfiguration.js', function(){Ellano.Platform.Apps.Components.AppConfigurations.Instance().deleteAppConfiguration(id)});}",
                Permission = PermissionLevel.Add,
                UniqueKey = Resources.AppConfigurations.DeleteManipulationSettings,
                IsDefault = true,
                AppConfigType = AppConfigType.LaunchSidebar,
                AppName = Resources.Apps.AppBuilder,
                Icon = "",
                Ungrouped = false,
                SettingUrlType = SettingUrlType.Static
            };
            // The Delete entry sets no FormUniqueKey. Its Static SettingUrl runs the script
            // instead of opening a form.
            appConfigurations.Add(appConfiguration);

            // The caller always receives three entries, each with IsDefault set to true and
            // AppName set to AppBuilder.
            return appConfigurations;
        }
    }
}
