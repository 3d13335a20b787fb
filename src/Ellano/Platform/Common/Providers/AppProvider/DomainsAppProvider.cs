/*
 * Describes the Domains app to the platform. Fixed properties give its display text, icon classes,
 * colour and install default, plus keys that tie it to a report, a view role setting and a default
 * widget. Three methods build fresh lists on every call: configuration entries, role permissions
 * and portlet widgets. Most configuration entries are gated by role settings whose names match
 * permissions declared in GetAppPermissions, such as AdministrateDomain, CreateDomain and
 * UpdateDomain. The dependency, linked-app and search hooks return null, and seeding reports
 * success without doing any work.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Common.Providers.AppProvider
{
    public class DomainsAppProvider : IAppProvider, IAppConfiguration
    {
        public string FriendlyName
        {
            get
            {
                return "Domains";
            }
        }

        public string GroupName
        {
            get
            {
                return "Customization";
            }
        }
        /// <summary>
        /// AppImage and IconName return the same pair of Font Awesome classes, so a change of icon
        /// should update both.
        /// </summary>
        public string AppImage
        {
            get
            {
                return "fa fa-globe";
            }
        }

        public string IconName
        {
            get
            {
                return "fa fa-globe";
            }
        }


        /// <summary>
        /// UniqueId and UniqueKey both return Resources.Apps.Domains; if the app key changes,
        /// change both so they keep pointing at the same app.
        /// </summary>
        public UniqueKey UniqueId => Resources.Apps.Domains;

        /// <summary>
        /// No parent app key is given, so this app is not placed under another app's key.
        /// </summary>
        public UniqueKey ParentAppKey
        {
            get
            {
                return null;
            }
        }

        public string Description
        {
            get
            {
                return "Domains";
            }
        }

        public string BackgroudColor
        {
            get
            {
                return "cyan";
            }
        }

        public bool InstallByDefault
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// This is qualified as Common.Resources, unlike the neighbouring keys, which use the bare
        /// Resources name.
        /// </summary>
        public UniqueKey ParentReport => Common.Resources.Reports.Domains;

        /// <summary>
        /// This is the same role setting used as the SystemName of the "View" permission in
        /// GetAppPermissions.
        /// </summary>
        public UniqueKey ViewRoleSetting => Resources.RoleSettings.ViewDomain;

        public UniqueKey AppKey => Resources.AppKeys.Domains;

        /// <summary>
        /// The widget under this key is rendered from DefaultWidgetTemplateText below, with values
        /// bound through DefaultWidgetParameters.
        /// </summary>
        public UniqueKey DefaultWidget => Resources.Widgets.Domains;

        public string DefaultWidgetTemplateText
        {
            get
            {
                // {{domainid}} is a placeholder that is filled per record, and the h5 carries id
                // Column1; the name inside the braces must match the left side of
                // DefaultWidgetParameters.
                return "<div class='domains_defaultwidget'><div class='d-flex align-items-center'><div class='avatar biz-detail-avatar'></div><div><h5 class='biz-header-main-text' id='Column1'>{{domainid}}</h5></div></div></div>";
            }
        }
        public string DefaultWidgetParameters
        {
            get
            {
                // The left-hand name domainid matches the {{domainid}} placeholder in the template
                // and is paired with recordid, so renaming either side requires renaming the
                // other.
                return "domainid:=:recordid";
            }
        }

        public UniqueKey UniqueKey => Resources.Apps.Domains;

        /// <summary>
        /// Returns five entries in a fixed order. Permissions, Notifications and Series are
        /// settings gated by AdministrateDomain, CreateDomain is a default form-backed setting, and
        /// EditDomain is a form-backed button.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            List<AppConfiguration> appConfigurations = new List<AppConfiguration>();
            AppConfiguration appConfiguration;

            // With SettingUrlType.Self, the entry carries its own script path in SettingUrl and
            // the component factory expression in JsFunction.
            appConfiguration = new AppConfiguration
            {
                SettingName = "Permissions",
                RoleSetting = Resources.RoleSettings.AdministrateDomain,
                SettingUrl = "platform/permission/components/permissions.js",
                Permission = PermissionLevel.NA,
                UniqueKey = Common.Resources.AppConfigurations.DomainPermissions,
                SettingUrlType = SettingUrlType.Self,
                AppConfigType = AppConfigType.Settings,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
                Ungrouped = false
            };
            appConfigurations.Add(appConfiguration);

            // This is a Callback entry, so SettingUrl and JsFunction are empty strings rather than
            // a script path and a factory expression.
            appConfiguration = new AppConfiguration
            {
                SettingName = "Notifications",
                RoleSetting = Resources.RoleSettings.AdministrateDomain,
                SettingUrl = "",
                Permission = PermissionLevel.NA,
                UniqueKey = Common.Resources.AppConfigurations.DomainNotifications,
                SettingUrlType = SettingUrlType.Callback,
                JsFunction = "",
                AppConfigType = AppConfigType.Settings,
                Ungrouped = false
            };
            appConfigurations.Add(appConfiguration);

            appConfiguration = new AppConfiguration
            {
                SettingName = "Series",
                RoleSetting = Resources.RoleSettings.AdministrateDomain,
                SettingUrl = "platform/series/components/series.js",
                Permission = PermissionLevel.NA,
                UniqueKey = Common.Resources.AppConfigurations.DomainSeries,
                SettingUrlType = SettingUrlType.Self,
                JsFunction = "Ellano.Platform.Series.Components.Series.Instance()",
                AppConfigType = AppConfigType.Settings,
                Ungrouped = false
            };
            appConfigurations.Add(appConfiguration);

            // Opens the CreateDomain form through FormUniqueKey instead of a script URL. IsDefault
            // and Ungrouped are both true, unlike the three settings above, which have Ungrouped
            // set to false.
            appConfiguration = new AppConfiguration
            {
                SettingName = "CreateDomain",
                RoleSetting = Common.Resources.RoleSettings.CreateDomain,
                SettingUrl = "",
                Permission = PermissionLevel.NA,
                UniqueKey = Common.Resources.AppConfigurations.CreateDomain,
                IsDefault = true,
                AppConfigType = AppConfigType.Settings,
                Icon = "fa fa-plus",
                FormUniqueKey = Forms.Resources.Forms.CreateDomain,
                SettingUrlType = SettingUrlType.Forms,
                Ungrouped = true
            };
            appConfigurations.Add(appConfiguration);



            // This is a Buttons entry gated by UpdateDomain, but it reuses the CreateDomain form
            // key, so editing and creating share one form definition.
            appConfiguration = new AppConfiguration
            {
                SettingName = "EditDomain",
                RoleSetting = Common.Resources.RoleSettings.UpdateDomain,
                SettingUrl = "",
                Permission = PermissionLevel.NA,
                UniqueKey = Common.Resources.AppConfigurations.UpdateDomain,
                IsDefault = true,
                AppConfigType = AppConfigType.Buttons,
                Icon = "fa fa-pencil",
                FormUniqueKey = Forms.Resources.Forms.CreateDomain,
                SettingUrlType = SettingUrlType.Forms,
                Ungrouped = true
            };
            appConfigurations.Add(appConfiguration);


            return appConfigurations;
        }


        /// <summary>
        /// Returns six permissions. Create and Administrate accept only Allow or NA, while View,
        /// Update, De-Activate and Manage accept Allow, Read, Write or Delete.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            List<AppPermission> appPermissions = new List<AppPermission>();
            AppPermission appPermission;


            appPermission = new AppPermission
            {
                Description = "Create Domain",
                SettingName = "Create",
                SystemName = Resources.RoleSettings.CreateDomain,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.Allow, PermissionLevel.NA },
                SettingType = SettingType.Create
            };
            appPermissions.Add(appPermission);

            appPermission = new AppPermission
            {
                Description = "View Domain",
                SettingName = "View",
                SystemName = Resources.RoleSettings.ViewDomain,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.Allow, PermissionLevel.Read, PermissionLevel.Write, PermissionLevel.Delete },
                SettingType = SettingType.Portlet
            };
            appPermissions.Add(appPermission);


            appPermission = new AppPermission
            {
                Description = "update Domain",
                SettingName = "Update",
                SystemName = Resources.RoleSettings.UpdateDomain,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.Allow, PermissionLevel.Read, PermissionLevel.Write, PermissionLevel.Delete },
                SettingType = SettingType.PortletAction
            };
            appPermissions.Add(appPermission);

            // The "De-Activate" setting is backed by the DeleteDomain role setting and
            // SettingType.Delete.
            appPermission = new AppPermission
            {
                Description = "Deactivate Domian",
                SettingName = "De-Activate",
                SystemName = Resources.RoleSettings.DeleteDomain,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.Allow, PermissionLevel.Read, PermissionLevel.Write, PermissionLevel.Delete },
                SettingType = SettingType.Delete
            };
            appPermissions.Add(appPermission);


            appPermission = new AppPermission
            {
                Description = "Manage Domian",
                SettingName = "Manage",
                SystemName = Resources.RoleSettings.ManageDomain,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.Allow, PermissionLevel.Read, PermissionLevel.Write, PermissionLevel.Delete },
                SettingType = SettingType.Management
            };
            appPermissions.Add(appPermission);


            appPermission = new AppPermission
            {
                Description = "Administrate Domian",
                SettingName = "Administrate",
                SystemName = Resources.RoleSettings.AdministrateDomain,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.Allow, PermissionLevel.NA },
                SettingType = SettingType.Administration
            };
            appPermissions.Add(appPermission);

            return appPermissions;
        }

        /// <summary>
        /// Returns a single portlet widget, which places the DomainDetails widget in the
        /// DomainConfigurations portlet.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            List<PortletWidget> portletWidgets = new List<PortletWidget>();
            PortletWidget portletWidget;
            // PortletIndex and WidgetIndex are both 1, and this is the only entry in the list.
            portletWidget = new PortletWidget()
            {
                PortletName = "DomainConfigurations",
                PortletIndex = 1,
                WidgetIndex = 1,
                WidgetUniqueId = Resources.Widgets.DomainDetails
            };
            portletWidgets.Add(portletWidget);

            return portletWidgets;
        }

        /// <summary>
        /// Returns null rather than an empty list, so any caller must handle null; GetLinkedApps
        /// and GetSearchResults below do the same.
        /// </summary>
        public List<string> GetDependencies()
        {
            return null;
        }

        public List<LinkedApp> GetLinkedApps()
        {
            return null;
        }

        public List<string> GetSearchResults(SelectRequest request)
        {
            return null;
        }

        /// <summary>
        /// Ignores both the request and InstalledAppId, and always returns a success response with
        /// the message "Success".
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
