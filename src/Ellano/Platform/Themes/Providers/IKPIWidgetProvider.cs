/*
 * Extends the widget provider contract with a report key, a class string, a link URL and a
 * maximize flag.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Themes.Providers
{
    public interface IKPIWidgetProvider : IWidgetProvider
    {
        UniqueKey ReportUniqueId { get; }
        string Class { get; }
       
        string LinkUrl { get; }
        bool IsMaximize { get; }
    }
}
