/*
 * Registers the SettingType app with the platform through constant metadata and getters for its
 * configuration entries, permission definitions and widget layout. The configuration entries are
 * gated by the create, update and administrate role settings that GetAppPermissions declares. The
 * two lists must stay in step when a role key changes. Every getter returns a newly built list, so
 * caller edits never carry into later calls. The dependency, linked-app and search getters return
 * null, and SeedData performs no work beyond a success result.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Common.Providers.AppProvider
{
    using Ellano.Platform.Common.Resources;
    using Forms = Ellano.Platform.Forms.Resources.Forms;

    /// <summary>
    /// Serves as both app provider and app configuration; UniqueId and UniqueKey are both
    /// Apps.SettingType.
    /// </summary>
    public class SettingTypeAppProvider : IAppProvider, IAppConfiguration
    {
        #region IApp Implementation

        public string FriendlyName => "SettingType";

        public string GroupName => "Customization";

        public string AppImage => "fa fa-cog";

        public string IconName => "fa fa-cog";

        public UniqueKey UniqueId => Apps.SettingType;

        /// <summary>
        /// Shares Apps.Domains as its parent with DomianSettingsAppProvider, so both sit under the
        /// same parent app.
        /// </summary>
        public UniqueKey ParentAppKey => Apps.Domains;

        public string Description => "SettingType";

        public string BackgroudColor => "cyan";

        public bool InstallByDefault => true;

        public UniqueKey ParentReport => Reports.SettingType;

        public UniqueKey ViewRoleSetting => RoleSettings.ViewSettingType;

        public UniqueKey AppKey => AppKeys.SettingType;

        public UniqueKey DefaultWidget => Widgets.SettingType;

        /// <summary>
        /// Constant HTML whose h5 contains one {{settingtype}} placeholder; no substitution happens
        /// in this class.
        /// </summary>
        public string DefaultWidgetTemplateText => "<div class='settingtype_defaultwidget'><div class='d-flex align-items-center'><div class='avatar biz-detail-avatar'></div><div><h5 class='biz-header-main-text' id='Column1'>{{settingtype}}</h5></div></div></div>";

        /// <summary>
        /// One ":=:"-separated triple linking SettingTypeid to recordid; it uses different casing
        /// from the {{settingtype}} placeholder.
        /// </summary>
        public string DefaultWidgetParameters => "SettingTypeid:=:recordid";

        public UniqueKey UniqueKey => Apps.SettingType;

        /// <summary>
        /// Produces five entries in this order: Permissions, Notifications and Series as grouped
        /// Configure items requiring the administrate role. These are followed by ungrouped default
        /// create and edit items that both open Forms.Createsettingtype.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            List<AppConfiguration> appConfigurations = new List<AppConfiguration>();

            // Script-backed entries pair a SettingUrl path with a JsFunction expression;
            // Permissions and Series both follow this shape.
            AppConfiguration appConfiguration = new()
            {
                SettingName = "Permissions",
                RoleSetting = RoleSettings.AdministrateSettingType,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.Ultimate,
                UniqueKey = AppConfigurations.SettingTypePermissions,
                SettingUrlType = SettingUrlType.ExternalScriptReference,
                AppConfigType = AppConfigType.Configure,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
                Ungrouped = false
            };
            // The next assignment creates a fresh object rather than mutating this one, so the
            // added entry is unchanged.
            appConfigurations.Add(appConfiguration);

            // A ConfigurationReference entry with empty SettingUrl and JsFunction, so no script is
            // attached.
            appConfiguration = new()
            {
                SettingName = "Notifications",
                RoleSetting = RoleSettings.AdministrateSettingType,
                SettingUrl = "",
                Permission = PermissionLevel.Ultimate,
                UniqueKey = AppConfigurations.SettingTypeNotifications,
                SettingUrlType = SettingUrlType.ConfigurationReference,
                JsFunction = "",
                AppConfigType = AppConfigType.Configure,
                Ungrouped = false
            };
            appConfigurations.Add(appConfiguration);

            appConfiguration = new()
            {
                SettingName = "Series",
                RoleSetting = RoleSettings.AdministrateSettingType,
                SettingUrl = "platform/series/components/series.js",
                Permission = PermissionLevel.Ultimate,
                UniqueKey = AppConfigurations.SettingTypeSeries,
                SettingUrlType = SettingUrlType.ExternalScriptReference,
                JsFunction = "Ellano.Platform.Series.Components.Series.Instance()",
                AppConfigType = AppConfigType.Configure,
                Ungrouped = false
            };
            appConfigurations.Add(appConfiguration);

            // The create item is ungrouped, flagged IsDefault, shows a plus icon, and wraps
            // Forms.Createsettingtype natively under RoleSettings.CreateSettingType.
            appConfiguration = new()
            {
                SettingName = "CreateSettingType",
                RoleSetting = RoleSettings.CreateSettingType,
                SettingUrl = "",
                Permission = PermissionLevel.Ultimate,
                UniqueKey = AppConfigurations.CreateSettingType,
                IsDefault = true,
                AppConfigType = AppConfigType.Configure,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.Createsettingtype,
                SettingUrlType = SettingUrlType.NativeWrapper,
                Ungrouped = true
            };
            appConfigurations.Add(appConfiguration);

            // The edit item points at the same Forms.Createsettingtype as the create item. It
            // differs only in being AppConfigType.Edit, using the pencil icon and checking
            // RoleSettings.UpdateSettingType.
            appConfiguration = new()
            {
                SettingName = "EditSettingType",
                RoleSetting = RoleSettings.UpdateSettingType,
                SettingUrl = "",
                Permission = PermissionLevel.Ultimate,
                UniqueKey = AppConfigurations.UpdateSettingType,
                IsDefault = true,
                AppConfigType = AppConfigType.Edit,
                Icon = "fa fa-pencil",
                FormUniqueKey = Forms.Createsettingtype,
                SettingUrlType = SettingUrlType.NativeWrapper,
                Ungrouped = true
            };
            appConfigurations.Add(appConfiguration);

            return appConfigurations;
        }

        /// <summary>
        /// Produces six permission definitions covering SettingType values Create, Read, Update,
        /// Delete, Manage and Administrate in that order. Their SystemName keys include the role
        /// settings referenced by ViewRoleSetting and the configuration entries.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            List<AppPermission> appPermissions = new List<AppPermission>();

            // Only Create and Administrate list Ultimate, paired with None. View, Update,
            // Deactivate and Manage list None, Self, Subscribe and Organisation instead.
            AppPermission appPermission = new()
            {
                Description = "Create SettingType",
                SettingName = "Create",
                SystemName = RoleSettings.CreateSettingType,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.None, PermissionLevel.Ultimate },
                SettingType = SettingType.Create
            };
            appPermissions.Add(appPermission);

            appPermission = new()
            {
                Description = "View SettingType",
                SettingName = "View",
                SystemName = RoleSettings.ViewSettingType,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.None, PermissionLevel.Self, PermissionLevel.Subscribe, PermissionLevel.Organisation },
                SettingType = SettingType.Read
            };
            appPermissions.Add(appPermission);

            appPermission = new()
            {
                Description = "update SettingType",
                SettingName = "Update",
                SystemName = RoleSettings.UpdateSettingType,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.None, PermissionLevel.Self, PermissionLevel.Subscribe, PermissionLevel.Organisation },
                SettingType = SettingType.Update
            };
            appPermissions.Add(appPermission);

            // The visible name is De-Activate, while the key is DeleteSettingType and the type is
            // SettingType.Delete.
            appPermission = new()
            {
                Description = "Deactivate SettingType",
                SettingName = "De-Activate",
                SystemName = RoleSettings.DeleteSettingType,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.None, PermissionLevel.Self, PermissionLevel.Subscribe, PermissionLevel.Organisation },
                SettingType = SettingType.Delete
            };
            appPermissions.Add(appPermission);

            appPermission = new()
            {
                Description = "Manage SettingType",
                SettingName = "Manage",
                SystemName = RoleSettings.ManageSettingType,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.None, PermissionLevel.Self, PermissionLevel.Subscribe, PermissionLevel.Organisation },
                SettingType = SettingType.Manage
            };
            appPermissions.Add(appPermission);

            appPermission = new()
            {
                Description = "Administrate SettingType",
                SettingName = "Administrate",
                SystemName = RoleSettings.AdministrateSettingType,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.None, PermissionLevel.Ultimate },
                SettingType = SettingType.Administrate
            };
            appPermissions.Add(appPermission);

            return appPermissions;

        }

        /// <summary>
        /// Returns a single widget, SettingTypeDetails, placed first in portlet 1 of
        /// SettingTypeConfigurations.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            List<PortletWidget> portletWidgets = new List<PortletWidget>();

            PortletWidget portletWidget = new()
            {
                PortletName = "SettingTypeConfigurations",
                PortletIndex = 1,
                WidgetIndex = 1,
                WidgetUniqueId = Widgets.SettingTypeDetails
            };
            portletWidgets.Add(portletWidget);
            return portletWidgets;
        }

        /// <summary>
        /// Gives null instead of an empty list, so iterating the result unchecked raises a
        /// NullReferenceException.
        /// </summary>
        public List<string> GetDependencies()
        {
            return null;
        }

        /// <summary>
        /// Null again, meaning no linked apps are listed.
        /// </summary>
        public List<LinkedApp> GetLinkedApps()
        {
            return null;
        }

        /// <summary>
        /// Returns null regardless of the request.
        /// </summary>
        public List<string> GetSearchResults(SelectRequest request)
        {
            return null;
        }

        /// <summary>
        /// Returns a success response without using the request or InstalledAppId, so no seed data
        /// is written by this method.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }

        #endregion
    }
}
