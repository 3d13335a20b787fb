/*
 * Describes the services list shown on a provider record. It is a full-width HTML report widget
 * bound to ServicesReport, filtered to the current record and offered to the Providers app.
 * GetAppConfigurations adds four actions: a Create Service toolbar link and the Edit, De-Activate
 * and Activate row actions. Only Create Service and De-Activate carry DynamicJs. Edit calls the
 * load function that Create Service defines, and Activate calls the status function that
 * De-Activate defines, so those function names and argument lists must stay aligned across
 * entries.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Integrations.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Providers;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;

namespace Ellano.Platform.Integrations.Providers.WidgetProviders
{
    using Ellano.Platform.Integrations.Resources;

    /// <summary>
    /// Report widget that lists the services for a provider record. It also supplies the create,
    /// edit and status actions.
    /// </summary>
    public class ServiceReportWidgetProvider : IWidgetProvider, IReportWidgetProvider
    {
        public string Assembly => "Ellano.Platform.Integrations.Providers.WidgetProviders.ServiceReportWidgetProvider,Ellano.Platform.Integrations";
        public string ThumbImageUrl => "";
        public string ImageUrl => "";
        /// <summary>
        /// UniqueId and ReportUniqueId return the same ServicesReport key, while the widget's own
        /// key is ServiceDetails.
        /// </summary>
        public UniqueKey UniqueId => Resources.Reports.ServicesReport;
        public List<WidgetSetting> WidgetSettings { get { return null; } }
        public string Description => "";
        public string Icon => null;
        public string FilePath => "";
        public string IconName => "";
        public bool IsMandatory => false;
        public string Title => "Service Details";
        public UniqueKey ReportUniqueId => Resources.Reports.ServicesReport;
        /// <summary>
        /// Filters the report so providerid equals the id of the current record.
        /// </summary>
        public string Parameter { get { return "providerid:=:recordid"; } }
        public string LinkUrl => "";
        /// <summary>
        /// Every action below sets AppName to this same Providers app, matching the widget's single
        /// app provider.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey>() { Resources.Apps.Providers };
        public UniqueKey UniqueKey => Resources.Widgets.ServiceDetails;
        public string IsFilterable => null;
        public WidgetFormat WidgetFormat => Themes.Enums.WidgetFormat.Html;
        public WidgetType WidgetType => Themes.Enums.WidgetType.Report;
        public ColumnWidth Width => ColumnWidth.Full;
        public string WidgetLayoutUniqueName => Themes.Resources.WidgetLayouts.Report;
        public string WidgetDesignName => Themes.Resources.WidgetKeys.Report_Default;
        public string Js => "";
        public string TemplateText => "";
        /// <summary>
        /// Builds a new list on each call and adds the entries in the order of their PropertyIndex,
        /// 0 to 3.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            List<AppConfiguration> appConfigurations = new List<AppConfiguration>();
            // This toolbar link calls load(0). load fetches six scripts: the create-service and
            // create-provider components, the API builder and three enum scripts. Only in their
            // callback does it pass serviceId to CreateService.Instance().init, so 0 reaches init
            // where a row action passes a real id. Creating needs the CreateProvider role setting,
            // while the other entries need UpdateProvider.
            AppConfiguration appConfiguration = new AppConfiguration
            {
                SettingName = "Create Service",
                RoleSetting = Resources.RoleSettings.CreateProvider,
                SettingUrl = "createservice.js,load(0);",
                Permission = PermissionLevel.Apply,
                UniqueKey = Resources.AppConfigurations.CreateService,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.TopLink,
                AppName = Resources.Apps.Providers,
                Icon = "fa fa-plus",
                FormUniqueKey = null,
                SettingUrlType = SettingUrlType.JavaScript,
                Ungrouped = false,
                JsFunction = "",
                DynamicJs = "load:function(serviceId){debugger;Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFiles([\"platform/integrations/components/createservice.js\",\"platform/integrations/components/createprovider.js\",\"platform/dataapis/components/apibuilder.js\",\"platform/integrations/enums/integratortype.js\",\"platform/integrations/enums/settingtype.js\",\"platform/integrations/enums/servicetype.js\"],"
                + "function(){Ellano.Platform.Integrations.Components.CreateService.Instance().init(serviceId);});}",
                PropertyIndex = 0
            };
            appConfigurations.Add(appConfiguration);

            // Edit has empty DynamicJs and reuses load from the Create Service entry. A row with
            // serviceid 12 produces load(12), which initialises CreateService with 12.
            appConfiguration = new AppConfiguration
            {
                SettingName = "Edit",
                RoleSetting = RoleSettings.UpdateProvider,
                SettingUrl = "createservice.js,load({{serviceid}});",
                Permission = PermissionLevel.Apply,
                UniqueKey = Resources.AppConfigurations.UpdateService,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.DoubleEntryPopUp,
                AppName = Resources.Apps.Providers,
                Icon = "fa fa-pencil",
                FormUniqueKey = null,
                SettingUrlType = SettingUrlType.JavaScript,
                Ungrouped = false,
                PropertyIndex = 1,
                JsFunction = "",
                DynamicJs = ""
            };
            appConfigurations.Add(appConfiguration);

            // De-Activate passes status 2 and Activate passes 1. JsFunction hides this row's
            // De-Activate link and shows Activate when the row's statusid is already 2; the
            // interpolated strings escape each brace twice, so the output is the plain
            // {{serviceid}} token. DynamicJs asks for confirmation and then calls
            // IntegrationManager.updateServiceStatus. Once that resolves, it recolours
            // #id_<serviceId>, shows the response message and swaps which link is hidden.
            appConfiguration = new AppConfiguration
            {
                SettingName = "De-Activate",
                RoleSetting = RoleSettings.UpdateProvider,
                SettingUrl = "servicestatus.js,updateServiceStatus({{serviceid}},2);",
                Permission = PermissionLevel.Apply,
                UniqueKey = Resources.AppConfigurations.DeActivateService,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.DoubleEntryPopUp,
                AppName = Resources.Apps.Providers,
                SettingUrlType = SettingUrlType.JavaScript,
                JsFunction = "if({{statusid}}==2)"
                      + "{"
                      + $"$('#widgetconfig_{{{{serviceid}}}}_De-Activate').addClass('hidden');"
                      + $"$('#widgetconfig_{{{{serviceid}}}}_Activate').removeClass('hidden');"
                      + "}",
                DynamicJs = "updateServiceStatus:function(serviceId, statusId)"
                     + "{"
                     + "var StatusId;"
                     + "if (statusId == 2)"
                     + "{"
                     + "Status = \"De-Activate\";"
                     + "StatusId = 2;"
                     + "}"
                     + "else"
                     + "{ Status = \"Activate\"; "
                     + "StatusId = 1; "
                     + "} "
                     + "bootbox.confirm(\"Are You Sure You Want to \"+ Status +\" ?\", function(result) "
                     + "{ "
                     + "if (result == true) "
                     + "{ "
                     + "Ellano.Platform.Integrations.Managers.IntegrationManager.Instance().updateServiceStatus(serviceId, statusId).then(function(response) "
                     + "{"
                     + "if (statusId== 2) {$(\"#id_\" + serviceId).removeClass(\"text-success\"); $(\"#id_\" + serviceId).addClass(\"text-danger\"); } "
                     + "else {$(\"#id_\"+ serviceId).removeClass(\"text-danger\"); $(\"#id_\" + serviceId).addClass(\"text-success\"); }"
                          + ("MessageHelper.Instance().showSuccess(response.message, 'Ellano_ValidationSummary'); ")
                           + " if(statusId ==1){$(\"#widgetconfig_\"+serviceId+\"_Activate\").addClass('hidden');"
                         + "$(\"#widgetconfig_\"+serviceId+\"_De-Activate\").removeClass('hidden');}"
                     + "else{$(\"#widgetconfig_\"+serviceId+\"_De-Activate\").addClass('hidden');"
                         + "$(\"#widgetconfig_\"+serviceId+\"_Activate\").removeClass('hidden');}"
                  + "}); "
                  + "} "
                  + "}); "
                  + "}",
                Ungrouped = false,
                PropertyIndex = 2

            };
            // Example: confirming De-Activate on service 12 marks #id_12 text-danger, hides
            // widgetconfig_12_De-Activate and shows widgetconfig_12_Activate.
            appConfigurations.Add(appConfiguration);

            // Activate's call updateServiceStatus(id,1) matches the function in the De-Activate
            // DynamicJs, whose else branch sets the text-success colour and shows De-Activate
            // again. Unlike the other entries, it sets FormUniqueKey to the CreateService form.
            // For a row with statusid 1, its JsFunction hides Activate and shows De-Activate.
            appConfiguration = new AppConfiguration
            {

                SettingName = "Activate",
                RoleSetting = RoleSettings.UpdateProvider,
                SettingUrl = "servicestatus.js,updateServiceStatus({{serviceid}},1);",
                Permission = PermissionLevel.Apply,
                UniqueKey = Resources.AppConfigurations.ActivateService,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.DoubleEntryPopUp,
                AppName = Resources.Apps.Providers,
                FormUniqueKey = Forms.CreateService,
                SettingUrlType = SettingUrlType.JavaScript,
                JsFunction = "if({{statusid}}==1)" +
                       "{" +
                       $"$('#widgetconfig_{{{{serviceid}}}}_Activate').addClass('hidden');" +
                       $"$('#widgetconfig_{{{{serviceid}}}}_De-Activate').removeClass('hidden');" +
                       "}",

               DynamicJs = "",
                Ungrouped = false,
                PropertyIndex = 3

            };
            appConfigurations.Add(appConfiguration);
            // Returns the four entries in the order they were added.
            return appConfigurations;
        }
    }
}
