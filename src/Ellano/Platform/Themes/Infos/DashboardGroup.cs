/*
 * Maps dashboard groups onto rows of ellano_portletgroups. portletgroupid and portletgroupname are
 * renamed to the dashboard group names, and the other columns keep their own names. Only groups
 * with installedappid 0 are read, and they are ordered by display index.
 */
using System;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Infos
{
    public class DashboardGroup : Ellano.Platform.Data.BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            DashboardGroupId,
            DashboardGroupName,
            IconName,
            DisplayIndex,
            CreatedDate,
            CreatedBy,
            StatusId,
            LastUpdatedBy,
            LastUpdatedDate,
            StatusName,
            TenantId,
            SourceId,
            LatId,
            LngId,
            OwnerId,
            VersionGuid,
            RemoteId,
            ViewAll
        }
        public long DashboardGroupId { get; set; }
        public string DashboardGroupName { get; set; }
        public int DisplayIndex { get; set; }
        public bool ViewAll { get; set; }
        public string IconName { get; set; }
        /// <summary>
        /// PortletCount is not in GetQuery's select list, so rows read by that query leave it at 0.
        /// </summary>
        public int PortletCount { get; set; }

        public string __TableName
        {
            get { return "info_ellanonavigation_dashboardgroups"; }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            // Every column is qualified with the table name. The two aliases line up with
            // DashboardGroupId and DashboardGroupName; iconname, displayindex and viewall map to
            // their properties by name.
            string[] columns = new string[] { "ellano_portletgroups.portletgroupid AS dashboardgroupid"
                                ,"ellano_portletgroups.portletgroupname AS dashboardgroupname"
                                ,"ellano_portletgroups.iconname"
                                ,"ellano_portletgroups.displayindex"
                                ,"ellano_portletgroups.tenantid"
                                ,"ellano_portletgroups.statusid"
                                , "ellano_portletgroups.createdby"
                                ,"ellano_portletgroups.createddate"
                                ,"ellano_portletgroups.lastupdatedby"
                                , "ellano_portletgroups.lastupdateddate"
                                , "ellano_portletgroups.viewall"};

            // Uses the same filter as Dashboard: any group whose installedappid is not 0 is
            // excluded.
            var expDef = Exp.Eq("ellano_portletgroups.installedappid", 0);
            return new Ellano.Data.Sql.Select("ellano_portletgroups")
                                        .Columns(columns)
                                        .Where(expDef);
        }

        /// <summary>
        /// The sort key is the enum member name as text, "DisplayIndex". Renaming that Property
        /// member changes the column the sort names.
        /// </summary>
        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            SortList sorts = new SortList();
            sorts.Add(new Ellano.Data.Sorting.Sort(Property.DisplayIndex.ToString(), SortOrder.Ascending));
            return sorts;
        }
    }
}
