/*
 * Base contract that the detail, KPI and report widget provider interfaces extend. It gives each
 * widget a UniqueKey, a list of app provider keys, display text, format and type enums, column
 * width, asset paths, layout and design names, settings and a parameter string.
 */
using System.Collections.Generic;
using Ellano.Platform.Keys;
using Ellano.Platform.Navigation.Enums;

namespace Ellano.Platform.Navigation.Providers
{
    #region public interface IWidgetProvider
    public interface IWidgetProvider
    {
        UniqueKey UniqueKey { get; }
        List<UniqueKey  > AppProviders { get; }
        /// <summary>
        /// IsFilterable is typed as a string, while IsMandatory is a bool.
        /// </summary>
        string IsFilterable { get; }
        string Title { get; }
        string Description { get; }
        string  IconName { get; }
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
    #endregion
}
