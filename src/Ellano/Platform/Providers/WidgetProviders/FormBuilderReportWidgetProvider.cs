/*
 * Describes the FormBuilder report widget, a full-width detail widget on the AppBuilder app that
 * uses the report layout and the default report design. It is bound to the FormBuilder report key.
 * GetAppConfigurations builds two entries, Create and Edit, anew on each call. All other members
 * are constants, empty strings, new empty lists or setter-less auto-properties, so the class keeps
 * no state between calls.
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
using Widgets = Ellano.Platform.Forms.Resources.Widgets;
using RoleSettings = Ellano.Platform.Forms.Resources.RoleSettings;
using AppConfigurations = Ellano.Platform.Forms.Resources.AppConfigurations;

#nullable enable
namespace Ellano.Platform.Providers.WidgetProviders
{
    public class FormBuilderReportWidgetProvider : IReportWidgetProvider, IAppConfiguration
    {
        public string Assembly => $"Ellano.Platform.Providers.WidgetProviders.FormBuilderReportWidgetProvider,Ellano.Platform.Providers";

        public string ThumbImageUrl => "";
        public string ImageUrl => "";
        /// <summary>
        /// Expression-bodied, so each read creates a new empty list; anything added to it is gone
        /// on the next read.
        /// </summary>
        public List<WidgetSetting> WidgetSettings => new List<WidgetSetting>();
        public string Description => "";
        /// <summary>
        /// Auto-property with no setter or initializer, so it stays null.
        /// </summary>
        public static string Icon { get; }
        public string FilePath => "";
        public string IconName => "";
        public bool IsMandatory => false;
        public string Title => "FormBuilderReport";
        /// <summary>
        /// This report key is distinct from the widget key in UniqueKey; the FormBuilder details
        /// widget points at the same report key.
        /// </summary>
        public UniqueKey UniqueId => Ellano.Platform.Forms.Resources.Reports.FormBuilder;
        /// <summary>
        /// Passed on as a literal; nothing in this class parses its colon-separated segments.
        /// </summary>
        public string Parameter => "forminstalledappid:=:installedappid:1";
        public static string LinkUrl => "";
        public List<UniqueKey> AppProviders => new List<UniqueKey> { Ellano.Platform.Apps.Resources.Apps.AppBuilder };
        public UniqueKey UniqueKey => Widgets.FormBuilderReport;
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
            // The Create entry is a Record-type configuration with a plus icon that opens the
            // CreateForm form from search results. Both entries use View permission, IsDefault
            // true and the AppBuilder app that AppProviders also names.
            var configuration = new AppConfiguration { SettingName = "Create FormBuilder", RoleSetting = RoleSettings.CreateFormBuilder, SettingUrl = "", Permission = PermissionLevel.View, UniqueKey = AppConfigurations.CreateFormBuilder, IsDefault = true, AppConfigType = AppConfigType.Record, AppName = Ellano.Platform.Apps.Resources.Apps.AppBuilder, Icon = "fa fa-plus", Ungrouped = false, FormUniqueKey = Ellano.Platform.Forms.Resources.Forms.CreateForm, SettingUrlType = SettingUrlType.SearchResult };
            configurations.Add(configuration);
            // Reusing the variable is harmless because the list already holds the first object.
            // Edit differs in its role setting, its key, its RecordControl type and its empty
            // icon, but it opens the same CreateForm form.
            configuration = new AppConfiguration { SettingName = "Edit FormBuilder", RoleSetting = RoleSettings.UpdateFormBuilder, SettingUrl = "", Permission = PermissionLevel.View, UniqueKey = AppConfigurations.EditFormBuilder, IsDefault = true, AppConfigType = AppConfigType.RecordControl, AppName = Ellano.Platform.Apps.Resources.Apps.AppBuilder, Icon = "", Ungrouped = false, FormUniqueKey = Ellano.Platform.Forms.Resources.Forms.CreateForm, SettingUrlType = SettingUrlType.SearchResult };
            configurations.Add(configuration);
            return configurations;
        }
    }
}
