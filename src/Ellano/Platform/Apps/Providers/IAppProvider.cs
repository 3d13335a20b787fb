/*
 * Describes an app to the platform through read-only properties. These cover display details such
 * as names, image, icon, colour and description. They also hold unique keys that link the app to
 * its parent app, a report, a view-role setting and a default widget. Methods list its
 * dependencies, permissions, linked apps and portlet widgets.
 */
using System.Collections.Generic;
using Ellano.Core;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Providers;

namespace Ellano.Platform.Apps.Providers
{
    public interface IAppProvider
    {
        /// <summary>
        /// Will be shown as the application name in client side.
        /// </summary>
        string FriendlyName { get; }
        string GroupName { get; }
        string AppImage { get; }
        string IconName { get; }
        UniqueKey UniqueId { get; }
        UniqueKey ParentAppKey { get; }
        string Description { get; }
        string BackgroudColor { get; }
        bool InstallByDefault { get; }
        UniqueKey ParentReport { get; }
        UniqueKey ViewRoleSetting { get; }
        UniqueKey AppKey { get; }
        UniqueKey DefaultWidget { get; }
        string DefaultWidgetTemplateText { get; }
        string DefaultWidgetParameters { get; }
        List<string> GetDependencies();
        /// <summary>
        /// SeedData is synchronous and keyed by an installed-app id. Its outcome comes back as an
        /// ActionResponse.
        /// </summary>
        ActionResponse SeedData(ActionRequest request, long InstalledAppId);
        List<string> GetSearchResults(SelectRequest request);
        List<AppPermission> GetAppPermissions();
        List<LinkedApp> GetLinkedApps();
        List<PortletWidget> GetPortletWidgets();
    }
}
