/*
 * Contract exposing an id, a display name, an app key and the IDynamicControl items the provider
 * supplies.
 */
using System.Collections.Generic;
namespace Ellano.Platform.Navigation.Providers
{
    #region public interface ICreateAppWidgetProvider
    public interface ICreateAppWidgetProvider
    {
        string UniqueId { get; }
        string FriendlyName { get; }
        string AppKey { get; }
        IEnumerable<IDynamicControl> DynamicControls { get; }
        
    } 
    #endregion
}
