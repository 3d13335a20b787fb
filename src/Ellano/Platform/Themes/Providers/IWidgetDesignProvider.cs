/*
 * Read-only description of a widget design: its assembly, HTML and script sources, image, default
 * settings and a widget layout named by unique name, matching IWidgetProvider's
 * WidgetLayoutUniqueName and WidgetDesignName properties.
 */
namespace Ellano.Platform.Themes.Providers
{
    public interface IWidgetDesignProvider
    {
        string Assembly { get; }
        string WidgetDesignName { get; }
        string HtmlUrl { get; }
        string WidgetLayoutUniqueName { get; }
        string JsFilePath { get; }
        string Js { get; }
        string ImageUrl { get; }
        string UniqueName { get; }
        string DefaultSettings { get; }
    }
}
