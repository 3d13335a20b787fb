/*
 * Extends IWidgetProvider with a report UniqueKey, a Class string, a link URL and an IsMaximize
 * flag.
 */
using Ellano.Platform.Keys;
namespace Ellano.Platform.Navigation.Providers
{
    #region public interface IKPIWidgetProvider : IWidgetProvider
    public interface IKPIWidgetProvider : IWidgetProvider
    {
        UniqueKey ReportUniqueId { get; }
        string Class { get; }
        string LinkUrl { get; }
        bool IsMaximize { get; }
    } 
    #endregion
}
