/*
 * Declares the Doc Types widget entirely as fixed values. It is a full-width (Twelve) detail
 * widget attached to the AppBuilder app, and its client code comes from the doctypebuilder script.
 * It keeps no state: each property returns a constant or builds a new list, and it supplies no
 * settings or app configurations.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Providers;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;
#nullable enable

namespace Ellano.Platform.Providers.WidgetProviders
{
    public class DocTypeWidgetProvider : IWidgetProvider
    {
        /// <summary>
        /// Names this class and its assembly in the comma-separated form of an assembly-qualified
        /// type name; the interpolated string has no holes, so it reads as a plain constant.
        /// </summary>
        public string Assembly => $"Ellano.Platform.Providers.WidgetProviders.DocTypeWidgetProvider,Ellano.Platform.Providers";

        public string ThumbImageUrl => "";
        public string ImageUrl => "";
        public List<WidgetSetting> WidgetSettings => new List<WidgetSetting>();
        public string Description => "";
        public static string Icon => "";
        /// <summary>
        /// Holds the script path before the comma and, after it, the Instance() call expression on
        /// the DocTypeBuilder namespace.
        /// </summary>
        public string FilePath => "platform/datasources/components/doctypebuilder/doctypebuilder.js,Ellano.Platform.DataSources.Components.DocTypeBuilder.Instance()";
        public string IconName => "";
        public bool IsMandatory => false;
        public string Title => "Doc Types";
        /// <summary>
        /// Static, so it is read through the type rather than an instance; it holds the same key as
        /// UniqueKey.
        /// </summary>
        public static UniqueKey UniqueId => Widgets.DocTypes;
        public string Parameter => "";
        public static string LinkUrl => "";
        public List<UniqueKey> AppProviders => new List<UniqueKey> { Ellano.Platform.Apps.Resources.Apps.AppBuilder };
        public UniqueKey UniqueKey => Widgets.DocTypes;
        public string? IsFilterable { get; }
        public WidgetFormat WidgetFormat => WidgetFormat.Detail;
        public WidgetType WidgetType => WidgetType.Default;
        public ColumnWidth Width => ColumnWidth.Twelve;
        public string? WidgetLayoutUniqueName => null;
        public string? WidgetDesignName => null;
        public string Js => "";
        public static string TemplateText => "";
        /// <summary>
        /// Static, and it returns a new empty list on every call, so this widget adds no app
        /// configurations.
        /// </summary>
        public static List<AppConfiguration> GetAppConfigurations()
        {
            return new List<AppConfiguration>();
        }
    }
}
