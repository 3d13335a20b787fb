/*
 * Holds one configuration entry for an app provider, with its setting name and URL, permission
 * level, config type, icon, JavaScript function and design HTML. The class is a settable property
 * bag with no behavior of its own.
 */
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Themes.Providers
{
    public class AppConfiguration
    {
        public UniqueKey AppProviderUniqueId { get; set; }
        public UniqueKey FormAppProviderUniqueId { get; set; }
        public string SettingName { get; set; }
        public string SettingUrl { get; set; }
        public string RoleSetting { get; set; }
        public PermissionLevel Permission { get; set; }
        public UniqueKey AppConfigUniqueId { get; set; }
        public AppConfigType AppConfigType { get; set; }
        public string Icon { get; set; }
        public bool IsDefault { get; set; }
        public string JsFunction { get; set; }
        public bool Ungrouped { get; set; }
        public long PropertyIndex { get; set; }
        /// <summary>
        /// This form id is a string, while FormAppProviderUniqueId is a UniqueKey.
        /// </summary>
        public string FormUniqueId { get; set; }
        public SettingUrlType SettingUrlType { get; set; }
        public string SettingDesignHtml { get; set; }
    }
}
