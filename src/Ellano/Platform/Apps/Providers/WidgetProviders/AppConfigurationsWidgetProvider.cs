/*
 * Describes an AppBuilder grid widget for app configurations, laid out with the report layout and
 * design, and supplies the four actions offered on it. The descriptive members are fixed values.
 * GetAppConfigurations builds a new list on each call holding Create, Edit, Delete and Activate,
 * in that order. Create and Edit point at a form key with a dynamic setting URL. Delete and
 * Activate instead carry a script call in SettingUrl plus the JavaScript that defines that call in
 * DynamicJs.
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
    public class AppConfigurationsWidgetProvider : IReportWidgetProvider, IWidgetProvider, IAppConfiguration
    {
        public string Assembly => "Ellano.Platform.Apps.Providers.WidgetProviders.AppConfigurationsWidgetProvider,Ellano.Platform.Apps.Providers";
        public string ThumbImageUrl => "";

        public string ImageUrl => "";

        public List<WidgetSetting> WidgetSettings => null;
        public string Description => "";

        public string Icon => null;

        public string FilePath => "";

        public string IconName => "";

        public bool IsMandatory => false;

        public string Title => "AppConfigurations";

        /// <summary>
        /// UniqueId takes a key from Resources.Reports, while UniqueKey further down takes one from
        /// Resources.Widgets. The two are separate keys, not copies of each other.
        /// </summary>
        public UniqueKey UniqueId => Resources.Reports.AppConfigurations;


        /// <summary>
        /// The string holds two entries separated by '|', one naming installedappid and one naming
        /// widgetid. It is passed on as text and nothing in this class parses it.
        /// </summary>
        public string Parameter => "installedappid:=:installedappid:1:number|widgetid:=:0:2:number";

        public string LinkUrl => "";

        /// <summary>
        /// Each read creates a new single-item list, so changes made by callers never persist.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey>
            {
                Resources.Apps.AppBuilder
            };

        public UniqueKey UniqueKey => Resources.Widgets.AppConfigurations;

        public string IsFilterable => null;

        public WidgetFormat WidgetFormat => WidgetFormat.Named;

        public WidgetType WidgetType => WidgetType.Grid;

        public ColumnWidth Width => ColumnWidth.TwelveColumn;

        public string WidgetLayoutUniqueName => Themes.Resources.WidgetLayouts.Report;

        public string WidgetDesignName => Themes.Resources.WidgetKeys.Report_Default;

        public string Js => "";

        public string TemplateText => "";

        /// <summary>
        /// A single local variable is reassigned for each entry, but every object is added to the
        /// list before the next one is built. The list therefore ends up with four distinct
        /// objects, in order Create, Edit, Delete, Activate.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var appConfigurations = new List<AppConfiguration>();

            var appConfiguration = new AppConfiguration
            {
                SettingName = "Create",
                RoleSetting = Resources.RoleSettings.CreateAppConfigurations,
                SettingUrl = "",
                Permission = PermissionLevel.Add,
                UniqueKey = Resources.AppConfigurations.CreateAppConfigurations,
                IsDefault = true,
                AppConfigType = AppConfigType.Create,
                AppName = Resources.Apps.AppBuilder,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.Resources.Forms.CreateAppConfigurations,
                SettingUrlType = SettingUrlType.Dynamic
            };
            appConfigurations.Add(appConfiguration);

            // Edit keeps the CreateAppConfigurations form key, so Create and Edit open the same
            // form. Its AppConfigType is LaunchSidebar rather than Create.
            appConfiguration = new AppConfiguration
            {
                SettingName = "Edit",
                RoleSetting = Resources.RoleSettings.UpdateAppConfigurations,
                SettingUrl = "",
                Permission = PermissionLevel.Add,
                UniqueKey = Resources.AppConfigurations.UpdateAppConfigurations,
                IsDefault = true,
                AppConfigType = AppConfigType.LaunchSidebar,
                AppName = Resources.Apps.AppBuilder,
                Icon = "",
                Ungrouped = false,
                FormUniqueKey = Forms.Resources.Forms.CreateAppConfigurations,
                SettingUrlType = SettingUrlType.Dynamic
            };
            appConfigurations.Add(appConfiguration);

            // SettingUrl names a script file and a call, separated by a comma. The double-braced
            // token inside the call is left unresolved here. The call's function name must match
            // the function declared in DynamicJs.
            appConfiguration = new AppConfiguration
            {
                SettingName = "Delete",
                RoleSetting = Resources.RoleSettings.DeleteAppConfigurations,
                SettingUrl = "deleteappconfig.js,deleteappconfig({{appconfigurationid}});",
                DynamicJs = "deleteappconfig(id){Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFile('platform/apps/components/appconfigurations/appconfiguration.js', function(){Ellano.Platform.Apps.Components.AppConfigurations.Instance().deleteAppConfiguration(id)});}",
                Permission = PermissionLevel.Add,
                UniqueKey = Resources.AppConfigurations.DeleteAppConfigurations,
                IsDefault = true,
                AppConfigType = AppConfigType.LaunchSidebar,
                AppName = Resources.Apps.AppBuilder,
                Icon = "",
                Ungrouped = false,
                SettingUrlType = SettingUrlType.Static
            };
            appConfigurations.Add(appConfiguration);

            appConfiguration = new AppConfiguration
            {
                SettingName = "Activate",
                RoleSetting = Resources.RoleSettings.UpdateAppConfigurations,
                SettingUrl = "updateconfigstatus.js,updateconfigstatus({{statusid}},{{appconfigurationid}});",
                DynamicJs = "updateconfigstatus(statusId, appConfigurationId){Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFile('platform/apps/components/appconfigurations/appconfiguration.js', function(){Ellano.Platform.Apps.Components.AppConfigurations.Instance().UpdateConfigStatus(statusId, appConfigurationId)});}",
                Permission = PermissionLevel.Add,
                UniqueKey = Resources.AppConfigurations.UpdateConfigurationStatus,
                IsDefault = true,
                AppConfigType = AppConfigType.LaunchSidebar,
                AppName = Resources.Apps.AppBuilder,
                Icon = "",
                Ungrouped = false,
                SettingUrlType = SettingUrlType.Static
            };
            appConfigurations.Add(appConfiguration);

            return appConfigurations;
        }
    }
}
