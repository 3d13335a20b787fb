/*
 * Describes one permission setting by UniqueKey system name, SettingType and allowed
 * PermissionLevel values; unlike AppPermissions it has no base class.
 */
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class AppPermission
    {
        #region #2 Properties 'Public'
        public UniqueKey SystemName { get; set; }
        public string SettingName { get; set; }
        public SettingType SettingType { get; set; }
        public string Description { get; set; }
        public List<PermissionLevel> ApplicableValues { get; set; }
        #endregion
    }
}
