/*
 * Describes the FormValidations report widget on the Forms app, a full-width detail widget using
 * the report layout and the default report design. GetAppConfigurations builds three
 * configurations on each call. Create and Edit open the CreateFormValidation form from search
 * results, while Delete runs client script instead. Every entry uses View permission and the Forms
 * app named in AppProviders. The remaining members are constants, empty strings, new empty lists,
 * or auto-properties with no setter that stay null.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Apps.Resources;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Themes.Resources;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;
using AppConfigurations = Ellano.Platform.Forms.Resources.AppConfigurations;
using Widgets = Ellano.Platform.Forms.Resources.Widgets;
using RoleSettings = Ellano.Platform.Forms.Resources.RoleSettings;

#nullable enable
namespace Ellano.Platform.Providers.WidgetProviders
{
    public class FormValidationWidgetProvider : IReportWidgetProvider, IAppConfiguration
    {
        public string Assembly => $"Ellano.Platform.Providers.WidgetProviders.FormValidationWidgetProvider,Ellano.Platform.Providers";

        public string ThumbImageUrl => "";
        public string ImageUrl => "";
        /// <summary>
        /// A new empty list is created on every read.
        /// </summary>
        public List<WidgetSetting> WidgetSettings => new List<WidgetSetting>();
        public string Description => "";
        public static string Icon { get; }
        public string FilePath => "";
        public string IconName => "";
        public bool IsMandatory => false;
        public string Title => "FormValidations";
        public UniqueKey UniqueId => Ellano.Platform.Forms.Resources.Reports.FormValidation;
        /// <summary>
        /// Same literal parameter string as the FormBuilder details widget.
        /// </summary>
        public string Parameter => "formid:=:formid:1";
        public static string LinkUrl => "";
        /// <summary>
        /// Unlike the FormBuilder widgets, this one is attached to the Forms app, and every
        /// configuration below names that app too.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey> { Ellano.Platform.Forms.Resources.Apps.Forms };
        public UniqueKey UniqueKey => Widgets.FormValidation;
        public string? IsFilterable { get; }
        public WidgetFormat WidgetFormat => WidgetFormat.Detail;
        public WidgetType WidgetType => WidgetType.Default;
        public ColumnWidth Width => ColumnWidth.Twelve;
        public string? WidgetLayoutUniqueName => WidgetLayouts.Report;
        public string? WidgetDesignName => WidgetKeys.Report_Default;
        public string Js => "";
        public static string TemplateText => "";

        public List<AppConfiguration> GetAppConfigurations()
        {
            var configurations = new List<AppConfiguration>();
            // Create is a Record-type entry with a plus icon. It and Edit set IsDefault false,
            // which leaves Delete as the only default entry.
            var configuration = new AppConfiguration
            {
                SettingName = "Create",
                RoleSetting = RoleSettings.CreateFormValidation,
                SettingUrl = "",
                Permission = PermissionLevel.View,
                UniqueKey = AppConfigurations.CreateFormValidation,
                IsDefault = false,
                AppConfigType = AppConfigType.Record,
                AppName = Ellano.Platform.Forms.Resources.Apps.Forms,
                Icon = "fa fa-plus",
                FormUniqueKey = Ellano.Platform.Forms.Resources.Forms.CreateFormValidation,
                Ungrouped = false,
                SettingUrlType = SettingUrlType.SearchResult
            };
            configurations.Add(configuration);
            // The earlier object is already in the list, so reassigning the variable leaves it
            // intact. Edit is a RecordControl entry with no icon that opens the same form as
            // Create.
            configuration = new AppConfiguration
            {
                SettingName = "Edit",
                RoleSetting = RoleSettings.UpdateFormValidation,
                SettingUrl = "",
                Permission = PermissionLevel.View,
                UniqueKey = AppConfigurations.EditFormValidation,
                IsDefault = false,
                AppConfigType = AppConfigType.RecordControl,
                AppName = Ellano.Platform.Forms.Resources.Apps.Forms,
                Icon = "",
                FormUniqueKey = Ellano.Platform.Forms.Resources.Forms.CreateFormValidation,
                Ungrouped = false,
                SettingUrlType = SettingUrlType.SearchResult
            };
            configurations.Add(configuration);
            // Delete sets no FormUniqueKey. With SettingUrlType JsFunction, SettingUrl holds a
            // script name and a Delete call whose {{formvalidationid}} placeholder supplies the
            // id. DynamicJs defines that Delete function: it loads formvalidation.js through
            // FileCacheHelper and calls deleteFormValidation only inside the load callback, so the
            // delete waits until the script is loaded.
            configuration = new AppConfiguration
            {
                SettingName = "Delete",
                RoleSetting = RoleSettings.DeleteFormValidation,
                SettingUrl = "formvalidationdelete.js,Delete({{formvalidationid}});",
                Permission = PermissionLevel.View,
                UniqueKey = AppConfigurations.DeleteFormValidation,
                IsDefault = true,
                AppConfigType = AppConfigType.RecordControl,
                AppName = Ellano.Platform.Forms.Resources.Apps.Forms,
                Icon = "",
                Ungrouped = false,
                SettingUrlType = SettingUrlType.JsFunction,
                DynamicJs = @"Delete(formvalidationid) { Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFile('platform/forms/components/formbuilder/formvalidation.js', function () { Ellano.Platform.Forms.Components.FormValidation.Instance().deleteFormValidation(formvalidationid); }); }"
            };
            configurations.Add(configuration);

            // Returns the three entries in Create, Edit, Delete order.
            return configurations;
        }
    }
}
