/*
 * Links one role to a stage by stage name, using both role names and an IsExclude flag; the app is
 * named by unique id string, and App.DefaultStageRoles holds a list.
 */
using System.Security.Cryptography;
using Ellano.Core.Helpers;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class DefaultStageRole : BaseProvider
    {
        #region #1 Constructors 'Public'
        public DefaultStageRole()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public string StageName { get; set; }
        public string RoleName { get; set; }
        public string InternalRoleName { get; set; }
        public bool IsExclude { get; set; }
        public string AppUniqueId { get; set; }
        #endregion
    }
}
