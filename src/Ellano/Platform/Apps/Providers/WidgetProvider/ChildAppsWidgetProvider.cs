/*
 * Declares a fixed widget description for child apps: each member returns a constant or a freshly
 * built value, with no state kept between calls. It ties the widget to the AppBuilder app and
 * gives no settings, images or app configurations.
 */
using System.Collections.Generic;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Objects;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Apps.Providers.WidgetProvider
{
    public class ChildAppsWidgetProvider : IWidgetProvider
    {

        /// <summary>
        /// The text before the comma is the class's full type name and the text after it is the
        /// assembly name, in the assembly-qualified form .NET uses to load a type by name. Renaming
        /// the class or namespace needs this updated by hand.
        /// </summary>
        public string Assembly => "Ellano.Platform.Apps.Providers.WidgetProvider.ChildAppsWidgetProvider,Ellano.Platform.Apps.Providers";
        public string ThumbImageUrl => "";

        public string ImageUrl => "";
        public List<WidgetSetting> WidgetSettings => null;
        public string Description => "";

        public string Icon => null;

        /// <summary>
        /// Like the script entries in the sibling providers, a script path and a JavaScript
        /// expression are joined by a comma in one string.
        /// </summary>
        public string FilePath => "/platform/apps/components/appbuilder.js,Ellano.Platform.Apps.Components.AppBuilder.Instance()";

        public string IconName => "";

        public bool IsMandatory => false;

        public string Title => "Child Apps ";

        public UniqueKey UniqueId => Resources.Widgets.ChildApps;

        public string Parameter => "";

        public string LinkUrl => "";

        /// <summary>
        /// Each read builds a new list, so a caller that edits the result does not change what the
        /// next caller sees.
        /// </summary>
        public List<UniqueKey> AppProviders => new List<UniqueKey>
            {
                Resources.Apps.AppBuilder
            };

        /// <summary>
        /// Returns the same key as UniqueId above.
        /// </summary>
        public UniqueKey UniqueKey => Resources.Widgets.ChildApps;

        public string IsFilterable => null;

        public WidgetFormat WidgetFormat => WidgetFormat.Named;

        public WidgetType WidgetType => WidgetType.Grid;

        public ColumnWidth Width => ColumnWidth.TwelveColumn;

        public string WidgetLayoutUniqueName => null;

        public string WidgetDesignName => null;

        public string Js => "";
        public string TemplateText => "";
        /// <summary>
        /// Returns a new empty list on every call rather than null, so callers can enumerate it
        /// without a null check.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            return new List<AppConfiguration>();
        }
    }
}
