/*
 * Describes a full-width detail widget for data APIs, tied to the data API report and the data API
 * app. DetailWidgetProperties supplies six labelled rows whose values are {{Name}} placeholders,
 * numbered 0 to 5 in the order they are added. Every other member returns a fixed value, so
 * instances hold no state and any two behave alike.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.DataSources.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Providers;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;
using Ellano.Platform.Themes.Resources;
using static Ellano.Platform.DataSources.Resources.Reports;
using static Ellano.Platform.DataSources.Resources.Widgets;

namespace Ellano.Platform.DataSources.Providers.WidgetProviders
{
    /// <summary>
    /// Every member is a fixed answer, so changing what this widget shows means editing these
    /// returns.
    /// </summary>
    public class DataApiDetailsWidgetProvider : BaseWidgetProvider, IDetailWidgetProvider
    {
        #region IProvider Members

        /// <summary>
        /// Type name and assembly name separated by a comma; keep it in step with the class and
        /// assembly names if either is renamed or moved.
        /// </summary>
        public string Assembly => "Ellano.Platform.DataSources.Providers.WidgetProviders.DataApiDetailsWidgetProvider,Ellano.Platform.DataSources";

        public string Description => "";

        public string Icon => null;

        #endregion IProvider Members

        #region IWidgetProvider Members

        public string FilePath => "";

        public string IconName => "";

        public bool IsMandatory => false;

        public string Title => "DataApi Details";

        public UniqueKey ReportUniqueId => DataApiReport;

        /// <summary>
        /// Returned verbatim; its lowercase spelling differs from the mixed-case form in the data
        /// list provider.
        /// </summary>
        public string Parameter => "dataapiid:=:dataapiid:1";

        public string LinkUrl => "";

        public List<UniqueKey> AppProviders
        {
            // A new list is built on each read, so a caller that edits the result does not change
            // what later reads return.
            get { return new List<UniqueKey> { Resources.Apps.DataApi }; }
        }

        /// <summary>
        /// Each row pairs a label with a {{Field}} placeholder and no hyperlink; PropertyIndex runs
        /// 0 to 5 in step with insertion order, so a seventh row would take index 6.
        /// </summary>
        public List<DetailWidgetProperty> DetailWidgetProperties()
        {
            List<DetailWidgetProperty> properties = new List<DetailWidgetProperty>();

            DetailWidgetProperty property = new DetailWidgetProperty
            {
                Label = "Api Name",
                Value = "{{ApiName}}",
                PropertyIndex = 0,
                HyperLink = null
            };
            properties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Package Name",
                Value = "{{PackageName}}",
                PropertyIndex = 1,
                HyperLink = null
            };
            properties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "App Name",
                Value = "{{AppName}}",
                PropertyIndex = 2,
                HyperLink = null
            };
            properties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Module Name",
                Value = "{{ModuleName}}",
                PropertyIndex = 3,
                HyperLink = null
            };
            properties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Method Name",
                Value = "{{MethodName}}",
                PropertyIndex = 4,
                HyperLink = null
            };
            properties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Description",
                Value = "{{Description}}",
                PropertyIndex = 5,
                HyperLink = null
            };
            properties.Add(property);

            return properties;
        }

        #endregion IWidgetProvider Members

        #region BaseWidgetProvider Members

        /// <summary>
        /// The same key is also returned by AppUniqueId below.
        /// </summary>
        public UniqueKey UniqueKey => Widgets.DataApiDetails;

        public string IsFilterable => null;

        public WidgetFormat WidgetFormat => WidgetFormat.Detail;

        public WidgetType WidgetType => WidgetType.Default;

        public ColumnWidth Width => ColumnWidth.Full;

        public string WidgetLayoutUniqueName => WidgetLayouts.Details;

        public string WidgetDesignName => WidgetKeys.Details_DoubleColumn;

        #endregion BaseWidgetProvider Members

        public string Js => "";

        public UniqueKey AppUniqueId => Widgets.DataApiDetails;

        /// <summary>
        /// Returns a new empty list on every call; this widget supplies no app configuration.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            List<AppConfiguration> appConfigurations = new List<AppConfiguration>();

            return appConfigurations;
        }
    }
}
