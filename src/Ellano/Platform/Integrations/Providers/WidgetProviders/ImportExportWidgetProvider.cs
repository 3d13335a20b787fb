/*
 * Describes one widget to the theme system using fixed values: an HTML report widget of width Six,
 * bound to one Portability app key and one Portability widget key. It has no settings, icon or
 * images. Each member returns a constant or a newly built list, so the class holds no state and
 * its members can be read in any order.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Providers;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;

namespace Ellano.Platform.Integrations.Providers.WidgetProviders
{
    public class ImportExportWidgetProvider:IWidgetProvider
    {
        /// <summary>
        /// Type-and-assembly name of this class; it must be updated if the class is renamed, moved
        /// to another namespace or built into another assembly.
        /// </summary>
        public string Assembly => "Ellano.Platform.Integrations.Providers.WidgetProviders.ImportExportWidgetProvider,Ellano.Platform.Integrations";
        public UniqueKey UniqueId => null;
        public string Description => "";
        public string Icon => null;
        public string ThumbImageUrl => "";
        public string ImageUrl => "";
        /// <summary>
        /// Returns null rather than an empty list, unlike GetAppConfigurations, so readers of
        /// WidgetSettings get null here.
        /// </summary>
        public List<WidgetSetting> WidgetSettings { get { return null; } }
        public string FilePath => "platform/portability/components/portability.js,Ellano.Platform.Portability.Components.ImportAndExport.Instance()";
        public string IconName => "";
        public bool IsMandatory => false;
        public string Title => "Import/Export";
        public UniqueKey ReportUniqueId => null;
        public string Parameter => "";
        public string LinkUrl => "";
        /// <summary>
        /// A new list is created on every read, so a caller that changes it does not affect later
        /// reads.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey>() { Portability.Resources.Apps.Portability };
        public UniqueKey UniqueKey => Portability.Resources.Widgets.ImportExportDefault;
        public string IsFilterable => null;
        public WidgetFormat WidgetFormat => Themes.Enums.WidgetFormat.Html;
        public WidgetType WidgetType => Themes.Enums.WidgetType.Report;
        public ColumnWidth Width => ColumnWidth.Six;
        public string WidgetLayoutUniqueName => null;
        public string WidgetDesignName => null;
        public string Js => "";
        public string TemplateText => "";
        public List<AppConfiguration> GetAppConfigurations()
        {
            return new List<AppConfiguration>();
        }
    }
}
