/*
 * Describes a "Dependent Apps" report widget for the App Store app, keyed by the DependentApps
 * report and widget keys. It draws with the report layout and default report design from the theme
 * resources instead of a script path. Every property is a fixed expression, so the provider holds
 * no state.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Apps.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Providers;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;

namespace Ellano.Platform.Providers.WidgetProviders
{
    public class DependentAppsReportWidgetProvider : IReportWidgetProvider
    {
        /// <summary>
        /// Uses the same "type name,assembly name" form as the other widget providers and must
        /// match this class's real name.
        /// </summary>
        public string Assembly => "Ellano.Platform.Providers.WidgetProviders.DependentAppsReportWidgetProvider,Ellano.Platform.Providers";
        public string ThumbImageUrl => "";
        public string ImageUrl => "";
        public List<WidgetSetting> WidgetSettings => null;
        public string Description => "";
        public string Icon => null;
        public string FilePath => "";
        public string IconName => "";
        public bool IsMandatory => false;
        public string Title => "Dependent Apps";
        public UniqueKey UniqueId => Ellano.Platform.Apps.Resources.Reports.DependentApps;
        /// <summary>
        /// Stores the text installedappid:=:recordid verbatim, and nothing in this class reads or
        /// parses it.
        /// </summary>
        public string Parameter => "installedappid:=:recordid";
        public string LinkUrl => "";
        public List<UniqueKey> AppProviders => new() { Ellano.Platform.Apps.Resources.Apps.AppStore };
        public UniqueKey UniqueKey => Widgets.DependentApps;
        public string IsFilterable => null;
        public WidgetFormat WidgetFormat => WidgetFormat.Modern;
        public WidgetType WidgetType => WidgetType.Component;
        public ColumnWidth Width => ColumnWidth.TwelveInches;
        /// <summary>
        /// These two theme keys give the layout and design, which is why FilePath and Js are empty.
        /// </summary>
        public string WidgetLayoutUniqueName => Themes.Resources.WidgetLayouts.Report;
        public string WidgetDesignName => Themes.Resources.WidgetKeys.Report_Default;
        public string Js => "";
        public string TemplateText => "";
        public List<AppConfiguration> GetAppConfigurations()
        {
            // Returns an empty list rather than null, so callers get no app configurations and
            // need no null check.
            return new List<AppConfiguration> { };
        }
    }
}
