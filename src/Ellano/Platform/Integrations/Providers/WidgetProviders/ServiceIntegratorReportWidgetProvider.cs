/*
 * Describes the service integrators list shown on an integrator record. It is a full-width HTML
 * report widget bound to ServiceIntegratorReport, filtered to the current record and offered to
 * the Integrator app. GetAppConfigurations adds five actions: one toolbar link and four row
 * actions. Each action carries a SettingUrl of the form "script,call", and some also carry
 * DynamicJs that defines the called function. Row calls hold {{column}} tokens that are filled
 * from the report row, and the JsFunction snippets use the row's statusid so that only one of the
 * Activate and De-Activate links shows. The Activate entry has no DynamicJs and reuses the status
 * function defined by the De-Activate entry.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Integrations.Resources;
using Ellano.Platform.Data.Enums;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;

namespace Ellano.Platform.Integrations.Providers.WidgetProviders
{
    /// <summary>
    /// Report widget that lists the service integrators for an integrator record. It also supplies
    /// the toolbar and row actions for that list.
    /// </summary>
    public class ServiceIntegratorReportWidgetProvider : IWidgetProvider, IReportWidgetProvider
    {
        public string Assembly => "Ellano.Platform.Integrations.Providers.WidgetProviders.ServiceIntegratorReportWidgetProvider,Ellano.Platform.Integrations";
        public string ThumbImageUrl => "";
        public string ImageUrl => "";
        /// <summary>
        /// UniqueId and ReportUniqueId return the same report key, ServiceIntegratorReport.
        /// </summary>
        public UniqueKey UniqueId => Resources.Reports.ServiceIntegratorReport;
        public List<WidgetSetting> WidgetSettings { get { return null; } }
        public string Description => "";
        public string Icon => null;
        public string FilePath => "";
        public string IconName => "";
        public bool IsMandatory => false;
        public string Title => "Service Integrators";
        public UniqueKey ReportUniqueId => Resources.Reports.ServiceIntegratorReport;
        /// <summary>
        /// Filters the report so integratorid equals the id of the current record.
        /// </summary>
        public string Parameter { get { return "integratorid:=:recordid"; } }
        public string LinkUrl => "";
        /// <summary>
        /// Every action below sets AppName to this same Integrator app.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey>() { Resources.Apps.Integrator };
        /// <summary>
        /// The widget key is the CreateServiceIntegrator key, while the report key is
        /// ServiceIntegratorReport.
        /// </summary>
        public UniqueKey UniqueKey => Resources.Widgets.CreateServiceIntegrator;
        public string IsFilterable => null;
        public WidgetFormat WidgetFormat => Themes.Enums.WidgetFormat.Html;
        public WidgetType WidgetType => Themes.Enums.WidgetType.Report;
        public ColumnWidth Width => ColumnWidth.Full;
        public string WidgetLayoutUniqueName => Themes.Resources.WidgetLayouts.Report;
        public string WidgetDesignName => Themes.Resources.WidgetKeys.Report_Default;
        public string Js => "";
        public string TemplateText => "";
        /// <summary>
        /// Each action's SettingUrl names a script and a call. DynamicJs supplies that function's
        /// body as an object-literal member whose name matches the call, so the two names must stay
        /// in step.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            // Entries are added in display order, and each PropertyIndex is set by hand rather
            // than taken from the list position.
            List<AppConfiguration> appConfigurations = new List<AppConfiguration>();
            // This is a toolbar link (TopLink), so its call has no row tokens. Creating needs the
            // CreateIntegrator role setting, while every other entry needs UpdateIntegrator.
            // loadServices loads the create-service-provider and integration setting scripts
            // through FileCacheHelper and calls CreateServiceProvider.Instance().init() only in
            // their callback, so init never runs before its script is present.
            AppConfiguration appConfiguration = new AppConfiguration
            {
                SettingName = "Add Service",
                RoleSetting = RoleSettings.CreateIntegrator,
                SettingUrl = "addserviceintegrator.js,loadServices();",
                Permission = PermissionLevel.Apply,
                UniqueKey = AppConfigurations.CreateServiceIntegrator,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.TopLink,
                AppName = Resources.Apps.Integrator,
                Icon = "fa fa-plus",
                FormUniqueKey = null,
                SettingUrlType = SettingUrlType.JavaScript,
                Ungrouped = false,
                PropertyIndex = 0,
                JsFunction = "",
                DynamicJs = "loadServices:function(){debugger;Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFiles([\"platform/integrations/components/createserviceprovider.js\",\"platform/integrations/components/integration.setting.js\"],"
                  + "function(){Ellano.Platform.Integrations.Components.CreateServiceProvider.Instance().init();});}"
            };
            appConfigurations.Add(appConfiguration);

            // This is a row action. For a row with serviceintegratorid 7 and serviceid 3, the call
            // becomes editIntegratorSetting(7,3), and the DynamicJs function hands those two ids
            // to Setting.Instance().init once both scripts have loaded.
            appConfiguration = new AppConfiguration
            {
                SettingName = "Edit",
                RoleSetting = RoleSettings.UpdateIntegrator,
                SettingUrl = "addserviceintegrator.js,editIntegratorSetting({{serviceintegratorid}},{{serviceid}});",
                Permission = PermissionLevel.Apply,
                UniqueKey = AppConfigurations.UpdateServiceIntegrator,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.DoubleEntryPopUp,
                AppName = Resources.Apps.Integrator,
                Icon = "fa fa-pencil",
                FormUniqueKey = null,
                SettingUrlType = SettingUrlType.JavaScript,
                Ungrouped = false,
                PropertyIndex = 1,
                JsFunction = "",
                DynamicJs = "editIntegratorSetting:function(serviceIntegratorId,serviceId){debugger;Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFiles([\"platform/integrations/components/createserviceprovider.js\",\"platform/integrations/components/integration.setting.js\"],"
                + " function(){Ellano.Platform.Integrations.Components.Setting.Instance().init(serviceIntegratorId,serviceId);});}"
            };
            appConfigurations.Add(appConfiguration);

            // Uses the same function name and arguments as Edit, but it names
            // updateserviceintegrator.js in SettingUrl, loads integration.updatesetting.js in
            // place of integration.setting.js, and initialises UpdateSetting instead of Setting.
            appConfiguration = new AppConfiguration
            {
                SettingName = "Settings",
                RoleSetting = RoleSettings.UpdateIntegrator,
                SettingUrl = "updateserviceintegrator.js,editIntegratorSetting({{serviceintegratorid}},{{serviceid}});",
                Permission = PermissionLevel.Apply,
                UniqueKey = AppConfigurations.SettingServiceIntegrator,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.DoubleEntryPopUp,
                AppName = Resources.Apps.Integrator,
                Icon = "fa fa-pencil",
                FormUniqueKey = null,
                SettingUrlType = SettingUrlType.JavaScript,
                Ungrouped = false,
                PropertyIndex = 1,
                JsFunction = "",
                DynamicJs = "editIntegratorSetting:function(serviceIntegratorId,serviceId){debugger;Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFiles([\"platform/integrations/components/createserviceprovider.js\",\"platform/integrations/components/integration.updatesetting.js\"],"
+ " function(){Ellano.Platform.Integrations.Components.UpdateSetting.Instance().init(serviceIntegratorId,serviceId);});}"
            };
            appConfigurations.Add(appConfiguration);

            // De-Activate passes status 2 and Activate passes 1. JsFunction runs per row: when the
            // row's statusid is already 2, it hides this row's De-Activate link and shows
            // Activate, using element ids that end in the SettingName values. After the user
            // confirms, DynamicJs calls IntegrationManager.updateServiceIntegratorStatus. In the
            // then callback it swaps text-success and text-danger on #id_<id>, shows the response
            // message and flips which link is hidden.
            appConfiguration = new AppConfiguration
            {
                SettingName = "De-Activate",
                RoleSetting = RoleSettings.UpdateIntegrator,
                SettingUrl = "addserviceintegrator.js,updateServiceIntegratorStatus({{serviceintegratorid}},2);",
                Permission = PermissionLevel.Apply,
                UniqueKey = AppConfigurations.DeActivateServiceIntegrator,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.DoubleEntryPopUp,
                AppName = Resources.Apps.Integrator,
                SettingUrlType = SettingUrlType.JavaScript,
                JsFunction = "if({{statusid}}==2)"
                     + "{"
                     + "$('#widgetconfig_{{serviceintegratorid}}_De-Activate').addClass('hidden');"
                     + "$('#widgetconfig_{{serviceintegratorid}}_Activate').removeClass('hidden');"
                     + "}",
                           DynamicJs = "updateServiceIntegratorStatus:function(serviceIntegratorId, statusId)"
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
                               + "Ellano.Platform.Integrations.Managers.IntegrationManager.Instance().updateServiceIntegratorStatus(serviceIntegratorId, statusId).then(function(response) "
                               + "{"
                               + "if (statusId== 2) {$(\"#id_\" + serviceIntegratorId).removeClass(\"text-success\"); $(\"#id_\" + serviceIntegratorId).addClass(\"text-danger\"); } "
                               + "else {$(\"#id_\"+ serviceIntegratorId).removeClass(\"text-danger\"); $(\"#id_\" + serviceIntegratorId).addClass(\"text-success\"); }"
                                    + ("MessageHelper.Instance().showSuccess(response.message, 'Ellano_ValidationSummary'); ")
                                     + " if(statusId ==1){$(\"#widgetconfig_\"+serviceIntegratorId+\"_Activate\").addClass('hidden');"
                                   + "$(\"#widgetconfig_\"+serviceIntegratorId+\"_De-Activate\").removeClass('hidden');}"
                               + "else{$(\"#widgetconfig_\"+serviceIntegratorId+\"_De-Activate\").addClass('hidden');"
                                   + "$(\"#widgetconfig_\"+serviceIntegratorId+\"_Activate\").removeClass('hidden');}"
                            + "}); "
                            + "} "
                            + "}); "
                            + "}", 
                Ungrouped = false,
                PropertyIndex = 2

            };
            // Example: confirming De-Activate on row 7 turns #id_7 text-danger, hides
            // widgetconfig_7_De-Activate and shows widgetconfig_7_Activate.
            appConfigurations.Add(appConfiguration);

            // Activate has no DynamicJs of its own. Its call updateServiceIntegratorStatus(id,1)
            // matches the function defined in the De-Activate entry, whose else branch handles
            // status 1. The interpolated strings escape each brace twice, so
            // {{{{serviceintegratorid}}}} yields the same {{serviceintegratorid}} token as the
            // plain strings above. For a row with statusid 1, this hides Activate and shows
            // De-Activate.
            appConfiguration = new AppConfiguration
            {

                SettingName = "Activate",
                RoleSetting = RoleSettings.UpdateIntegrator,
                SettingUrl = "addserviceintegrator.js,updateServiceIntegratorStatus({{serviceintegratorid}},1);",
                Permission = PermissionLevel.Apply,
                UniqueKey = AppConfigurations.ActivateServiceIntegrator,
                IsDefault = true,
                AppConfigType = Themes.Enums.AppConfigType.DoubleEntryPopUp,
                AppName = Resources.Apps.Integrator,
                SettingUrlType = SettingUrlType.JavaScript,
                JsFunction = "if({{statusid}}==1)"
                        + "{"
                        + $"$('#widgetconfig_{{{{serviceintegratorid}}}}_Activate').addClass('hidden');"
                        + $"$('#widgetconfig_{{{{serviceintegratorid}}}}_De-Activate').removeClass('hidden');"
                        + "}",

                        DynamicJs = "",
                Ungrouped = false,
                PropertyIndex = 3
            };
            appConfigurations.Add(appConfiguration);

            // Returns five entries in a new list on each call.
            return appConfigurations;
        }
    }
}
