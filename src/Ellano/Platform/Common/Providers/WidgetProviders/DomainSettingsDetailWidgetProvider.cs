/*
 * Provides the detail widget for the DomainSettings app, with fixed display metadata, the report
 * it reads and the properties it labels. Its values are built fresh on each call, and the class
 * holds no fields. ReportUniqueId is Reports.DomainSettings, the key DomainSettingsReportProvider
 * returns as its UniqueKey, so this widget and that report are tied through one shared key. Layout
 * and design come from the shared Details layout and its double-column design.
 */
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Entities;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Providers;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;
using System.Collections.Generic;
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Common.Providers.WidgetProviders
{
    public class DomainSettingsDetailWidgetProvider : BaseWidgetProvider, IDetailWidgetProvider, IAppConfiguration
    {
        public UniqueKey UniqueKey => Widgets.DomainSettingsDetails;
        public UniqueKey ReportUniqueId => Reports.DomainSettings;
        public string LinkUrl => "";
        public string Icon => null;
        /// <summary>
        /// Built anew on every read, listing just the DomainSettings app.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey> { Resources.Apps.DomainSettings };
        public string IsFilterable => null;
        public string Title => "DomainSettings Details";
        public string Description => "";
        public string IconName => "";
        public bool IsMandatory => false;
        public WidgetFormat WidgetFormat => WidgetFormat.Detail;
        public WidgetType WidgetType => WidgetType.UC;
        public string FilePath => "";
        public string Assembly => "Ellano.Platform.Common.Providers.WidgetProviders.DomainSettingsDetailWidgetProvider,Ellano.Platform.Common";
        public ColumnWidth Width => ColumnWidth.Full;
        public string WidgetLayoutUniqueName => WidgetLayouts.Details;
        public string WidgetDesignName => WidgetKeys.Details_DoubleColumn;
        public string Js => "";
        /// <summary>
        /// Handed back exactly as written; this class does not parse the colon-separated parts.
        /// </summary>
        public string Parameter => "DomainSettingsid:=:domainid:1";



        /// <summary>
        /// Returns eight labelled properties whose PropertyIndex runs 0 to 7 in the same order they
        /// are added, so list position and index always agree. The values are placeholder tokens in
        /// double braces, not fixed text, and a new property added at the end would take index 8.
        /// </summary>
        public List<DetailWidgetProperty> DetailWidgetProperties()
        {
            List<DetailWidgetProperty> properties = new List<DetailWidgetProperty>();
            DetailWidgetProperty property = new DetailWidgetProperty
            {
                Label = "OnClick", Value = "{{onclick}}", PropertyIndex = 0
            };
            properties.Add(property);

            // Each entry gets its own new object assigned to the shared variable, so earlier
            // entries in the list are not changed by later assignments.
            property = new DetailWidgetProperty
            {
                Label = "Dynamic Parameters", Value = "{{parameters}}", PropertyIndex = 1
            };
            properties.Add(property);

            property = new DetailWidgetProperty()
            {
                Label = "Installed App", Value = "{{apptitle}}", PropertyIndex = 2
            };
            properties.Add(property);

            property = new DetailWidgetProperty()
            {
                Label = "Search Columns", Value = "{{searchcolumns}}", PropertyIndex = 3
            };
            properties.Add(property);
            
            property = new DetailWidgetProperty()
            {
                Label = "IsNotification", Value = "{{isnotification}}", PropertyIndex = 4
            };
            properties.Add(property);
            
            property = new DetailWidgetProperty()
            {
                Label = "IsInternal Report", Value = "{{isinternalreport}}", PropertyIndex = 5
            };
            properties.Add(property);

            property = new DetailWidgetProperty()
            {
                Label = "Static Filter", Value = "{{staticfilter}}", PropertyIndex = 6
            };
            properties.Add(property);

            property = new DetailWidgetProperty()
            {
                Label = "No Of Records", Value = "{{toprecords}}", PropertyIndex = 7
            };
            properties.Add(property);
            return properties;

        }
        /// <summary>
        /// An empty list rather than null, so a caller can iterate it straight away.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            return new List<AppConfiguration>();
        }
    }
}
