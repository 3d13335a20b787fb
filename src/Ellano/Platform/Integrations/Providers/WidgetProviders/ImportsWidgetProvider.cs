/*
 * Declares the imports report widget as fixed values. It is a full-width HTML report bound to the
 * portability imports report, uses the shared report layout and default report design, and is
 * offered only to the Portability app. Every member returns a constant or a new empty list, so
 * instances hold no state.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Portability.Resources;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Providers;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;

namespace Ellano.Platform.Integrations.Providers.WidgetProviders
{
    /// <summary>
    /// Report widget listing imports, driven by the portability imports report.
    /// </summary>
    public class ImportsWidgetProvider : IWidgetProvider, IReportWidgetProvider
    {
        public string Assembly => "Ellano.Platform.Integrations.Providers.WidgetProviders.ImportsWidgetProvider,Ellano.Platform.Integrations";
        public string ThumbImageUrl => "";
        public string ImageUrl => "";
        /// <summary>
        /// UniqueId and ReportUniqueId both return the imports report key. The widget's own key is
        /// PortabilityImports, which UniqueKey returns.
        /// </summary>
        public UniqueKey UniqueId => Portability.Resources.Reports.Imports;
        public List<WidgetSetting> WidgetSettings { get { return null; } }
        public string Description => "";
        public string Icon => null;
        public string FilePath => "";
        public string IconName => "";
        public bool IsMandatory => false;
        public string Title => "Imports";
        public UniqueKey ReportUniqueId => Portability.Resources.Reports.Imports;
        /// <summary>
        /// Filters the report so portabilityproviderid equals the id of the current record.
        /// </summary>
        public string Parameter { get { return "portabilityproviderid:=:recordid"; } }
        public string LinkUrl => "";
        public List<UniqueKey> AppProviders => new List<UniqueKey>() { Portability.Resources.Apps.Portability };
        public UniqueKey UniqueKey => Portability.Resources.Widgets.PortabilityImports;
        public string IsFilterable => null;
        public WidgetFormat WidgetFormat => Themes.Enums.WidgetFormat.Html;
        public WidgetType WidgetType => Themes.Enums.WidgetType.Report;
        public ColumnWidth Width => ColumnWidth.Full;
        /// <summary>
        /// The layout and design names come from the theme resources. The other full-width report
        /// widgets here use the same pair.
        /// </summary>
        public string WidgetLayoutUniqueName => Themes.Resources.WidgetLayouts.Report;
        public string WidgetDesignName => Themes.Resources.WidgetKeys.Report_Default;
        public string Js => "";
        public string TemplateText => "";
        /// <summary>
        /// Returns an empty list, which means the imports list offers no row or toolbar actions.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            // A fresh list is built on each call, so a caller that adds to it does not change what
            // later calls return.
            return new List<AppConfiguration>();
        }
    }
}
