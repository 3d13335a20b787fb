/*
 * Describes the FormBuilder details widget, a full-width detail widget on the AppBuilder app. It
 * uses the report layout and design and shares the FormBuilder report key with the report widget.
 * DetailWidgetProperties builds a two-field list anew on each call, and GetAppConfigurations
 * returns an empty list. Every member except Icon and IsFilterable is a constant or a fresh list;
 * those two have no setter and so stay null.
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

#nullable enable
namespace Ellano.Platform.Providers.WidgetProviders
{
    public class FormBuilderWidgetProvider : BaseWidgetProvider, IDetailWidgetProvider, IAppConfiguration
    {
        public string Assembly => $"Ellano.Platform.Providers.WidgetProviders.FormBuilderWidgetProvider,Ellano.Platform.Providers";

        public string Description => "";
        public string? Icon { get; }
        public string FilePath => "";
        public string IconName => "";
        public bool IsMandatory => false;
        public string Title => "FormBuilder Details";
        /// <summary>
        /// Same report key as FormBuilderReportWidgetProvider.UniqueId.
        /// </summary>
        public UniqueKey ReportUniqueId => Ellano.Platform.Forms.Resources.Reports.FormBuilder;
        public string Parameter => "formid:=:formid:1";
        public string LinkUrl => "";
        public List<UniqueKey> AppProviders => new List<UniqueKey> { Ellano.Platform.Apps.Resources.Apps.AppBuilder };
        public List<DetailWidgetProperty> DetailWidgetProperties()
        {
          var properties = new List<DetailWidgetProperty>();
          // The value is a {{FormName}} placeholder rendered with the Html converter.
          // PropertyIndex 0 and 1 order the two fields, and the second field uses the Text
          // converter.
          var property = new DetailWidgetProperty{ Label = "Form Name", Value = "{{FormName}}", PropertyIndex = 0, ConverterType = ConverterType.Html, HyperLink = null};
          properties.Add(property);
          property = new DetailWidgetProperty{Label = "Form Unique Name", Value = "{{FormUniqueId}}", PropertyIndex = 1, ConverterType = ConverterType.Text, HyperLink = null};
          properties.Add(property);
          return properties;
        }
        public UniqueKey UniqueKey => Widgets.FormBuilder;
        public string? IsFilterable { get; }
        public WidgetFormat WidgetFormat => WidgetFormat.Detail;
        public WidgetType WidgetType => WidgetType.Default;
        public ColumnWidth Width => ColumnWidth.Twelve;
        public string? WidgetLayoutUniqueName => WidgetLayouts.Report;
        public string? WidgetDesignName => WidgetKeys.Report_Default;
        public string Js => "";
        /// <summary>
        /// Static copy of the same key as UniqueKey, readable without an instance.
        /// </summary>
        public static UniqueKey AppUniqueId => Widgets.FormBuilder;
        /// <summary>
        /// Returns a new empty list, so this widget adds no app configurations.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
          return new List<AppConfiguration>();
        }
    }
}
