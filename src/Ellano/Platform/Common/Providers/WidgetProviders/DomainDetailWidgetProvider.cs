/*
 * Supplies the detail widget for the Domains app: fixed display metadata, the report it draws on
 * and the labelled properties it shows. Each property and method builds its value when it is
 * called, and the class keeps no fields of its own. ReportUniqueId is Reports.Domains, the same
 * key DomainReportProvider returns as its UniqueKey, and that key links this widget to that
 * report. AppProviders names the Domains app as the widget's only app.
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
    public class DomainDetailWidgetProvider : BaseWidgetProvider, IDetailWidgetProvider, IAppConfiguration
    {
        public UniqueKey UniqueKey => Widgets.DomainDetails;
        public UniqueKey ReportUniqueId => Reports.Domains;
        public string LinkUrl => "";
        public string Icon => null;
        /// <summary>
        /// A new one-element list on each read, so a caller can change it without affecting later
        /// reads.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey> { Resources.Apps.Domains };
        public string IsFilterable => null;
        public string Title => "Domains Details";
        public string Description => "";
        public string IconName => "";
        public bool IsMandatory => false;
        public WidgetFormat WidgetFormat => WidgetFormat.Detail;
        public WidgetType WidgetType => WidgetType.UC;
        public string FilePath => "";
        public string Assembly => "Ellano.Platform.Common.Providers.WidgetProviders.DomainDetailWidgetProvider,Ellano.Platform.Common";
        public ColumnWidth Width => ColumnWidth.Full;
        public string WidgetLayoutUniqueName => WidgetLayouts.Details;
        public string WidgetDesignName => WidgetKeys.Details_DoubleColumn;
        public string Js => "";
        /// <summary>
        /// A plain colon-separated string returned as it stands; nothing in this class splits or
        /// checks it.
        /// </summary>
        public string Parameter => "domainid:=:domainid:1";



        /// <summary>
        /// Builds eight properties in a fixed order, with PropertyIndex 0 through 7 matching each
        /// one's position in the list. Every Value is a {{...}} placeholder rather than literal
        /// text, so a new property would take the next index, 8.
        /// </summary>
        public List<DetailWidgetProperty> DetailWidgetProperties()
        {
            List<DetailWidgetProperty> properties = new List<DetailWidgetProperty>();
            DetailWidgetProperty property = new DetailWidgetProperty
            {
                Label = "OnClick", Value = "{{onclick}}", PropertyIndex = 0
            };
            properties.Add(property);

            // The variable is pointed at a new object for each entry, so every list element is a
            // distinct instance and none overwrites an earlier one.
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
        /// Returns an empty list, not null, so callers can loop over the result without a null
        /// check.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            return new List<AppConfiguration>();
        }
    }
}
