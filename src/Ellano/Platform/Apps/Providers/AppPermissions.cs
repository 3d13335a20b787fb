/*
 * Permission setting as listed in App.AppPermissions, made of a UniqueKey system name, a setting
 * name, a description and the PermissionLevel values it allows.
 */
using System.Collections.Generic;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class AppPermissions : BaseProvider
    {
        #region #1 Constructors 'Public'
        public AppPermissions()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public UniqueKey SystemName { get; set; }
        public string SettingName { get; set; }
        /// <summary>
        /// Held as an int id, whereas ApplicableValues holds PermissionLevel enum values.
        /// </summary>
        public int PermissionLevelId { get; set; }
        public string Description { get; set; }
        public List<PermissionLevel> ApplicableValues { get; set; }
        #endregion
    }
}
