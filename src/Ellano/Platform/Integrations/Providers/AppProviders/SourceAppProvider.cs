/*
 * Describes a "Sources" app to the platform. Its read-only properties give fixed identity, display
 * and parent keys, and GetAppConfigurations and GetAppPermissions build new lists on each call, so
 * callers never share list instances. Each RoleSetting used by a configuration entry, and the
 * ViewRoleSetting key, appears as a SystemName in the permission list. Any key added to one list
 * needs a matching entry in the other. No member keeps state between calls.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Integrations.Providers.AppProviders
{
    using Ellano.Platform.Integrations.Resources;

    public class SourceAppProvider : IAppProvider, IAppConfiguration
    {
        public string FriendlyName => "Sources";
        public string GroupName => "Integrations";
        public string AppImage { get; } = "fa fa-at";
        public string IconName { get; } = "fa fa-at";

        /// <summary>
        /// UniqueId and UniqueKey both return Apps.Sources, so changing the app's key means
        /// changing both.
        /// </summary>
        public UniqueKey UniqueId => Apps.Sources;
        public string Description => "This app is used to create the source";
        public string BackgroudColor { get; } = "brown";
        public bool InstallByDefault => true;
        public UniqueKey ParentAppKey => Apps.Integrator;
        public UniqueKey ParentReport => Reports.SourceReport;
        public UniqueKey ViewRoleSetting => RoleSettings.ViewSource;
        public UniqueKey AppKey => AppKeys.Sources;
        /// <summary>
        /// No widget key is given, even though template text and parameters for a default widget
        /// are supplied below.
        /// </summary>
        public UniqueKey DefaultWidget => null;
        /// <summary>
        /// The {{sourcename}} placeholder sits in the element with id Column1. Renaming it means
        /// the field that fills it has to match the new name.
        /// </summary>
        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{sourcename}}</h5></div>";
        /// <summary>
        /// Pairs the name sourceid with recordid, joined by the ':=:' token.
        /// </summary>
        public string DefaultWidgetParameters => "sourceid:=:recordid";
        public UniqueKey UniqueKey => Apps.Sources;

        #region Implementation of IAppConfiguration

        /// <summary>
        /// Returns four entries in a fixed order: Permissions, Notifications, CreateSource and
        /// UpdateSource. The first two require AdministrateSource, and the last two require their
        /// own create and update role settings.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var configs = new List<AppConfiguration>();
            // One variable is reused for every entry. Each assignment creates a new object, so
            // entries already added to the list are not changed.
            var permissionConfig = new AppConfiguration
            {
                SettingName = "Permissions",
                RoleSetting = RoleSettings.AdministrateSource,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.FullControl,
                UniqueKey = AppConfigurations.SourcePermission,
                SettingUrlType = SettingUrlType.Javascript,
                AppConfigType = AppConfigType.Application,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()"
            };
            configs.Add(permissionConfig);
            // Uses the CsScript URL type with an empty URL and script function. Unlike the form
            // entries below, it sets no IsDefault, Icon or Ungrouped.
            permissionConfig = new AppConfiguration
            {
                SettingName = "Notifications",
                RoleSetting = RoleSettings.AdministrateSource,
                SettingUrl = "",
                Permission = PermissionLevel.FullControl,
                UniqueKey = AppConfigurations.SourceNotifications,
                SettingUrlType = SettingUrlType.CsScript,
                JsFunction = "",
                AppConfigType = AppConfigType.Application
            };
            configs.Add(permissionConfig);
            // Application-level entry that opens Forms.CreateSource. It is marked default and
            // ungrouped, so it stands apart from the grouped settings.
            permissionConfig = new AppConfiguration
            {
                SettingName = "CreateSource",
                RoleSetting = RoleSettings.CreateSource,
                SettingUrl = "",
                Permission = PermissionLevel.FullControl,
                UniqueKey = AppConfigurations.createSource,
                IsDefault = true,
                AppConfigType = AppConfigType.Application,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.CreateSource,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true
            };
            configs.Add(permissionConfig);
            // Reuses the Forms.CreateSource form for editing, but with the Record config type, so
            // it acts on an existing record rather than the app as a whole.
            permissionConfig = new AppConfiguration
            {
                SettingName = "UpdateSource",
                RoleSetting = RoleSettings.UpdateSource,
                SettingUrl = "",
                Permission = PermissionLevel.FullControl,
                UniqueKey = AppConfigurations.EditSource,
                IsDefault = true,
                AppConfigType = AppConfigType.Record,
                Icon = "fa fa-pencil",
                FormUniqueKey = Forms.CreateSource,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true
            };
            configs.Add(permissionConfig);
            return configs;
        }

        /// <summary>
        /// Returns five permission definitions. Create and Administrate offer only Deny or
        /// FullControl, while View, Update and Delete offer Deny plus three graded levels: Basic,
        /// Advanced and Expert.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            var permissions = new List<AppPermission>();
                var appPermission = new AppPermission
                {
                    Description = "Create New Source",
                    SettingName = "Create Source",
                    SystemName = RoleSettings.CreateSource,
                    ApplicableValues = new List<PermissionLevel>
                    {
                        PermissionLevel.Deny,
                        PermissionLevel.FullControl
                    },
                    SettingType = SettingType.Create
                };
                permissions.Add(appPermission);

                // The graded list is written out again for each permission. Any change to the
                // levels has to be repeated in the View, Update and Delete entries.
                appPermission = new AppPermission()
                {
                    Description = "View Source Information",
                    SettingName = "View Source",
                    SystemName = RoleSettings.ViewSource,
                    ApplicableValues = new List<PermissionLevel>()
                    {
                        PermissionLevel.Deny,
                        PermissionLevel.Basic,
                        PermissionLevel.Advanced,
                        PermissionLevel.Expert
                    },
                    SettingType = SettingType.View
                };
                permissions.Add(appPermission);

                appPermission = new AppPermission()
                {
                    Description = "Update Existing Source",
                    SettingName = "Update Source",
                    SystemName = RoleSettings.UpdateSource,
                    ApplicableValues = new List<PermissionLevel>()
                    {
                        PermissionLevel.Deny,
                        PermissionLevel.Basic,
                        PermissionLevel.Advanced,
                        PermissionLevel.Expert
                    },
                    SettingType = SettingType.Update
                };
                permissions.Add(appPermission);

                appPermission = new AppPermission()
                {
                    Description = "Delete existing Source",
                    SettingName = "Delete Source",
                    SystemName = RoleSettings.DeleteSource,
                    ApplicableValues = new List<PermissionLevel>()
                    {
                        PermissionLevel.Deny,
                        PermissionLevel.Basic,
                        PermissionLevel.Advanced,
                        PermissionLevel.Expert
                    },
                    SettingType = SettingType.Delete
                };
                permissions.Add(appPermission);

                appPermission = new AppPermission()
                {
                    Description = "Administrate Source",
                    SettingName = "Administrate Source",
                    SystemName = RoleSettings.AdministrateSource,
                    ApplicableValues = new List<PermissionLevel>()
                    {
                        PermissionLevel.Deny,
                        PermissionLevel.FullControl
                    },
                    SettingType = SettingType.Administrate
                };
                permissions.Add(appPermission);

            return permissions;
        }

        /// <summary>
        /// Returns null rather than an empty list, so callers get no collection to iterate.
        /// </summary>
        public List<string> GetDependencies()
        {
            return null;
        }

        /// <summary>
        /// Also returns null instead of an empty list.
        /// </summary>
        public List<LinkedApp> GetLinkedApps()
        {
            return null;
        }

        /// <summary>
        /// Returns null whatever the request holds.
        /// </summary>
        public List<string> GetSearchResults(SelectRequest request)
        {
            return null;
        }

        /// <summary>
        /// Returns null rather than an ActionResponse.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return null;
        }
        #endregion
        /// <summary>
        /// Declared outside the IAppConfiguration region. Unlike the members above, it returns an
        /// empty list instead of null.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            return new List<PortletWidget>();
        }
    }
}
