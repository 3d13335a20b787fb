/*
 * Describes the form builder app to the platform through fixed metadata properties and four
 * builder methods. The builders return the configuration entries, the permission settings a role
 * can be granted, and one portlet widget placement. Each builder makes a new list on every call
 * and fills it in source order, so list order is declaration order. GetDependencies, GetLinkedApps
 * and GetSearchResults return null rather than empty lists. SeedData reports success without doing
 * any work.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Providers.AppProviders.Apps
{
    public class FormBuilderAppProvider : BaseAppProvider, IAppProvider, IAppConfiguration
    {
        public string FriendlyName => "FormBuilder";
        public string GroupName => "Customization";
        public string AppImage => "fa fa-list-alt";
        public string IconName => "fa fa-list-alt";
        public UniqueKey UniqueId => Ellano.Platform.Forms.Resources.Apps.Forms;
        public string Description => "Form Builder";
        public string BackgroudColor => "bg-info dker";
        public bool InstallByDefault => true;
        public UniqueKey ParentReport => Ellano.Platform.Forms.Resources.Reports.FormBuilder;
        public UniqueKey ViewRoleSetting => RoleSettings.ViewForms;
        public UniqueKey AppKey => Ellano.Platform.Forms.Resources.AppKeys.Forms;
        public UniqueKey DefaultWidget => Widgets.FormDetails;
        /// <summary>
        /// The template holds a {{formname}} placeholder inside an element with id Column1, and
        /// DefaultWidgetParameters below is a single literal whose parts are separated by ":=:";
        /// both are plain strings with no checks here.
        /// </summary>
        public string DefaultWidgetTemplateText => "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{formname}}</h5></div>";
        public string DefaultWidgetParameters => "formid:=:recordid";
        /// <summary>
        /// Returns null, so anything reading ParentAppKey from this provider has to handle a
        /// missing key.
        /// </summary>
        public UniqueKey ParentAppKey => null;
        /// <summary>
        /// The explicit IAppConfiguration.UniqueKey returns the same key as UniqueId; changing one
        /// without the other would make the two interfaces report different identities for this
        /// app.
        /// </summary>
        UniqueKey IAppConfiguration.UniqueKey => Ellano.Platform.Forms.Resources.Apps.Forms;
        /// <summary>
        /// Builds seven entries by reassigning one local variable. Each object initializer creates
        /// a new AppConfiguration, so reassigning the variable never alters an entry already added.
        /// </summary>
        public List<AppConfiguration> GetAppConfigurations()
        {
            var configurations = new List<AppConfiguration>();
            // Only this entry and the CreateForm entry set both a component or form type and a
            // Global or App scope together with a way to open it. Here that is a JsFunction plus a
            // component URL.
            var configuration = new AppConfiguration
            {
                SettingName = "Permissions",
                RoleSetting = RoleSettings.AdministrateForms,
                SettingUrl = "Views/Platform/Permissions/Permissions.html",
                Permission = PermissionLevel.Administrate,
                UniqueKey = AppConfigurations.FormsPermission,
                SettingUrlType = SettingUrlType.Component,
                AppConfigType = AppConfigType.Global,
                JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()"
            };
            configurations.Add(configuration);
            // Notifications and Templates set no AppConfigType, so they keep whatever
            // AppConfiguration defaults to. Notifications also has an empty SettingUrl.
            configuration = new AppConfiguration
            {
                SettingName = "Notifications",
                RoleSetting = RoleSettings.AdministrateForms,
                SettingUrl = "",
                Permission = PermissionLevel.Administrate,
                UniqueKey = AppConfigurations.FormNotifications,
                SettingUrlType = SettingUrlType.Generic
            };
            configurations.Add(configuration);
            configuration = new AppConfiguration
            {
                SettingName = "Templates",
                RoleSetting = RoleSettings.AdministrateForms,
                SettingUrl = "/Views/App/Templates/Template.html",
                Permission = PermissionLevel.Administrate,
                UniqueKey = AppConfigurations.Templates,
                SettingUrlType = SettingUrlType.Generic
            };
            configurations.Add(configuration);
            // CreateForm opens a form identified by FormUniqueKey instead of a URL, which is why
            // SettingUrl is empty. It is gated by the CreateForm role setting, not by
            // AdministrateForms as the settings entries above are.
            configuration = new AppConfiguration
            {
                SettingName = "CreateForm",
                RoleSetting = RoleSettings.CreateForm,
                SettingUrl = "",
                Permission = PermissionLevel.Administrate,
                UniqueKey = AppConfigurations.CreateForms,
                IsDefault = true,
                AppConfigType = AppConfigType.App,
                Icon = "fa fa-pencil",
                FormUniqueKey = Ellano.Platform.Forms.Resources.Forms.CreateForm,
                SettingUrlType = SettingUrlType.Form,
                Ungrouped = true,
            };
            configurations.Add(configuration);
            // DuplicateForm and Export load the same script and differ only in UniqueKey,
            // SettingName and the JsFunction method they call. Both are gated by UpdateForm.
            configuration = new AppConfiguration
            {
                SettingName = "DuplicateForm",
                RoleSetting = RoleSettings.UpdateForm,
                SettingUrl = "platform/forms/components/formbuilder/formimport.js",
                Permission = PermissionLevel.Administrate,
                UniqueKey = AppConfigurations.DuplicateForm,
                IsDefault = true,
                AppConfigType = AppConfigType.App,
                SettingUrlType = SettingUrlType.Function,
                JsFunction = "Ellano.Platform.Forms.Components.FormImport.Instance().duplicateForm();"
            };
            configurations.Add(configuration);
            configuration = new AppConfiguration
            {
                SettingName = "Export",
                RoleSetting = RoleSettings.UpdateForm,
                SettingUrl = "platform/forms/components/formbuilder/formimport.js",
                Permission = PermissionLevel.Administrate,
                UniqueKey = AppConfigurations.Export,
                IsDefault = true,
                AppConfigType = AppConfigType.App,
                SettingUrlType = SettingUrlType.Function,
                JsFunction = "Ellano.Platform.Forms.Components.FormImport.Instance().exportForm();"
            };
            configurations.Add(configuration);
            // Import shares that script but is scoped Global rather than App and is gated by
            // CreateForm. Importing is therefore tied to the right to create forms, not the right
            // to update them.
            configuration = new AppConfiguration
            {
                SettingName = "Import",
                RoleSetting = RoleSettings.CreateForm,
                SettingUrl = "platform/forms/components/formbuilder/formimport.js",
                Permission = PermissionLevel.Administrate,
                UniqueKey = AppConfigurations.Import,
                IsDefault = true,
                AppConfigType = AppConfigType.Global,
                SettingUrlType = SettingUrlType.Function,
                JsFunction = "Ellano.Platform.Forms.Components.FormImport.Instance().importForm();"
            };
            configurations.Add(configuration);
            return configurations;
        }
        /// <summary>
        /// Six permissions are built in this order: Create, View, Update, Delete, Manage,
        /// Administrate. Create and Administrate accept only Allow or Administrate. The other four
        /// accept Allow, UserGroup, Owner or All, so they can be scoped to groups or owners.
        /// </summary>
        public List<AppPermission> GetAppPermissions()
        {
            var permissions = new List<AppPermission>();
            var permission = new AppPermission
            {
                Description = "Create Form",
                SettingName = "Create",
                SystemName = RoleSettings.CreateForm,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.Allow, PermissionLevel.Administrate },
                SettingType = SettingType.Global
            };
            permissions.Add(permission);
            // Each of the first four permissions gets a different SettingType: Create is Global,
            // View is App, Update is Table and Delete is Field.
            permission = new AppPermission
            {
                Description = "View Form",
                SettingName = "View",
                SystemName = RoleSettings.ViewForms,
                ApplicableValues = new List<PermissionLevel> {
                    PermissionLevel.Allow, PermissionLevel.UserGroup, PermissionLevel.Owner, PermissionLevel.All
                }
                ,
                SettingType = SettingType.App
            };
            permissions.Add(permission);
            permission = new AppPermission
            {
                Description = "update Form",
                SettingName = "Update",
                SystemName = RoleSettings.UpdateForm,
                ApplicableValues = new List<PermissionLevel> {
                    PermissionLevel.Allow, PermissionLevel.UserGroup, PermissionLevel.Owner, PermissionLevel.All
                }
                ,
                SettingType = SettingType.Table
            };
            permissions.Add(permission);
            permission = new AppPermission
            {
                Description = "delete form",
                SettingName = "Delete",
                SystemName = RoleSettings.DeleteForm,
                ApplicableValues = new List<PermissionLevel> {
                    PermissionLevel.Allow, PermissionLevel.UserGroup, PermissionLevel.Owner, PermissionLevel.All
                }
                ,
                SettingType = SettingType.Field
            };
            permissions.Add(permission);
            // Manage and Administrate set no SettingType, so they keep AppPermission's default
            // value.
            permission = new AppPermission
            {
                Description = "Manage Form",
                SettingName = "Manage",
                SystemName = RoleSettings.ManageForms,
                ApplicableValues = new List<PermissionLevel> {
                    PermissionLevel.Allow, PermissionLevel.UserGroup, PermissionLevel.Owner, PermissionLevel.All
                }
            };
            permissions.Add(permission);
            permission = new AppPermission
            {
                Description = "Administrate Form",
                SettingName = "Administrate",
                SystemName = RoleSettings.AdministrateForms,
                ApplicableValues = new List<PermissionLevel> { PermissionLevel.Allow, PermissionLevel.Administrate }
            };
            permissions.Add(permission);
            return permissions;
        }
        /// <summary>
        /// Returns one widget, FormValidation, placed first in portlet 1 under "Details". This is a
        /// different key from DefaultWidget, which points to FormDetails.
        /// </summary>
        public List<PortletWidget> GetPortletWidgets()
        {
            var widgets = new List<PortletWidget>();
            var widget = new PortletWidget
            {
                PortletName = "Details",
                PortletIndex = 1,
                WidgetIndex = 1,
                WidgetUniqueId = Widgets.FormValidation
            };
            widgets.Add(widget);
            return widgets;
        }

        /// <summary>
        /// Returns null rather than an empty list, and so do the two methods below. Any caller that
        /// iterates the result needs a null check.
        /// </summary>
        public List<string> GetDependencies()
        {
            return null;
        }

        public List<LinkedApp> GetLinkedApps()
        {
            return null;
        }

        /// <summary>
        /// The request is ignored, so this app adds nothing to search results.
        /// </summary>
        public List<string> GetSearchResults(SelectRequest request)
        {
            return null;
        }

        /// <summary>
        /// Both arguments are ignored and a success response is always returned. Installing this
        /// app therefore seeds no data through this provider.
        /// </summary>
        public ActionResponse SeedData(ActionRequest request, long InstalledAppId)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
