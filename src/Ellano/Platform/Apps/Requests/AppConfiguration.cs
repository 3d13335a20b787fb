using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Forms.Requests;

namespace Ellano.Platform.Apps.Requests
{
    /// <summary>
    /// Request carrying one app configuration entry. It derives from BaseRequest but, unlike most
    /// requests in this folder, does not implement IRequest, so it has no Validate method of its
    /// own. Unset numeric ids (InstalledAppId, WidgetId, ParentId, FormId, DashboardId and the
    /// rest) stay at 0 and unset flags stay false, so code reading this request cannot tell "not
    /// supplied" from an explicit 0 or false. Every string, FormRoles and FormSize's reference (if
    /// Size is a class) start as null. FormRoles stays null until a caller assigns a list, so
    /// anything iterating it must check for null first. DeleteConfigurationIds holds its ids as a
    /// single string rather than a collection, so whatever reads it has to split and parse it.
    /// Permission, AppConfigType and SettingUrlType are enums and default to their zero member when
    /// not set.
    /// </summary>
    public class AppConfiguration : BaseRequest
    {
        /// <summary>
        /// Gets or sets the AppConfigurationId of the AppConfiguration
        /// </summary>
        public long AppConfigurationId { get; set; }
        /// <summary>
        /// Gets or sets the InstalledAppId of the AppConfiguration
        /// </summary>
        public long InstalledAppId { get; set; }
        /// <summary>
        /// Gets or sets the SettingName of the AppConfiguration
        /// </summary>
        public string SettingName { get; set; }
        /// <summary>
        /// Gets or sets the SettingUrl of the AppConfiguration
        /// </summary>
        public string SettingUrl { get; set; }
        /// <summary>
        /// Gets or sets the RoleSetting of the AppConfiguration
        /// </summary>
        public string RoleSetting { get; set; }
        /// <summary>
        /// Gets or sets the LinkWidgetId of the AppConfiguration
        /// </summary>
        public long LinkWidgetId { get; set; }
        /// <summary>
        /// Gets or sets the Permission of the AppConfiguration
        /// </summary>
        public PermissionLevel Permission { get; set; }
        /// <summary>
        /// Gets or sets the UniqueId of the AppConfiguration
        /// </summary>
        public string UniqueId { get; set; }
        /// <summary>
        /// Gets or sets the AppConfigType of the AppConfiguration
        /// </summary>
        public AppConfigType AppConfigType { get; set; }
        /// <summary>
        /// Gets or sets the Icon of the AppConfiguration
        /// </summary>
        public string Icon { get; set; }
        /// <summary>
        /// Gets or sets the IsDefault of the AppConfiguration
        /// </summary>
        public bool IsDefault { get; set; }
        /// <summary>
        /// Gets or sets the WidgetId of the AppConfiguration
        /// </summary>
        public long WidgetId { get; set; }
        /// <summary>
        /// Gets or sets the InstalledAppGuid of the AppConfiguration
        /// </summary>
        public string InstalledAppGuid { get; set; }
        /// <summary>
        /// Gets or sets the AppName of the AppConfiguration
        /// </summary>
        public string AppName { get; set; }
        /// <summary>
        /// Gets or sets the JsFunction of the AppConfiguration
        /// </summary>
        public string JsFunction { get; set; }
        /// <summary>
        /// Gets or sets the ParentId of the AppConfiguration
        /// </summary>
        public long ParentId { get; set; }
        /// <summary>
        /// Gets or sets the Roles of the AppConfiguration
        /// </summary>
        public string Roles { get; set; }
        /// <summary>
        /// Gets or sets the Ungrouped of the AppConfiguration
        /// </summary>
        public bool Ungrouped { get; set; }
        /// <summary>
        /// Gets or sets the FormUniqueId of the AppConfiguration
        /// </summary>
        public string FormUniqueId { get; set; }
        /// <summary>
        /// Gets or sets the PropertyIndex of the AppConfiguration
        /// </summary>
        public long PropertyIndex { get; set; }
        /// <summary>
        /// Gets or sets the FormId of the AppConfiguration
        /// </summary>
        public long FormId { get; set; }
        /// <summary>
        /// Gets or sets the SettingUrlType of the AppConfiguration
        /// </summary>
        public SettingUrlType SettingUrlType { get; set; }
        /// <summary>
        /// Gets or sets the FormAppName of the AppConfiguration
        /// </summary>
        public string FormAppName { get; set; }
        /// <summary>
        /// Gets or sets the SettingDesignHtml of the AppConfiguration
        /// </summary>
        public string SettingDesignHtml { get; set; }
        /// <summary>
        /// Gets or sets the FormInstalledAppId of the AppConfiguration
        /// </summary>
        public long FormInstalledAppId { get; set; }
        /// <summary>
        /// Gets or sets the FormPrimaryColumn of the AppConfiguration
        /// </summary>
        public string FormPrimaryColumn { get; set; }
        /// <summary>
        /// Gets or sets the UniqueKey of the AppConfiguration
        /// </summary>
        public string UniqueKey { get; set; }
        /// <summary>
        /// Gets or sets the DynamicJs of the AppConfiguration
        /// </summary>
        public string DynamicJs { get; set; }
        /// <summary>
        /// Gets or sets the FormRoles of the AppConfiguration
        /// </summary>
        public List<FormRole> FormRoles { get; set; }
        /// <summary>
        /// Gets or sets the DeleteConfigurationIds of the AppConfiguration
        /// </summary>
        public string DeleteConfigurationIds { get; set; }
        /// <summary>
        /// Gets or sets the Description of the AppConfiguration
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the AppPermissionId of the AppConfiguration
        /// </summary>
        public long AppPermissionId { get; set; }
        /// <summary>
        /// Gets or sets the LinkAppId of the AppConfiguration
        /// </summary>
        public long LinkAppId { get; set; }
        /// <summary>
        /// Gets or sets the FormSize of the AppConfiguration
        /// </summary>
        public Size FormSize { get; set; }
        /// <summary>
        /// Gets or sets the DashboardId of the AppConfiguration
        /// </summary>
        public long DashboardId { get; set; }
        /// <summary>
        /// Gets or sets the DashboardGroupId of the AppConfiguration
        /// </summary>
        public long DashboardGroupId { get; set; }
        /// <summary>
        /// Gets or sets the ExcludeFromLock of the AppConfiguration
        /// </summary>
        public bool ExcludeFromLock { get; set; }
        /// <summary>
        /// Gets or sets the LinkProcName of the AppConfiguration
        /// </summary>
        public string LinkProcName { get; set; }
        /// <summary>
        /// Gets or sets the IsFromImport of the AppConfiguration
        /// </summary>
        public bool IsFromImport { get; set; }
        /// <summary>
        /// Gets or sets the GroupName of the AppConfiguration
        /// </summary>
        public string GroupName { get; set; }
    }
}
