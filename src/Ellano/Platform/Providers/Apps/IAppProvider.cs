using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Providers.Apps
{
    /// <summary>
    /// Describes an installable app: its display data, keys, parent app and default widget.
    /// </summary>
    public interface IAppProvider
    {
        string FriendlyName { get; }

        /// <summary>
        /// Display Name of the Platform  
        /// This can be used to group the apps.
        /// </summary>
        string GroupName { get; }

        /// <summary>
        /// Image URL of the app. 
        /// 
        /// This will be shown on the home page as navigation icon.
        /// </summary>
        string AppImage { get; }

        string IconName { get; }

        /// <summary>
        /// This is the Unique Id per Tenant per app.
        /// UniqueId will always be an AppKey
        /// </summary>
        UniqueKey UniqueId { get; }             

        /// <summary>
        /// Every EllaNo app need have a unique key and need to define a parent menu 
        /// under which the current menu should be displayed
        /// </summary>
        UniqueKey AppKey { get; }

        /// <summary>
        /// this the actual menu under which the current 
        /// menu has to be rendered.  Keep this property blank if there
        /// is no Parent app
        /// </summary>
        UniqueKey ParentApp { get; }

        /// <summary>
        /// Description of the Menu or the App.        
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Colour for the app's tile or icon.
        /// </summary>
        string BackgroudColor { get; }
        /// <summary>
        /// Whether the app is installed without being chosen.
        /// </summary>
        bool InstallByDefault { get; }

        UniqueKey ParentReport { get; }

        UniqueKey ViewRoleSetting { get; }

        UniqueKey DefaultWidgetReport { get; }

        string DefaultWidgetTemplateText { get; }

        string DefaultWidgetParameters { get; }

        /// <summary>
        /// The apps this one derives from.
        /// </summary>
        List<UniqueKey> DerivedFromApps { get; }
        

    }

}
