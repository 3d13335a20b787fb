/*
 * Describes one permission setting of an installed app. GetQuery reads
 * ellanopermissions_apppermissions with its audit, owner and status columns. It left-joins
 * ellano_stages for the stage name and inner-joins ellano_installedapps for the enablestage flag.
 * GetDefaultSort orders rows by apppermissionid, lowest first. __TableName names a view, not the
 * table that GetQuery reads.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using System.Collections.Generic;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
namespace Ellano.Platform.Apps.Infos
{
    public class AppPermission : BaseInfo, IInfo
    {
        public long AppPermissionId { get; set; }
        public long InstalledAppId { get; set; }
        public string SystemName { get; set; }
        public string SettingName { get; set; }
        public int PermissionLevelId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// SettingValue and ApplicableValuesList use the PermissionLevel enum, while
        /// ApplicableValues holds the applicablevalues string column. GetQuery selects no
        /// settingvalue column, so SettingValue and ApplicableValuesList keep whatever the caller
        /// sets.
        /// </summary>
        public Ellano.Platform.Data.Enums.PermissionLevel SettingValue { get; set; }
        public List<Ellano.Platform.Data.Enums.PermissionLevel> ApplicableValuesList { get; set; }
        public string ApplicableValues { get; set; }
        /// <summary>
        /// EnableStage comes from ellano_installedapps.enablestage through the inner join, not from
        /// the permission table.
        /// </summary>
        public bool EnableStage { get; set; }
        public enum Property
        {
            RoleId,
            AppPermissionId,
            SettingName,
            TenantId,
            SettingValue,
            StageId,
            InstalledAppId,
            SystemName,
            PermissionLevelId
        }
        public string __TableName
        {
            get { return "vw_ellanopermissions_apppermissions"; }
        }
        public override Select GetQuery()
        {
            // stageid and stagename are selected even though no property here holds them.
            string[] selectQuery =
            {
                "ellanopermissions_apppermissions.apppermissionid",
                "ellanopermissions_apppermissions.installedappid",
                "ellanopermissions_apppermissions.systemname",
                "ellanopermissions_apppermissions.settingname",
                "ellanopermissions_apppermissions.permissionlevelid",   
                "ellanopermissions_apppermissions.description",   
                "ellanopermissions_apppermissions.applicablevalues",   
                "ellanopermissions_apppermissions.stageid",
                "ellanopermissions_apppermissions.versionguid",
                "ellanopermissions_apppermissions.createddate",
                "ellanopermissions_apppermissions.createdby",
                "ellanopermissions_apppermissions.lastupdateddate",
                "ellanopermissions_apppermissions.lastupdatedby",
                "ellanopermissions_apppermissions.latid",
                "ellanopermissions_apppermissions.lngid",
                "ellanopermissions_apppermissions.sourceid",
                "ellanopermissions_apppermissions.ownerid",
                "ellanopermissions_apppermissions.remoteid",
                "ellanopermissions_apppermissions.tenantid",
                "ellanopermissions_apppermissions.statusid",                
                "ellano_stages.stagename",
                "ellano_installedapps.enablestage"
            };
            // The stage join is a left outer join, so permissions with no stageid or no matching
            // stage still come back, with a null stagename. The installed-app join is inner, so a
            // permission whose installedappid has no match in ellano_installedapps is dropped.
            return new Select("ellanopermissions_apppermissions").Columns(selectQuery).LeftOuterJoin("ellano_stages", Exp.EqColumns("ellanopermissions_apppermissions.stageid", "ellano_stages.stageid")).InnerJoin("ellano_installedapps", Exp.EqColumns("ellanopermissions_apppermissions.installedappid", "ellano_installedapps.installedappid"));
        }
        public SortList GetDefaultSort()
        {
            SortList sortQuery = new SortList();
            sortQuery.Add(new Sort("apppermissionid", Ellano.Data.Enums.SortOrder.Asc));
            return sortQuery;
        }
    }
}
