/*
 * Builds the app list a user sees by selecting installed apps with their app group and user-app
 * settings joined in. Each aliased column maps onto the property of the same name. GetQuery
 * defines those columns and joins, GetDefaultSort supplies the order, and the Property enum names
 * fields by the same aliases. The query reads the base tables directly, while __TableName names a
 * view.
 */
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using System;
using System.ComponentModel;

namespace Ellano.Platform.Apps.Infos
{
    /// <summary>
    /// Installed app as shown to a user, combined with its app group and user-app settings.
    /// </summary>
    public class MyApp : BaseInfo, IInfo
    {
        public enum Property
        {
            /// <summary>
            /// Aliased from installedappid, so MyAppId and InstalledAppId hold the same value for
            /// every row.
            /// </summary>
            MyAppId,
            StatusId,
            AppTitle,
            UserId,
            InstalledAppId,
            ParentAppId,
            AppTypeId,
            /// <summary>
            /// Matches the appstatusid alias, a second copy of statusid, so StatusId and
            /// AppStatusId refer to the same stored value.
            /// </summary>
            AppStatusId
        }


        #region properties
        public Int64 MyAppId { get; set; }
        public string AppTitle { get; set; }
        public string InstalledAppName { get; set; }
        public string AppColor { get; set; }
        public int AppIndex { get; set; }
        public string IconName { get; set; }
        public Int64 AppGroupId { get; set; }
        public string AppGroupName { get; set; }
        public string GroupIconName { get; set; }
        /// <summary>
        /// Filled from the app group's userid, not from ellano_userapps, and 0 when the app has no
        /// group.
        /// </summary>
        public Int64 UserId { get; set; }
        public Int64 InstalledAppId { get; set; }
        public Int64 ParentAppId { get; set; }
        /// <summary>
        /// Comes from the user-app join, and is 0 when no user-app row exists. That join matches on
        /// installedappid alone, so an app with three ellano_userapps rows comes back three times.
        /// </summary>
        public int GroupableStatusId { get; set; }
        public string DisplayText { get; set; }
        /// <summary>
        /// This is the installed app's own displayindex, while AppGroupIndex carries the group's
        /// displayindex.
        /// </summary>
        public int DisplayIndex { get; set; }
        public string ReverseText { get; set; }
        public string RoleIds { get; set; }
        public bool CanCreate { get; set; }
        public string ImageUrl { get; set; }
        public string SvgIconUrl { get; set; }
        public int AppTypeId { get; set; }
        public string Description { get; set; }
        public int AppGroupIndex { get; set; }
        public Int64 ReportId { get; set; }
        /// <summary>
        /// GetQuery aliases no column to InstalledAppName, GroupIconName, CanCreate,
        /// AppConfigurationId or FormId, so this query supplies no value for them.
        /// </summary>
        [DefaultValue(0)]
        public Int64 AppConfigurationId { get; set; }
        [DefaultValue(0)]
        public Int64 FormId { get; set; }

        public string __TableName => "vw_ellano_myapps";


        public override Select GetQuery()
        {
            // The CASE expressions turn nulls from the optional joins into '' or 0, so apps
            // without a group or user-app row still map onto the non-nullable properties.
            var columns = new[]
            {
                "ellano_installedapps.installedappid AS myappid",
                "ellano_installedapps.apptitle",
                "ellano_installedapps.appindex",
                "ellano_installedapps.description",
                "ellano_installedapps.appcolor",
                "ellano_installedapps.tenantid",
                "ellano_installedapps.installedappid",
                "ellano_installedapps.parentappid",
                "ellano_installedapps.statusid",
                "ellano_installedapps.statusid AS appstatusid",
                "ellano_installedapps.displaytext",
                "ellano_installedapps.reversetext",
                "ellano_installedapps.roleids",
                "CASE WHEN ellano_appgroups.appgroupname IS NULL THEN ''::character varying ELSE ellano_appgroups.appgroupname END AS appgroupname",
                "CASE WHEN ellano_appgroups.userid IS NULL THEN 0::bigint ELSE ellano_appgroups.userid END AS userid",
                "CASE WHEN ellano_userapps.groupablestatusid IS NULL THEN 0 ELSE ellano_userapps.groupablestatusid END AS groupablestatusid",
                "CASE WHEN ellano_appgroups.appgroupid IS NULL THEN 0::bigint ELSE ellano_appgroups.appgroupid END AS appgroupid",
                "CASE WHEN ellano_appgroups.displayindex IS NULL THEN 0::bigint ELSE ellano_appgroups.displayindex END AS appgroupindex",
                "ellano_installedapps.iconname",
                "ellano_installedapps.imageurl",
                "ellano_installedapps.svgiconurl",
                "ellano_installedapps.apptypeid",
                "ellano_installedapps.displayindex",
                "ellano_installedapps.reportid"
            };

            // Both joins are left joins, so every installed app is returned even without a group
            // or user-app row.
            return new Select("ellano_installedapps")
                .Columns(columns)
                .LeftOuterJoin("ellano_appgroups", Exp.EqColumns("ellano_installedapps.appgroupid", "ellano_appgroups.appgroupid"))
                .LeftOuterJoin("ellano_userapps", Exp.EqColumns("ellano_installedapps.installedappid", "ellano_userapps.installedappid"));
        }

        /// <summary>
        /// GetQuery selects no column for StageUpdateTable either.
        /// </summary>
        public string StageUpdateTable { get; set; }

        /// <summary>
        /// Groups by displayindex first, then orders by appindex within equal display indexes.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var result = new SortList();
            // Sorts on the installed app's displayindex, not the group's. For example, apps with
            // displayindex 1 and 2 stay in that order whatever their appgroupindex.
            result.Add(new Sort("displayindex", SortOrder.Asc));
            result.Add(new Sort("appindex", SortOrder.Asc));
            return result;
        }

        #endregion
    }
}
