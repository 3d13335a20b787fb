/*
 * Describes one app role setting row together with the name and internal role id of the role it
 * belongs to. GetQuery selects the settings table's columns plus two role columns through an inner
 * join on roleid. GetDefaultSort orders results by setting name ascending. __TableName returns a
 * view name, not the table that GetQuery selects from.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using System;
using Ellano.Data.Enums;

namespace Ellano.Platform.Membership.Infos
{
    [Serializable]
    public class AppRoleSetting : BaseInfo, IInfo
    {
        public long AppRoleSettingId { get; set; }
        public long RoleId { get; set; }
        public String SettingName { get; set; }
        public int SettingValue { get; set; }
        public long RefId { get; set; }
        public String RefGuid { get; set; }
        public long InstalledPageId { get; set; }
        /// <summary>
        /// Named Stage_Id so it matches the stage_id alias that GetQuery gives the stageid column.
        /// </summary>
        public long Stage_Id { get; set; }
        public long AppPermissionId { get; set; }
        public String RoleName { get; set; }
        public long InternalRoleId { get; set; }

        public string __TableName { get { return "vw_ellanopermissions_approlesettings"; } }

        public enum Property
        {
            RoleId, SettingName, TenantId, RefId, RefGuid, SettingValue, Stage_Id, AppRoleSettingId,AppPermissionId,StatusId
        }

        public override Select GetQuery()
        {
            string[] columns = { "ellanopermissions_approlesettings.approlesettingid", "ellanopermissions_approlesettings.roleid", "ellanopermissions_approlesettings.settingname", "ellanopermissions_approlesettings.settingvalue", "ellanopermissions_approlesettings.refid", "ellanopermissions_approlesettings.statusid", "ellanopermissions_approlesettings.versionguid", "ellanopermissions_approlesettings.createdby", "ellanopermissions_approlesettings.tenantid", "ellanopermissions_approlesettings.stageid AS stage_id", "ellanopermissions_approlesettings.apppermissionid", "ellanopermissions_roles.rolename", "ellanopermissions_approlesettings.refguid", "ellanopermissions_roles.internalroleid" };
            // The inner join drops any setting whose roleid has no row in the roles table, so such
            // settings never appear in results.
            return new Select("ellanopermissions_approlesettings").Columns(columns).InnerJoin("ellanopermissions_roles", Exp.EqColumns("ellanopermissions_approlesettings.roleid", "ellanopermissions_roles.roleid"));
        }

        public SortList GetDefaultSort()
        {
            SortList orderbylist = new SortList();
            orderbylist.Add(new Sort("settingname", SortOrder.Asc));
            return orderbylist;
        }
    }
}
