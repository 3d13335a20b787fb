/*
 * Read-only string description of a view-app widget, separate from the widget provider contract.
 */
namespace Ellano.Platform.Themes.Providers
{
    public interface IViewAppWidgetProvider
    {
        string UniqueId { get; }
        string FriendlyName { get; }
        string ProviderKey { get; }
        string WidgetUrl { get; }

    }
}
