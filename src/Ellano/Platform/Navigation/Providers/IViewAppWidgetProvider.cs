/*
 * Contract exposing an id, display name, provider key and widget URL, all as plain strings.
 */
namespace Ellano.Platform.Navigation.Providers
{
    #region public interface IViewAppWidgetProvider
    public interface IViewAppWidgetProvider
    {
        string UniqueId { get; }
        string FriendlyName { get; }
        string ProviderKey { get; }
        string WidgetUrl { get; }
    } 
    #endregion
}
