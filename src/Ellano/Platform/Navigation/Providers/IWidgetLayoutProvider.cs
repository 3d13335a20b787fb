/*
 * Contract for a widget layout: assembly, display and unique names, config page and image URLs,
 * and its WidgetLayout enum value exposed as WidgetLayoutTypeId.
 */
using Ellano.Platform.Navigation.Enums;
namespace Ellano.Platform.Navigation.Providers
{
    #region public interface IWidgetLayoutProvider
    public interface IWidgetLayoutProvider
    {
        string Assembly { get; }
        string WidgetLayoutName { get; }
        string ConfigPageUrl { get; }
        string UniqueName { get; }
        string ImageUrl { get; }
        WidgetLayout WidgetLayoutTypeId { get; }

    } 
    #endregion
}
