/*
 * Describes one dynamic control by id, display name, HTML template, partial view, settings page
 * URL and DynamicControlType; ICreateAppWidgetProvider exposes a sequence of these.
 */
using Ellano.Platform.Navigation.Enums;
namespace Ellano.Platform.Navigation.Providers
{
    #region public interface IDynamicControl
    public interface IDynamicControl
    {
        string UniqueId { get; }
        string FriendlyName { get; }
        string HtmlTemplate { get; }
        string PartialView { get; }
        string SettingPageUrl { get; }
        DynamicControlType ControlType { get; }
    } 
    #endregion
}
