/*
 * Base read-only contract that the detail, KPI and report widget provider interfaces extend. It
 * describes a widget by key, app providers, display text, format, type, width, file and assembly,
 * images, layout and design names, script, settings and parameter.
 */
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;
using System.Collections.Generic;

namespace Ellano.Platform.Themes.Providers
{
    public interface IWidgetProvider
    {
        UniqueKey UniqueKey { get; }

        List<UniqueKey> AppProviders { get; }

        /// <summary>
        /// IsFilterable is typed as a string, unlike the bool IsMandatory.
        /// </summary>
        string IsFilterable { get; }

        string Title { get; }

        string Description { get; }

        string IconName { get; }

        bool IsMandatory { get; }

        WidgetFormat WidgetFormat { get; }

        WidgetType WidgetType { get; }
        
        string FilePath { get; }
        
        string Assembly { get; }
        
        ColumnWidth Width { get; }
        
        string ThumbImageUrl { get; }
        
        string ImageUrl { get; }

        string WidgetLayoutUniqueName { get; }
        
        string WidgetDesignName { get; }
        
        string Js { get; }
        
        List<WidgetSetting> WidgetSettings { get; }

        string Parameter { get; }
    }
}
