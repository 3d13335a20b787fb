/*
 * Describes one app configuration row as read from the database and builds the query that loads
 * it. GetQuery starts from ellano_appconfigurations and requires a matching installed app. It can
 * also pull in the linked app permission, the app that owns that permission, and the linked
 * dashboard and dashboard group. The selected column names and aliases line up with the property
 * names below. GetDefaultSort orders results by PropertyIndex, and the Property enum supplies
 * field names as keys.
 */
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Apps.Infos
{
    [Serializable()]
    public class AppConfiguration : BaseInfo, IInfo
    {
        #region #2 Enums
        /// <summary>
        /// The enum cannot be read as a list of this class's properties. StatusId, AppStatusId,
        /// IsActive and several others have no property of the same name here, and properties such
        /// as Permission and JsFunction have no member in this enum.
        /// </summary>
        public enum Property
        {
            AppConfigurationId,
            SettingName,
            SettingUrl,
            InstalledAppId,
            InstalledAppGuid,
            WidgetId,
            UniqueId,
            AppConfigType,
            AppUniqueId,
            Icon,
            SettingUrlType,
            PropertyIndex,
            ExcludeFromLock,
            StatusId,
            AppPermissionId,
            Ungrouped,
            AppRoleSettingId,
            AppStatusId,
            ConfigurationTypeId,
            DefaultForm,
            IsActive,
            IsDefault,
        }
        #endregion
        #region #3 Constructors 'Public'
        public AppConfiguration()
        {

        }
        #endregion

        #region #4 Properties 'Public' 'Sync'
        public long AppConfigurationId { get; set; }
        public long InstalledAppId { get; set; }
        public string SettingName { get; set; }
        public string SettingUrl { get; set; }
        public long Permission { get; set; }
        public string PermissionName { get; set; }
        public string UniqueId { get; set; }
        public string InstalledAppGuid { get; set; }
        public long WidgetId { get; set; }
        public int AppConfigType { get; set; }
        public string Icon { get; set; }
        public bool IsDefault { get; set; }
        public string JsFunction { get; set; }
        public long FormId { get; set; }
        public string AppUniqueId { get; set; }
        public bool Ungrouped { get; set; }
        public long PropertyIndex { get; set; }
        public long SettingUrlType { get; set; }
        public long FormInstalledAppId { get; set; }
        public string SettingDesignHtml { get; set; }
        /// <summary>
        /// Filled from ellano_installedapps.apptitle, the same column that fills AppTitle, so for a
        /// loaded row both hold the title of the configuration's own app.
        /// </summary>
        public string FormAppTitle { get; set; }
        public string FormPrimaryColumn { get; set; }
        public string DynamicJs { get; set; }
        public string Description { get; set; }
        public long AppPermissionId { get; set; }
        public string SystemName { get; set; }
        public long LinkAppId { get; set; }
        public long LinkWidgetId { get; set; }
        public string AppTitle { get; set; }
        public bool IsChildApp { get; set; }
        public string RoleSettingAppTitle { get; set; }
        /// <summary>
        /// Comes from the CASE in GetQuery, so it is 0 rather than null when there is no permission
        /// or the permission has no matching app. RoleSettingAppTitle stays null in that case
        /// because its join is a left outer join.
        /// </summary>
        public long RoleSettingAppId { get; set; }
        public int FormSize { get; set; }
        public long LinkDashboardId { get; set; }
        /// <summary>
        /// Null when LinkDashboardId matches no portlet, since ellano_portlets is joined with a
        /// left outer join. DashboardGroupName behaves the same way for LinkDashboardGroupId.
        /// </summary>
        public string DashboardName { get; set; }
        public long LinkDashboardGroupId { get; set; }
        public string DashboardGroupName { get; set; }
        public bool ExcludeFromLock { get; set; }
        /// <summary>
        /// Reads the same statusid column that is also selected plainly, here under the alias
        /// configstatusid.
        /// </summary>
        public int ConfigStatusId { get; set; }
        public string LinkProcName { get; set; }
        public string GroupName { get; set; }
        #endregion

        /// <summary>
        /// Returns vw_ellano_appconfigurations, a different name from the ellano_appconfigurations
        /// table that GetQuery reads with its own joins.
        /// </summary>
        public string __TableName { get { return "vw_ellano_appconfigurations"; } }
        public override Select GetQuery()
        {
            // The inner join to ellano_installedapps drops any configuration whose installedappid
            // has no installed app. The other joins are left outer joins, so a missing permission,
            // dashboard or dashboard group only leaves their columns null. ellano_installedapps is
            // joined twice: directly for the configuration's own app, and as alias ia through the
            // permission's installedappid for the app that owns the permission. The 0::bigint cast
            // uses PostgreSQL cast syntax.
            var select = new Select("ellano_appconfigurations")
            .Columns("ellano_appconfigurations.appconfigurationid",
       "ellano_appconfigurations.installedappid",
       "ellano_appconfigurations.settingname",
       "ellano_appconfigurations.settingurl",
       "ellano_appconfigurations.permission",
       "ellano_appconfigurations.versionguid",
       "ellano_appconfigurations.statusid",
       "ellano_appconfigurations.createddate",
       "ellano_appconfigurations.createdby",
       "ellano_appconfigurations.lastupdateddate",
       "ellano_appconfigurations.lastupdatedby",
        "ellano_appconfigurations.latid",
       "ellano_appconfigurations.lngid",
       "ellano_appconfigurations.sourceid",
       "ellano_appconfigurations.ownerid",
       "ellano_appconfigurations.remoteid",
       "ellano_appconfigurations.tenantid",
       "ellano_appconfigurations.installedappguid",
       "ellano_appconfigurations.uniqueid",
       "ellano_appconfigurations.appconfigtype",
       "ellano_appconfigurations.icon",
       "ellano_appconfigurations.jsfunction",
       "ellano_appconfigurations.ipaddress",
       "ellano_appconfigurations.isdefault",
       "ellano_appconfigurations.linkappid",
       "ellano_appconfigurations.ungrouped",
       "ellano_appconfigurations.propertyindex",
       "ellano_appconfigurations.settingurltype",
       "ellano_appconfigurations.settingdesignhtml",
       "ellano_appconfigurations.formprimarycolumn",
       "ellano_appconfigurations.deviceid",
       "ellano_appconfigurations.widgetid",
       "ellano_installedapps.apptitle AS formapptitle",
       "ellano_appconfigurations.dynamicjs",
       "ellano_appconfigurations.description",
       "ellano_appconfigurations.apppermissionid",
       "ellano_appconfigurations.linkwidgetid",
       "ellanopermissions_apppermissions.systemname",
       "ellano_installedapps.apptitle",
       "ia.apptitle as rolesettingapptitle", "CASE WHEN ia.installedappid IS NULL THEN 0::bigint ELSE ia.installedappid END AS rolesettingappid",
       "ellano_appconfigurations.formsize",
       "ellano_appconfigurations.linkdashboardid",
       "ellano_appconfigurations.linkdashboardgroupid",
       "ellano_portlets.portletname as dashboardname",
       "ellano_portletgroups.portletgroupname as dashboardgroupname",
       "ellano_appconfigurations.excludefromlock",
       "ellano_appconfigurations.statusid as configstatusid",
       "ellano_appconfigurations.linkprocname",
       "ellano_appconfigurations.groupname")
            .InnerJoin("ellano_installedapps", Ellano.Data.Expressions.Exp.EqColumns("ellano_installedapps.installedappid","ellano_appconfigurations.installedappid"))
            .LeftOuterJoin("ellanopermissions_apppermissions", Ellano.Data.Expressions.Exp.EqColumns("ellanopermissions_apppermissions.apppermissionid", "ellano_appconfigurations.apppermissionid"))
            .LeftOuterJoin("ellano_installedapps ia",Ellano.Data.Expressions.Exp.EqColumns("ia.installedappid","ellanopermissions_apppermissions.installedappid"))
            .LeftOuterJoin("ellano_portlets", Ellano.Data.Expressions.Exp.EqColumns("ellano_portlets.portletid", "ellano_appconfigurations.linkdashboardid"))
            .LeftOuterJoin("ellano_portletgroups", Ellano.Data.Expressions.Exp.EqColumns("ellano_portletgroups.portletgroupid", "ellano_appconfigurations.linkdashboardgroupid"));
            return select;
        }

        /// <summary>
        /// Orders by the single key PropertyIndex, in whatever direction Sort uses when it is given
        /// only a name.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("PropertyIndex"));
            return sort;
        }
    }
}
