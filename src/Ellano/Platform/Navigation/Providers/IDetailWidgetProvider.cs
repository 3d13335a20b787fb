using System.Collections.Generic;
using Ellano.Platform.Keys;
namespace Ellano.Platform.Navigation.Providers
{
    #region  public interface IDetailWidgetProvider : IWidgetProvider
    /// <summary>
    /// A widget whose detail view is built from a report and named properties.
    /// </summary>
    public interface IDetailWidgetProvider : IWidgetProvider
    {
        /// <summary>
        /// Identifies the report that feeds this widget.
        /// </summary>
        UniqueKey ReportUniqueId { get; }
        string LinkUrl { get; }
        string Icon { get; }
        /// <summary>
        /// This property use when user want to define a widget which uses the Detail Widget Format
        /// Ex- Queue Widget or Channel Widget have properties
        /// Queue Width, Queue Title etc
        /// the service look for the provider with the appkey or provider key inside the provider method 
        /// Developer need to pass the property in add app pool while creating user instance
        /// </summary>
        /// <returns>A List of Detail property object</returns>
        List<DetailWidgetProperty> DetailWidgetProperties(); 
    } 
    #endregion
}
