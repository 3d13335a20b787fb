/*
 * Describes a fixed detail widget for one module. Every member returns a constant or a newly built
 * list, so the class holds no state and its members can be called in any order. It links a module
 * report and a module app by keys from DevOrgs.Resources, and DetailWidgetProperties supplies four
 * labelled fields that hold double-brace tokens rather than data.
 */
using System.Collections.Generic;
using Ellano.Platform.DevOrgs;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Themes;
using Ellano.Platform.Apps;

namespace Ellano.Platform.Apps.Providers.WidgetProviders
{
    public class ModuleDetailsWidgetProvider : BaseWidgetProvider, IDetailWidgetProvider, IWidgetProvider, IAppConfiguration
    {
        /// <summary>
        /// The text has the type-name, comma, assembly-name shape of an assembly-qualified name, so
        /// it must be updated if the class, namespace or assembly is renamed.
        /// </summary>
        public string Assembly
        {
            get { return "Ellano.Platform.Apps.Providers.WidgetProviders.ModuleDetailsWidgetProvider,Ellano.Platform.Apps.Providers"; }
        }

        public string Description
        {
            get { return ""; }
        }

        /// <summary>
        /// Returns null, while IconName and the other empty text members return an empty string.
        /// </summary>
        public string Icon
        {
            get { return null; }
        }

        public string FilePath
        {
            get { return ""; }
        }

        public string IconName
        {
            get { return ""; }
        }

        public bool IsMandatory
        {
            get { return false; }
        }

        public string Title
        {
            get { return "Module Details"; }
        }
        public UniqueKey ReportUniqueId
        {
            get { return DevOrgs.Resources.Reports.Modules; }
        }
        public string Parameter
        {
            get { return "moduleid:=:moduleid:1"; }
        }
        public string LinkUrl
        {
            get { return ""; }
        }

        /// <summary>
        /// A new list is built on each read, so a caller that adds to or clears it does not change
        /// what later reads return.
        /// </summary>
        public List<UniqueKey> AppProviders
        {
            get { return new List<UniqueKey> { DevOrgs.Resources.Apps.Modules }; }
        }

        /// <summary>
        /// Builds a fresh list of four entries on each call. PropertyIndex runs 0 to 3 in the same
        /// order as the Add calls, so a field inserted in the middle needs the later indexes
        /// shifted to keep them matching. No entry sets a HyperLink.
        /// </summary>
        public List<DetailWidgetProperty> DetailWidgetProperties()
        {
            var detailWidgetProperties = new List<DetailWidgetProperty>();

            DetailWidgetProperty property = new DetailWidgetProperty
            {
                Label = "Module Name",
                Value = "{{modulename}}",
                PropertyIndex = 0,
                HyperLink = null
            };
            detailWidgetProperties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Short Code",
                Value = "{{shortcode}}",
                PropertyIndex = 1,
                HyperLink = null
            };
            detailWidgetProperties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Module Type",
                Value = "{{moduletypename}}",
                PropertyIndex = 2,
                HyperLink = null
            };
            detailWidgetProperties.Add(property);

            property = new DetailWidgetProperty
            {
                Label = "Development Organization",
                Value = "{{devorgname}}",
                PropertyIndex = 3,
                HyperLink = null
            };
            detailWidgetProperties.Add(property);

            return detailWidgetProperties;
        }

        /// <summary>
        /// Returns the same key as AppUniqueId, so the widget key and the app key match only while
        /// both getters name ModuleDetails.
        /// </summary>
        public UniqueKey UniqueKey
        {
            get { return DevOrgs.Resources.Widgets.ModuleDetails; }
        }

        public string IsFilterable
        {
            get { return null; }
        }

        public WidgetFormat WidgetFormat
        {
            get { return WidgetFormat.Detail; }
        }

        public WidgetType WidgetType
        {
            get { return WidgetType.Html; }
        }

        public ColumnWidth Width
        {
            get { return ColumnWidth.Twelve; }
        }

        public string WidgetLayoutUniqueName
        {
            get { return Themes.Resources.WidgetLayouts.Details; }
        }

        public string WidgetDesignName
        {
            get { return Themes.Resources.WidgetKeys.Details_DoubleColumn; }
        }

        public string Js
        {
            get { return ""; }
        }

        public UniqueKey AppUniqueId
        {
            get { return DevOrgs.Resources.Widgets.ModuleDetails; }
        }

        /// <summary>
        /// Returns a new empty list on each call, so this widget declares no app configurations.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var appConfigurations = new List<AppConfiguration>
            {
            };
            return appConfigurations;
        }
    }
}
