/*
 * Adds a UniqueId key next to the UniqueKey inherited from the widget contract.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Themes.Providers
{
    public interface IReportWidgetProvider : IWidgetProvider
    {
        UniqueKey UniqueId { get; }
        
    }
}
