/*
 * Describes the DomainSettings app to the platform through fixed metadata properties and getters
 * that build its configuration entries, permission definitions and widget layout. Several
 * configuration entries name role settings that GetAppPermissions also defines, so a role key
 * changed in one list has to change in the other. Each getter builds a fresh list on every call,
 * so callers can alter what they get without affecting later calls. The dependency, linked-app and
 * search getters return null, and SeedData only reports success.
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
    /// Implements both the app and app-configuration interfaces; UniqueId and UniqueKey both return
    /// Apps.DomainSettings.
    /// </summary>
    public class DomianSettingsAppProvider : IAppProvider, IAppConfiguration
    {
        #region IApp Implementation

        public string FriendlyName => "DomainSettings";

        public string GroupName => "Customization";

        public string AppImage => "fa fa-sliders";

        public string IconName => "fa-solid fa-sliders";

        public UniqueKey UniqueId => Apps.DomainSettings;

        /// <summary>
        /// Nested under Apps.Domains, the same parent key that SettingTypeAppProvider uses.
        /// </summary>
        public UniqueKey ParentAppKey => Apps.Domains;

        public string Description => "DomainSettings";

        public string BackgroudColor => "cyan";

        public bool InstallByDefault => true;

        public UniqueKey ParentReport => Reports.DomainSettings;

        public UniqueKey ViewRoleSetting => RoleSettings.ViewDomainSettings;

        public UniqueKey AppKey => AppKeys.DomainSettings;

        public UniqueKey DefaultWidget => Widgets.DomainSettings;

        /// <summary>
        /// Fixed HTML whose heading holds a single {{domainsettingid}} placeholder; this class does
        /// no substitution itself.
        /// </summary>
        public string DefaultWidgetTemplateText => "<div class='domainssetting_defaultwidget'><div class='d-flex align-items-center'><div class='avatar biz-detail-avatar' ></div><div><h5 class='biz-header-main-text' id='Column1'>{{domainsettingid}}</h5></div></div></div>";

        /// <summary>
        /// A single ":=:"-separated triple pairing DomainSettingid with recordid; its casing
        /// differs from the lower-case placeholder in the template.
        /// </summary>
        public string DefaultWidgetParameters => "DomainSettingid:=:recordid";

        public UniqueKey UniqueKey => Apps.DomainSettings;

        /// <summary>
        /// Builds five entries in a fixed order. The first three are grouped Configure entries
        /// (Permissions, Notifications, Series) gated by the administrate role. The last two are
        /// ungrouped default entries that both open Forms.CreateDomainSettings, one for create and
        /// one for edit.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            List<AppConfiguration> appConfigurations = new List<AppConfiguration>();

            // Entries typed ExternalScriptReference carry both a script path and a JsFunction
            // expression, unlike the Notifications entry.
            AppConfiguration appConfiguration = new()
            {
                SettingName = "Permissions",
                RoleSetting = RoleSettings.AdministrateDomainSettings,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.Ultimate,
                UniqueKey = AppConfigurations.DomainSettingsPermissions,
                SettingUrlType = SettingUrlType.ExternalScriptReference,
                AppConfigType = AppConfigType.Configure,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
                Ungrouped = false
            };
            // appConfiguration is then pointed at a new object, so the entry already added keeps
            // its values.
            appConfigurations.Add(appConfiguration);

            // Notifications has no script: SettingUrl and JsFunction are empty, and its type is
            // ConfigurationReference.
            appConfiguration = new()
            {
                SettingName = "Notifications",
                RoleSetting = RoleSettings.AdministrateDomainSettings,
                SettingUrl = "",
                Permission = PermissionLevel.Ultimate,
                UniqueKey = AppConfigurations.DomainSettingsNotifications,
                SettingUrlType = SettingUrlType.ConfigurationReference,
                JsFunction = "",
                AppConfigType = AppConfigType.Configure,
                Ungrouped = false
            };
            appConfigurations.Add(appConfiguration);

            appConfiguration = new()
            {
                SettingName = "Series",
                RoleSetting = RoleSettings.AdministrateDomainSettings,
                SettingUrl = "platform/series/components/series.js",
                Permission = PermissionLevel.Ultimate,
                UniqueKey = AppConfigurations.DomainSettingsSeries,
                SettingUrlType = SettingUrlType.ExternalScriptReference,
                JsFunction = "Ellano.Platform.Series.Components.Series.Instance()",
                AppConfigType = AppConfigType.Configure,
                Ungrouped = false
            };
            appConfigurations.Add(appConfiguration);

            // The create entry is ungrouped, marked IsDefault, and opened through a NativeWrapper
            // around Forms.CreateDomainSettings under the create role.
            appConfiguration = new()
            {
                SettingName = "CreateSettingType",
                RoleSetting = RoleSettings.CreateDomainSettings,
                SettingUrl = "",
                Permission = PermissionLevel.Ultimate,
                UniqueKey = AppConfigurations.CreateDomainSettings,
                IsDefault = true,
                AppConfigType = AppConfigType.Configure,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.CreateDomainSettings,
                SettingUrlType = SettingUrlType.NativeWrapper,
                Ungrouped = true
            };
            appConfigurations.Add(appConfiguration);

            // The edit entry reuses the create form but is typed AppConfigType.Edit and checked
            // against the update role. A change to Forms.CreateDomainSettings therefore affects
            // both creating and editing.
            appConfiguration = new()
            {
                SettingName = "EditSettingType",
                RoleSetting = RoleSettings.UpdateDomainSettings,
                SettingUrl = "",
                Permission = PermissionLevel.Ultimate,
                UniqueKey = AppConfigurations.UpdateDomainSettings,
                IsDefault = true,
                AppConfigType = AppConfigType.Edit,
                Icon = "fa fa-pencil",
                FormUniqueKey = Forms.CreateDomainSettings,
                SettingUrlType = SettingUrlType.NativeWrapper,
                Ungrouped = true
            };
            appConfigurations.Add(appConfiguration);

            return appConfigurations;
        }

        /// <summary>
        /// Builds six permission definitions, one for each SettingType from Create to Administrate.
        /// Their SystemName keys include the role settings used by ViewRoleSetting and by the
        /// configuration entries.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            List<AppPermission> appPermissions = new List<AppPermission>();

            // Create and Administrate offer only None or Ultimate. The other four permissions
            // offer None, Self, Subscribe and Organisation, but not Ultimate.
            AppPermission appPermission = new()
            {
                Description = "Create DomainSettings",
                SettingName = "Create",
                SystemName = RoleSettings.CreateDomainSettings,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.None, PermissionLevel.Ultimate },
                SettingType = SettingType.Create
            };
            appPermissions.Add(appPermission);

            appPermission = new()
            {
                Description = "View DomainSettings",
                SettingName = "View",
                SystemName = RoleSettings.ViewDomainSettings,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.None, PermissionLevel.Self, PermissionLevel.Subscribe, PermissionLevel.Organisation },
                SettingType = SettingType.Read
            };
            appPermissions.Add(appPermission);

            appPermission = new()
            {
                Description = "update DomainSettings",
                SettingName = "Update",
                SystemName = RoleSettings.UpdateDomainSettings,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.None, PermissionLevel.Self, PermissionLevel.Subscribe, PermissionLevel.Organisation },
                SettingType = SettingType.Update
            };
            appPermissions.Add(appPermission);

            // Shown as De-Activate, but keyed to DeleteDomainSettings and SettingType.Delete.
            appPermission = new()
            {
                Description = "Deactivate DomainSettings",
                SettingName = "De-Activate",
                SystemName = RoleSettings.DeleteDomainSettings,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.None, PermissionLevel.Self, PermissionLevel.Subscribe, PermissionLevel.Organisation },
                SettingType = SettingType.Delete
            };
            appPermissions.Add(appPermission);

            appPermission = new()
            {
                Description = "Manage DomainSettings",
                SettingName = "Manage",
                SystemName = RoleSettings.ManageDomainSettings,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.None, PermissionLevel.Self, PermissionLevel.Subscribe, PermissionLevel.Organisation },
                SettingType = SettingType.Manage
            };
            appPermissions.Add(appPermission);

            appPermission = new()
            {
                Description = "Administrate DomainSettings",
                SettingName = "Administrate",
                SystemName = RoleSettings.AdministrateDomainSettings,
                ApplicableValues = new List<PermissionLevel>() { PermissionLevel.None, PermissionLevel.Ultimate },
                SettingType = SettingType.Administrate
            };
            appPermissions.Add(appPermission);

            return appPermissions;

        }

        /// <summary>
        /// Returns one widget, DomainSettingsDetails, at portlet index 1 and widget index 1, under
        /// the DomainSettingsConfigurations portlet.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            List<PortletWidget> portletWidgets = new List<PortletWidget>();

            PortletWidget portletWidget = new()
            {
                PortletName = "DomainSettingsConfigurations",
                PortletIndex = 1,
                WidgetIndex = 1,
                WidgetUniqueId = Widgets.DomainSettingsDetails
            };
            portletWidgets.Add(portletWidget);
            return portletWidgets;
        }

        /// <summary>
        /// Returns null rather than an empty list, so a caller that iterates the result without a
        /// null check throws.
        /// </summary>
        public List<string> GetDependencies()
        {
            return null;
        }

        /// <summary>
        /// Also returns null, so no linked apps are declared.
        /// </summary>
        public List<LinkedApp> GetLinkedApps()
        {
            return null;
        }

        /// <summary>
        /// Ignores the request and returns null.
        /// </summary>
        public List<string> GetSearchResults(SelectRequest request)
        {
            return null;
        }

        /// <summary>
        /// Reports success without reading the request or InstalledAppId, so installing this app
        /// seeds no data here.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }

        #endregion
    }
}
