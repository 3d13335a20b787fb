/*
 * Describes a read model linking users to roles. GetQuery starts from the roles table and
 * inner-joins the user-role link table, so each row pairs one role with one user assignment. Role
 * fields such as isadminrole and themeid come from the role, while userroleid and userid come from
 * the link row. Results are ordered by role name by default.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Entities;
using static Ellano.Platform.Membership.Infos.UserRole;
using static Ellano.Platform.Membership.Entities.UserRoleEntity;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Membership.Infos
{
    [Serializable()]
    public class UserRole : BaseInfo, IInfo
    {
        public long UserRoleId { get; set; }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public long RoleId { get; set; }
        public string RoleName { get; set; }
        public bool IsAdminRole { get; set; }
        public bool IsSysGenerated { get; set; }
        public long ThemeId { get; set; }
        public enum Property { UserRoleId, UserId, RoleId, IsAdminRole, IsSysGenerated, ThemeId }
        /// <summary>
        /// This names a view, while GetQuery builds its select from the two base tables.
        /// </summary>
        public string __TableName => "vw_ellano_userroles";

        public override Select GetQuery()
        {
            // Only these seven columns are selected, so UserName and IsSysGenerated are not among
            // them.
            string[] cols = { 
				"ellanopermissions_roles.roleid",
                 "ellanopermissions_roles.rolename",
                 "ellanopermissions_userroles.userroleid",
                 "ellanopermissions_userroles.userid",
                 "ellanopermissions_roles.isadminrole",
                 "ellanopermissions_roles.themeid",
                 "ellanopermissions_roles.lastupdateddate",
            };
                 
            // Because this is an inner join, a role with no assignment does not appear at all. A
            // role assigned to users 10 and 11 appears twice, once for each userroleid.
            Select query =
                 new Select("ellanopermissions_roles")
             .Columns(cols)
                .InnerJoin("ellanopermissions_userroles", Exp.EqColumns("ellanopermissions_roles.roleid", "ellanopermissions_userroles.roleid"));


            return query;
        }

        /// <summary>
        /// Sorting by rolename keeps all assignments of the same role next to each other, but the
        /// order of users within a role is not fixed.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            list.Add(new Sort("rolename", SortOrder.Ascending));
            return list;
        }
    }
}
