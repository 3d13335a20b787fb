/*
 * Describes the Sources report widget to the platform and supplies its two app actions. The widget
 * members are fixed values: the report it shows, its layout, a full twelve-column width and its
 * keys. GetAppConfigurations builds a new list on each call, holding an Add Source button and a
 * Delete row action. Both actions need row-modify permission, and each is tied to its own role
 * setting. Each action's behaviour is a JavaScript snippet in DynamicJs that loads script files on
 * demand and then calls into them.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Integrations.Resources;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Themes.Resources;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Apps.Enums;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;

namespace Ellano.Platform.Integrations.Providers.WidgetProviders
{
    using Ellano.Platform.Integrations.Resources;

    public class AddSourceReportWidgetProvider : IWidgetProvider, IReportWidgetProvider, IAppConfiguration
    {
        #region IWidgetProvider
       
        /// <summary>
        /// Names this class and its assembly in the TypeName,AssemblyName form, so a rename of the
        /// class, namespace or assembly must be mirrored in this string.
        /// </summary>
        public string Assembly => "Ellano.Platform.Integrations.Providers.WidgetProviders.AddSourceReportWidgetProvider,Ellano.Platform.Integrations";
        public string ThumbImageUrl => "";
        public string ImageUrl => "";
        /// <summary>
        /// UniqueId and ReportUniqueId both use Reports.SourceSettings, while the widget's own
        /// UniqueKey is Widgets.AddSource.
        /// </summary>
        public UniqueKey UniqueId => Reports.SourceSettings;
        public List<WidgetSetting> WidgetSettings => null;


        #endregion

        #region IReportWidgetProvider

        public string Description => "";

        public string Icon => null;

        public string FilePath => "";

        public string IconName => "";

        public bool IsMandatory => false;

        public string Title => "Sources";

        public UniqueKey ReportUniqueId => Reports.SourceSettings;

        /// <summary>
        /// Two names joined by :=:, the same delimited shape as the Parameter of
        /// IntegratorDetailsWidgetProvider.
        /// </summary>
        public string Parameter => "refguid:=:versionguid";

        public string LinkUrl => "";

        public List<UniqueKey> AppProviders => null;

        public UniqueKey UniqueKey => Widgets.AddSource;

        public string IsFilterable => null;

        public WidgetFormat WidgetFormat => WidgetFormat.Default;

        public WidgetType WidgetType => WidgetType.Report;

        public ColumnWidth Width => ColumnWidth.Twelve;

        public string WidgetLayoutUniqueName => WidgetLayouts.Report;

        public string WidgetDesignName => WidgetKeys.Report_Default;

        public string Js => "";

        public string TemplateText => "";

        #endregion

        #region IAppConfiguration

        public List<AppConfiguration> GetAppConfigurations()
        {
            List<AppConfiguration> config = new List<AppConfiguration>();
            // The load name after the comma in SettingUrl matches the load key that DynamicJs
            // defines; that function fetches addsource.js and only calls AddSource init inside the
            // load callback, once the file is available.
            AppConfiguration addsync = new AppConfiguration
            {
                SettingName = "Add Source",
                SettingUrl = "sourcesetting.js,load();",
                Permission = PermissionLevel.ModifyRow,
                RoleSetting = RoleSettings.CreateSource,
                UniqueKey = Integrations.Resources.AppConfigurations.AddSyncSetting,
                IsDefault = true,
                AppConfigType = AppConfigType.Button,
                Icon = "fa fa-plus",
                AppName = Integrations.Resources.Apps.Sources,
                FormUniqueKey = null,
                SettingUrlType = SettingUrlType.CustomFunction,
                Ungrouped = false,
                JsFunction = "",
                DynamicJs = "load:function(){Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFile('platform/sources/components/addsource.js', function () {Ellano.Platform.Sources.Components.AddSource.Instance().init();});}",
                PropertyIndex = 0
            };

            // The {{sourcesettingid}} placeholder in SettingUrl has the same name as the parameter
            // of the delete function in DynamicJs. That function loads two scripts, calls
            // deleteSourceSetting with the id, and shows the response message once the returned
            // promise resolves.
            AppConfiguration deletesync = new AppConfiguration
            {
                SettingName = "Delete",
                SettingUrl = "sourcesetting.js,delete({{sourcesettingid}});",
                Permission = PermissionLevel.ModifyRow,
                RoleSetting = RoleSettings.DeleteSource,
                UniqueKey = Integrations.Resources.AppConfigurations.DeleteSyncSetting,
                IsDefault = true,
                AppConfigType = AppConfigType.RowAction,
                Icon = "fa fa-plus",
                AppName = Integrations.Resources.Apps.Sources,
                FormUniqueKey = null,
                SettingUrlType = SettingUrlType.CustomFunction,
                Ungrouped = false,
                JsFunction = "",
                DynamicJs = "delete:function(sourcesettingid){ Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFiles(['platform/sources/components/addsource.js', 'platform/sources/managers/sourcemanager.js'], function () { Ellano.Platform.Sources.Managers.SourceManager.Instance().deleteSourceSetting(sourcesettingid).then(function (response) { MessageHelper.Instance().showSuccess(response.message, ''); }); }); }",
                PropertyIndex = 2
            };


            // Add comes before Delete in the returned list, and both carry IsDefault true.
            config.Add(addsync);
            config.Add(deletesync);
            return config;
        }
        #endregion
    }
}
