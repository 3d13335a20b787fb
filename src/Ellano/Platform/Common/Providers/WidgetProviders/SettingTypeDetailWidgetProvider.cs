/*
 * Gives the SettingType app its detail widget: fixed display metadata, the report it reads from
 * and the labelled properties it shows. Everything is returned from getters and methods that build
 * their values on each call, so the class keeps no fields. ReportUniqueId is Reports.SettingType,
 * which SettingTypeReportProvider also returns as its UniqueKey, and that shared key joins the
 * widget to the report. AppProviders lists the SettingType app alone.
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
    public class SettingTypeDetailWidgetProvider : BaseWidgetProvider, IDetailWidgetProvider, IAppConfiguration
    {
        public UniqueKey UniqueKey => Widgets.SettingTypeDetails;
        public UniqueKey ReportUniqueId => Reports.SettingType;
        public string LinkUrl => "";
        public string Icon => null;
        /// <summary>
        /// A fresh single-item list per read, so edits by one caller do not reach the next.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey> { Resources.Apps.SettingType };
        public string IsFilterable => null;
        public string Title => "SettingType Details";
        public string Description => "";
        public string IconName => "";
        public bool IsMandatory => false;
        public WidgetFormat WidgetFormat => WidgetFormat.Detail;
        public WidgetType WidgetType => WidgetType.UC;
        public string FilePath => "";
        public string Assembly => "Ellano.Platform.Common.Providers.WidgetProviders.SettingTypeDetailWidgetProvider,Ellano.Platform.Common";
        public ColumnWidth Width => ColumnWidth.Full;
        public string WidgetLayoutUniqueName => WidgetLayouts.Details;
        public string WidgetDesignName => WidgetKeys.Details_DoubleColumn;
        public string Js => "";
        /// <summary>
        /// Returned verbatim; no code in this class reads or splits this colon-separated string.
        /// </summary>
        public string Parameter => "SettingTypeid:=:domainid:1";



        /// <summary>
        /// Creates eight properties, each with a PropertyIndex equal to its position in the list, 0
        /// through 7. Each Value is a double-brace placeholder, not literal text, and any property
        /// appended later would take index 8.
        /// </summary>
        public List<DetailWidgetProperty> DetailWidgetProperties()
        {
            List<DetailWidgetProperty> properties = new List<DetailWidgetProperty>();
            DetailWidgetProperty property = new DetailWidgetProperty
            {
                Label = "OnClick", Value = "{{onclick}}", PropertyIndex = 0
            };
            properties.Add(property);

            // A new object replaces the one the variable held, so each list element stays a
            // separate instance with its own label and index.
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
        /// Gives back an empty list instead of null, letting callers loop over it with no null
        /// check.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            return new List<AppConfiguration>();
        }
    }
}
