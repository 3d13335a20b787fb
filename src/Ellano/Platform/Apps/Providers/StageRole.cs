/*
 * Gives one role, named by RoleName and InternalRoleName, view and change rights on the stage
 * named by StageName, with separate flags for excluding the role from viewing or changing.
 */
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class StageRole : BaseProvider
    {
        #region #1 Constructors 'Public'
        public StageRole()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public string StageName { get; set; }
        public string Description { get; set; }
        public string RoleName { get; set; }
        public string InternalRoleName { get; set; }
        public bool ViewStage { get; set; }
        public bool ChangeStage { get; set; }
        public bool ExcludeViewRole { get; set; }
        public bool ExcludeChangeRole { get; set; }
        #endregion
    }
}
