/*
 * Records the int value of one named setting for one role, naming the role as both RoleName and
 * InternalRoleName and the app by unique id string; App.AppRoleSettings holds a list.
 */
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data.Enums;
using System.Reflection.Metadata;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class AppRolesettings : BaseProvider
    {
        #region #1 Constructors 'Public'
        public AppRolesettings()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public string SettingName { get; set; }
        public int SettingValue { get; set; }
        public string RoleName { get; set; }
        public string InternalRoleName { get; set; }
        public string AppUniqueId { get; set; }
        #endregion
    }
}
