/*
 * Describes a fixed detail widget for one module type, built the same way as the module widget. It
 * uses only constants and newly built lists, with no state and no call order to respect. It links
 * a module-type report and app by key and shows a single field.
 */
using System.Collections.Generic;
using Ellano.Platform.DevOrgs;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Themes;
using Ellano.Platform.Apps;

namespace Ellano.Platform.Apps.Providers.WidgetProviders
{
    public class ModuleTypeDetailsWidgetProvider : BaseWidgetProvider, IDetailWidgetProvider, IWidgetProvider, IAppConfiguration
    {
        /// <summary>
        /// The text has the type-name, comma, assembly-name shape of an assembly-qualified name, so
        /// it must be updated if the class, namespace or assembly is renamed.
        /// </summary>
        public string Assembly
        {
            get { return "Ellano.Platform.Apps.Providers.WidgetProviders.ModuleTypeDetailsWidgetProvider,Ellano.Platform.Apps.Providers"; }
        }

        public string Description
        {
            get { return ""; }
        }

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
            get { return "Module Type Details"; }
        }
        public UniqueKey ReportUniqueId
        {
            get { return DevOrgs.Resources.Reports.ModuleTypes; }
        }
        public string Parameter
        {
            get { return "moduletypeid:=:moduletypeid:1"; }
        }
        public string LinkUrl
        {
            get { return ""; }
        }

        /// <summary>
        /// A new list is built on each read, so a caller that changes it does not affect later
        /// reads.
        /// </summary>
        public List<UniqueKey> AppProviders
        {
            get { return new List<UniqueKey> { DevOrgs.Resources.Apps.ModuleTypes }; }
        }

        /// <summary>
        /// Returns a new one-entry list. The only field has PropertyIndex 0 and holds the
        /// moduletypename token rather than a value, so any field added after it should take index
        /// 1 and onward in Add order.
        /// </summary>
        public List<DetailWidgetProperty> DetailWidgetProperties()
        {
            var detailWidgetProperties = new List<DetailWidgetProperty>();

            DetailWidgetProperty property = new DetailWidgetProperty
            {
                Label = "Module Type Name",
                Value = "{{moduletypename}}",
                PropertyIndex = 0,
                HyperLink = null
            };
            detailWidgetProperties.Add(property);

            return detailWidgetProperties;
        }

        /// <summary>
        /// Returns the same key as AppUniqueId, so the widget and app keys match only while both
        /// getters name ModuleTypeDetails.
        /// </summary>
        public UniqueKey UniqueKey
        {
            get { return DevOrgs.Resources.Widgets.ModuleTypeDetails; }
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
            get { return DevOrgs.Resources.Widgets.ModuleTypeDetails; }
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
