/*
 * Holds a role's view and change rights on a stage. The rows are loaded from ellano_stageroles
 * with the role's name and internal role id, and the stage's name and installed app id, joined in.
 * The results are ordered by RoleId. The join shape matches DefaultStageRole's, but this class
 * reads ellano_stageroles and adds the view, change and exclude flags.
 */
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Apps.Infos
{
    public class StageRole : BaseInfo, IInfo
    {
        public enum Property
        {
            StageRoleId,
            RoleId,
            StageId,
            RoleName,
            StageName,
            ViewStage,
            ChangeStage,
            InstalledAppId,
            ExcludeChangeRole,
            ExcludeViewRole,
            StatusId,
            IsActive
        }


        #region properties
        public Int64 StageRoleId { get; set; }
        public Int64 RoleId { get; set; }
        public string RoleName { get; set; }
        public Int64 Stage_Id { get; set; }
        public bool ViewStage { get; set; }
        public bool ChangeStage { get; set; }
        public string ColorCode { get; set; }
        public bool ExcludeViewRole { get; set; }
        public bool ExcludeChangeRole { get; set; }
        public bool ViewAll { get; set; }
        public bool ChaneAll { get; set; }
        public Int64 InternalRoleId { get; set; }

        public string __TableName => "vw_ellano_stageroles";


        public override Select GetQuery()
        {
            // The view and change flags, their exclude counterparts and isactive come straight
            // from ellano_stageroles. The joined tables add only names and ids.
            var columns = new[]
            {
                "ellano_stageroles.stageroleid",
                "ellano_stageroles.roleid",
                "ellano_stageroles.stageid",
                "ellano_stageroles.changestage",
                "ellano_stageroles.viewstage",
                "ellano_stageroles.statusid",
                "ellano_stageroles.excludeviewrole",
                "ellano_stageroles.excludechangerole",
                "ellano_stageroles.versionguid",
                "ellano_stageroles.tenantid",
                "ellano_stageroles.isactive",
                "ellano_stages.stagename",
                "ellano_stages.installedappid",
                "ellanopermissions_roles.rolename",
                "ellanopermissions_roles.internalroleid"

            };

            // Both joins are inner, so a stage role whose role or stage row is missing is not
            // returned.
            return new Select("ellano_stageroles")
                .Columns(columns)
                .InnerJoin("ellanopermissions_roles", Exp.EqColumns("ellanopermissions_roles.roleid", "ellano_stageroles.roleid"))
                .InnerJoin("ellano_stages", Exp.EqColumns("ellano_stageroles.stageid", "ellano_stages.stageid"));
        }

        public SortList GetDefaultSort()
        {
            var result = new SortList();
            // Ordered by role id, the same key that DefaultStageRole uses; rows of one role are
            // not ordered further.
            result.Add(new Sort("RoleId"));
            return result;

        }

        #endregion
    }
}
