using System;
using System.Collections.Generic;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.Apps.Requests
{
    /// <summary>
    /// PermissionLevelId is typed as SettingType, not PermissionLevel, while ApplicableValues holds
    /// PermissionLevel values; the two enums are distinct and cannot be assigned to each other.
    /// ApplicableValues1 is a separate string alongside that list, and the list is null until
    /// assigned. Serializable requires any value stored in these members to be serializable as
    /// well.
    /// </summary>
    [Serializable]
    public class AppPermission: BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets the RoleId of the AppPermission
        /// </summary>
        public long RoleId { get; set; }
        /// <summary>
        /// Gets or sets the SettingName of the AppPermission
        /// </summary>
        public string SettingName { get; set; }
        /// <summary>
        /// Gets or sets the SettingValue of the AppPermission
        /// </summary>
        public int SettingValue { get; set; }
        /// <summary>
        /// Gets or sets the InstalledAppId of the AppPermission
        /// </summary>
        public long InstalledAppId { get; set; }
        /// <summary>
        /// Gets or sets the PermissionLevelId of the AppPermission
        /// </summary>
        public SettingType PermissionLevelId { get; set; }
        /// <summary>
        /// Gets or sets the ApplicableValues1 of the AppPermission
        /// </summary>
        public string ApplicableValues1 { get; set; }
        /// <summary>
        /// Gets or sets the ApplicableValues of the AppPermission
        /// </summary>
        public List<PermissionLevel> ApplicableValues { get; set; }
        /// <summary>
        /// Gets or sets the AppPermissionId of the AppPermission
        /// </summary>
        public long AppPermissionId { get; set; }
        /// <summary>
        /// Gets or sets the SystemName of the AppPermission
        /// </summary>
        public string SystemName { get; set; }
        /// <summary>
        /// Gets or sets the StageId of the AppPermission
        /// </summary>
        public long StageId { get; set; }
        /// <summary>
        /// Gets or sets the Description of the AppPermission
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the IsFromImport of the AppPermission
        /// </summary>
        public bool IsFromImport { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
