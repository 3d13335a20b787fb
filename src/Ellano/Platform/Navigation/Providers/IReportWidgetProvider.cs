/*
 * Extends IWidgetProvider with a second key, UniqueId, beside the inherited UniqueKey.
 */
using Ellano.Platform.Keys;
namespace Ellano.Platform.Navigation.Providers
{
    #region public interface IReportWidgetProvider : IWidgetProvider
    public interface IReportWidgetProvider : IWidgetProvider
    {
        UniqueKey  UniqueId { get; } 
    } 
    #endregion
}
