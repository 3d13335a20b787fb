/*
 * Read-only description of a widget layout: its assembly, name, configuration page URL, unique
 * name, image and a WidgetLayout enum value for its type.
 */
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Themes.Providers
{
    public interface IWidgetLayoutProvider
    {
        string Assembly { get; }
        string WidgetLayoutName { get; }
        string ConfigPageUrl { get; }
        string UniqueName { get; }
        string ImageUrl { get; }
        WidgetLayout WidgetLayoutTypeId { get; }
    }
}
