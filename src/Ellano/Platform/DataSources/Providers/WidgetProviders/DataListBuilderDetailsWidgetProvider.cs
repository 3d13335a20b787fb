/*
 * Describes a full-width detail widget for data lists, tied to the data list report and the data
 * lists app. DetailWidgetProperties supplies eight labelled rows of {{Name}} placeholders covering
 * dates, tenure, stored procedure and table names, numbered 0 to 7 in insertion order. All other
 * members return constants, so instances carry no state and any two behave alike.
 */
using System;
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
    /// Shares its shape with the data API details provider; the two differ in the assembly string,
    /// title, report, parameter, app provider, keys and rows.
    /// </summary>
    public class DataListBuilderDetailsWidgetProvider : BaseWidgetProvider, IDetailWidgetProvider
    {
        #region IProvider Members

        /// <summary>
        /// Assembly-qualified type name; keep it matching the class and assembly names if either is
        /// renamed.
        /// </summary>
        public string Assembly => "Ellano.Platform.DataSources.Providers.WidgetProviders.DataListBuilderDetailsWidgetProvider,Ellano.Platform.DataSources";

        public string Description => "";

        public string Icon => null;

        #endregion IProvider Members

        #region IWidgetProvider Members

        public string FilePath => "";

        public string IconName => "";

        public bool IsMandatory => false;

        public string Title => "DataList Details";

        public UniqueKey ReportUniqueId => DataListReport;

        /// <summary>
        /// Returned verbatim with mixed-case DataListId on both sides, unlike the lowercase form
        /// the data API provider uses.
        /// </summary>
        public string Parameter => "DataListId:=:DataListId:1";

        public string LinkUrl => "";

        public List<UniqueKey> AppProviders
        {
            // Built anew per read, so callers can modify the returned list without affecting other
            // callers.
            get { return new List<UniqueKey> { Resources.Apps.DataLists }; }
        }

        /// <summary>
        /// Rows are added in a fixed order, not grouped by topic, with PropertyIndex equal to each
        /// row's position: Starting Date is 0 and Last Updated Date is 7, so a new row would take
        /// index 8 to keep the sequence unbroken.
        /// </summary>
        public List<DetailWidgetProperty> DetailWidgetProperties()
        {
            List<DetailWidgetProperty> properties = new List<DetailWidgetProperty>();

            DetailWidgetProperty property = new DetailWidgetProperty
            {
                Label = "Starting Date",
                Value = "{{StartingDate}}",
                PropertyIndex = 0,
                HyperLink = null
            };
            properties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Tenure Value",
                Value = "{{TenureValue}}",
                PropertyIndex = 1,
                HyperLink = null
            };
            properties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Stored Procedure Name",
                Value = "{{StoredProcedureName}}",
                PropertyIndex = 2,
                HyperLink = null
            };
            properties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Data List Name",
                Value = "{{DataListName}}",
                PropertyIndex = 3,
                HyperLink = null
            };
            properties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Next Run Date",
                Value = "{{NextRunDate}}",
                PropertyIndex = 4,
                HyperLink = null
            };
            properties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Tenure Type",
                Value = "{{TenureType}}",
                PropertyIndex = 5,
                HyperLink = null
            };
            properties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Flat Table Name",
                Value = "{{FlatTableName}}",
                PropertyIndex = 6,
                HyperLink = null
            };
            properties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Last Updated Date",
                Value = "{{LastUpdatedDate}}",
                PropertyIndex = 7,
                HyperLink = null
            };
            properties.Add(property);

            return properties;
        }

        #endregion IWidgetProvider Members

        #region BaseWidgetProvider Members

        /// <summary>
        /// Also returned as AppUniqueId, so both keys name this widget.
        /// </summary>
        public UniqueKey UniqueKey => Widgets.DataListDetails;

        public string IsFilterable => null;

        public WidgetFormat WidgetFormat => WidgetFormat.Detail;

        public WidgetType WidgetType => WidgetType.Default;

        public ColumnWidth Width => ColumnWidth.Full;

        public string WidgetLayoutUniqueName => WidgetLayouts.Details;

        /// <summary>
        /// Double-column details design, the same one the data API provider uses.
        /// </summary>
        public string WidgetDesignName => WidgetKeys.Details_DoubleColumn;

        #endregion BaseWidgetProvider Members

        public string Js => "";

        public UniqueKey AppUniqueId => Widgets.DataListDetails;

        /// <summary>
        /// Returns a fresh empty list on every call.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            List<AppConfiguration> appConfigurations = new List<AppConfiguration>();

            return appConfigurations;
        }
    }
}
