/*
 * Maps dashboards onto rows of ellano_portlets, renaming the portlet columns in the select to the
 * dashboard field names so the data layer can fill this class's properties. Each row is joined to
 * its portlet group to get the group name and display index. Only rows whose installedappid is 0
 * are read. The default sort lists dashboards group by group, in index order within each group.
 */
using System;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Infos
{
    public class Dashboard : Ellano.Platform.Data.BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            DashboardId,
            DashboardName,
            DashboardIndex,
            CreatedDate,
            DashboardGroupId,
            CreatedBy,
            StatusId,
            LastUpdatedBy,
            LastUpdatedDate,
            StatusName,
            TenantId,
            Roles,
            IsMandatory,
            DashboardGroupName
        }

        public long DashboardId { get; set; }

        public string DashboardName { get; set; }

        public int DashboardIndex { get; set; }

        public bool IsMandatory { get; set; }

        public long DashboardGroupId { get; set; }
        
        public string DashboardGroupName { get; set; }
        public bool IsTrackable { get; set; }
        public bool ViewAllStages { get; set; }
        public bool PinCommonFilters { get; set; }
        public string __TableName
        {
            get { return "info_ellanonavigation_dashboards"; }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            // Each alias has to match a property name, such as DashboardId or DashboardGroupName,
            // or that property stays unfilled. groupindex has no property; it is selected so that
            // GetDefaultSort can order by it.
            string[] columns = new string[] { "p.portletid AS dashboardid"
                                ,"p.portletname AS dashboardname"
                                ,"p.portletindex AS dashboardindex"
                                ,"p.roles"
                                ,"p.tenantid"
                                ,"p.statusid"
                                , "p.createdby"
                                ,"p.createddate"
                                ,"p.lastupdatedby"
                                ,"p.lastupdateddate"
                                ,"p.portletgroupid AS dashboardgroupid"
                                ,"pg.portletgroupname AS dashboardgroupname"
                                ,"pg.displayindex AS groupindex"
                                ,"p.istrackable"
                                ,"p.ismandatory"
                                ,"p.viewallstages"
                                ,"p.pincommonfilters"};

            // Keeps only portlets whose installedappid is 0, so portlets tied to an installed app
            // are left out.
            var expDef = Exp.Eq("p.installedappid", 0);
            // The left outer join keeps a dashboard even when no portlet group matches its
            // portletgroupid. In that case dashboardgroupname and groupindex come back null for
            // that row.
            return new Ellano.Data.Sql.Select("ellano_portlets p")
                                        .Columns(columns)
                                        .LeftOuterJoin("ellano_portletgroups pg", Exp.EqColumns("p.portletgroupid ", "pg.portletgroupid"))
                                        .Where(expDef);
        }

        /// <summary>
        /// Sorts by group display index first, then by dashboard index. For example, a dashboard
        /// with index 1 in a group with display index 2 comes after a dashboard with index 5 in a
        /// group with display index 1.
        /// </summary>
        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            SortList sorts = new SortList();
            sorts.Add(new Ellano.Data.Sorting.Sort("groupindex", SortOrder.Ascending));
            sorts.Add(new Ellano.Data.Sorting.Sort("dashboardindex", SortOrder.Ascending));
            return sorts;
        }
    }
}
