/*
 * Describes the Integrator Details widget: a single-column detail view over the integrator report,
 * registered for the Integrator app. DetailWidgetProperties supplies the labelled fields and their
 * template values, and no app actions are offered.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Integrations.Resources;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Themes.Resources;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;

namespace Ellano.Platform.Integrations.Providers.WidgetProviders
{
    public class IntegratorDetailsWidgetProvider : BaseWidgetProvider, IDetailWidgetProvider, IAppConfiguration
    {

        public string Assembly => "Ellano.Platform.Integrations.Providers.WidgetProviders.IntegratorDetailsWidgetProvider,Ellano.Platform.Integrations";

        public string Description => "";

        public string Icon => null;

        public string FilePath => "";

        public string IconName => "";

        public bool IsMandatory => false;

        public string Title => "Integrator Details";

        public UniqueKey ReportUniqueId => Reports.IntegratorReport;

        /// <summary>
        /// Uses the same :=: delimited form as the other provider's Parameter string, with a
        /// trailing :1 segment here.
        /// </summary>
        public string Parameter => "integratorid:=:integratorid:1";

        public string LinkUrl => "";

        /// <summary>
        /// Builds a new single-item list on every read.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey>() { Integrations.Resources.Apps.Integrator };

        /// <summary>
        /// Returns a new list on each call, with the name field first and the token field second to
        /// match their PropertyIndex values 0 and 1. Each Value is a {{...}} template naming a
        /// field, and neither has a hyperlink.
        /// </summary>
        public List<DetailWidgetProperty> DetailWidgetProperties()
        {
            List<DetailWidgetProperty> properties = new List<DetailWidgetProperty>();
            DetailWidgetProperty nameProperty = new DetailWidgetProperty
            {
                Label = $"Integrator Name",
                Value = "{{IntegratorName}}",
                PropertyIndex = 0,
                HyperLink = null,
            };
            properties.Add(nameProperty);

            DetailWidgetProperty authProperty = new DetailWidgetProperty
            {
                Label = $"Authtoken",
                Value = "{{authtoken}}",
                PropertyIndex = 1,
                HyperLink = null,
            };
            properties.Add(authProperty);
            return properties;
        }

        /// <summary>
        /// The widget key differs from ReportUniqueId: Widgets.IntegratorDetails versus
        /// Reports.IntegratorReport.
        /// </summary>
        public UniqueKey UniqueKey => Widgets.IntegratorDetails;
        public string IsFilterable => null;

        public WidgetFormat WidgetFormat => WidgetFormat.Default;

        public WidgetType WidgetType => WidgetType.Detail;

        public ColumnWidth Width => ColumnWidth.Twelve;

        public string WidgetLayoutUniqueName => WidgetLayouts.Details;

        public string WidgetDesignName => WidgetKeys.Details_SingleColumn;

        public string Js => "";

        /// <summary>
        /// Returns an empty list rather than null, so callers that enumerate the result see no
        /// actions.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            return new List<AppConfiguration>();
        }
    }
}
