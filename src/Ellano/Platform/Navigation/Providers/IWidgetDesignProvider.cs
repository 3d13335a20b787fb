/*
 * Contract for a widget design: assembly, names, HTML and image URLs, script given both as a file
 * path and as inline text, and a DefaultSettings string.
 */
namespace Ellano.Platform.Navigation.Providers
{
    #region public interface IWidgetDesign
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
    #endregion
}
