using System.Collections.Generic;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Themes.Providers
{
    /// <summary>
    /// Describes one widget: its keys, its included and excluded role names, and its layout and
    /// grid position (X, Y, Width, Height). It may carry a Detail, Kpi or Report design object. It
    /// also holds script, parameters, CSS, custom HTML and its configurations.
    /// </summary>
    public class Widget : BaseProvider
    {
        public string WidgetName { get; set; }
        public UniqueKey UniqueKey { get; set; }
        public List<string> IncludedRoles { get; set; }

        public List<string> ExcludedRoles { get; set; }

        public UniqueKey DesignKey { get; set; }

        public UniqueKey DataListKey { get; set; }
        public WidgetLayout Layout { get; set; }
        public DetailWidgetDesign DetailWidgetDesign { get; set; }
        public KpiWidgetDesign KpiWidgetDesign { get; set; }
        public ReportWidgetDesign ReportWidgetDesign { get; set; }
        public int WidgetTypeId { get; set; }
        public int WidgetFormatId { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public bool IsMandatory { get; set; }
        public string WidgetUrl { get; set; }
        public string Js { get; set; }
        public string Parameters { get; set; }
        /// <summary>
        /// This is a string, not a bool.
        /// </summary>
        public string IsFilterable { get; set; }
        public List<string> AppProviders { get; set; }

        /// <summary>
        /// The Apps.Providers qualifier is needed because this namespace declares its own
        /// AppConfiguration class, which the bare name would resolve to.
        /// </summary>
        public List<Apps.Providers.AppConfiguration> WidgetConfigurations { get; set; }

        public UniqueKey ReportUniqueKey { get; set; }
        public Analytics.Providers.Report Report { get; set; }
        public string OldAppTitle { get; set; }
        public string NewAppTitle { get; set; }
        public string CssProperty { get; set; }

        public string AppUniqueId { get; set; }

        public string StaticJsPath { get; set; }

        public bool ViewAllStages { get; set; }

        public string CustomHtml { get; set; }
    }
}
