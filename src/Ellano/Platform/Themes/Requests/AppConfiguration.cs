namespace Ellano.Platform.Themes.Requests
{
    using System.Collections.Generic;
    using Ellano.Platform.Apps.Enums;
    using Ellano.Platform.Data.Enums;
    using Ellano.Platform.Forms.Requests;
    using Ellano.Platform.Themes.Enums;

    /// <summary>
    /// AppConfiguration class
    /// </summary>
    public class AppConfiguration
    {
        /// <summary>
        /// Gets or sets appConfigurationId
        /// </summary>
        public long AppConfigurationId { get; set; }

        /// <summary>
        /// Gets or sets installedAppId
        /// </summary>
        public long InstalledAppId { get; set; }

        /// <summary>
        /// Gets or sets settingName
        /// </summary>
        public string SettingName { get; set; }

        /// <summary>
        /// Gets or sets settingUrl
        /// </summary>
        public string SettingUrl { get; set; }

        /// <summary>
        /// Gets or sets roleSetting
        /// </summary>
        public string RoleSetting { get; set; }

        /// <summary>
        /// Gets or sets pemission
        /// </summary>
        public PermissionLevel Permission { get; set; }

        /// <summary>
        /// Gets or sets UniqueId
        /// </summary>
        public string UniqueId { get; set; }

        /// <summary>
        /// Gets or sets appConfigType
        /// </summary>
        public AppConfigType AppConfigType { get; set; }

        /// <summary>
        /// Gets or sets iconName
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsDefault
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Gets or sets widgetId
        /// </summary>
        public long WidgetId { get; set; }

        /// <summary>
        /// Gets or sets InstalledAppGuid
        /// </summary>
        public string InstalledAppGuid { get; set; }

        /// <summary>
        /// Gets or sets AppName
        /// </summary>
        public string AppName { get; set; }

        /// <summary>
        /// Gets or sets function
        /// </summary>
        public string JsFunction { get; set; }

        /// <summary>
        /// Gets or sets ParentId
        /// </summary>
        public long ParentId { get; set; }

        /// <summary>
        /// Gets or sets Roles
        /// </summary>
        public string Roles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Ungrouped
        /// </summary>
        public bool Ungrouped { get; set; }

        /// <summary>
        /// Gets or sets FormUniqueId
        /// </summary>
        public string FormUniqueId { get; set; }

        /// <summary>
        /// Gets or sets PropertyIndex
        /// </summary>
        public long PropertyIndex { get; set; }

        /// <summary>
        /// Gets or sets FormId
        /// </summary>
        public long FormId { get; set; }
        
        /// <summary>
        /// Gets or sets SettingUrlType 
        /// </summary>
        public SettingUrlType SettingUrlType  { get; set; }

        /// <summary>
        /// Gets or sets FormAppName
        /// </summary>
        public string FormAppName { get; set; }

        /// <summary>
        /// Gets or sets settingDesignHtml
        /// </summary>
        public string SettingDesignHtml { get; set; }

        /// <summary>
        /// Gets or sets FormInstalledAppId
        /// </summary>
        public long FormInstalledAppId { get; set; }

        /// <summary>
        /// Gets or sets FormPrimaryColumn
        /// </summary>
        public string FormPrimaryColumn { get; set; }

        /// <summary>
        /// Gets or sets UniqueKey
        /// </summary>
        public string UniqueKey { get; set; }
        
        /// <summary>
        /// Gets or sets DynamicJs
        /// </summary>
        public string DynamicJs {get; set;}

        /// <summary>
        /// Gets or sets FormRoles
        /// </summary>
        public List<FormRole> FormRoles { get; set; }          

        /// <summary>
        /// Gets or sets DeleteConfigurationIds
        /// </summary>
        public string DeleteConfigurationIds { get; set; }
    }
}
