/*
 * Describes a default role-to-stage assignment and how to load it. GetQuery starts from
 * ellano_defaultstageroles and joins in the role's name and internal role id and the stage's name.
 * GetDefaultSort orders the results by RoleId. The Property enum lists field names apart from the
 * settable properties that hold the loaded values.
 */
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Data.Expressions;
using System;
using Newtonsoft.Json.Converters;

namespace Ellano.Platform.Apps.Infos
{
    public class DefaultStageRole : BaseInfo, IInfo
    {
        public enum Property
        {
            DefaultStageRoleId,
            RoleId,
            StageId,
            RoleName,
            StageName,
            InstalledAppId,
            ExcludeStageRole,
            StatusId,
            InternalRoleId
        }


        #region properties
        public Int64 DefaultStageRoleId { get; set; }
        public Int64 RoleId { get; set; }
        public string RoleName { get; set; }
        public string StageName { get; set; }
        /// <summary>
        /// Corresponds to the isexclude column that GetQuery selects from ellano_defaultstageroles.
        /// </summary>
        public bool IsExclude { get; set; }
        public Int64 InstalledAppId { get; set; }
        public Int64 InternalRoleId { get; set; }
        /// <summary>
        /// Shares its view name with StageRole, though the query reads ellano_defaultstageroles.
        /// </summary>
        public string __TableName => "vw_ellano_stageroles";


        public override Select GetQuery()
        {
            var columns = new[]
            {
                "ellano_defaultstageroles.defaultstageroleid",
                "ellano_defaultstageroles.roleid",
                "ellano_defaultstageroles.stageid",
                "ellano_defaultstageroles.statusid",
                "ellano_defaultstageroles.isexclude",
                "ellano_stages.stagename",
                "ellano_defaultstageroles.installedappid",
                "ellanopermissions_roles.rolename",
                "ellanopermissions_roles.internalroleid"
            };

            // Both joins are inner, so a default stage role whose role or stage row is missing is
            // left out of the result rather than returned with empty names.
            return new Select("ellano_defaultstageroles")
                .Columns(columns)
                .InnerJoin("ellanopermissions_roles", Exp.EqColumns("ellanopermissions_roles.roleid", "ellano_defaultstageroles.roleid"))
                .InnerJoin("ellano_stages", Exp.EqColumns("ellano_defaultstageroles.stageid", "ellano_stages.stageid"));
        }

        public SortList GetDefaultSort()
        {

            var result = new SortList();
            // Role id is the only sort key, so rows that share a role come back in whatever order
            // the database returns them.
            result.Add(new Sort("RoleId"));
            return result;
        }

        #endregion
    }
}
