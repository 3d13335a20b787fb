/*
 * Reads navigation dashboards, which are stored as portlet rows. GetQuery builds a select over
 * ellano_portlets joined to its group table, renaming each portlet column to the dashboard name
 * the properties use. GetDefaultSort orders the results by dashboard index.
 */
using System.Data;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Helper;
using Ellano.Data.Models;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Navigation.Infos
{
	/// <summary>
	/// System > Navigation Dashboards
	/// </summary>
	public class Dashboard : BaseInfo, IInfo
	{
		/// <summary>
		/// Member names serve as sort keys, as GetDefaultSort shows; DashboardGroupName and
		/// IsTrackable have no member here even though the query selects them.
		/// </summary>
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
			IsMandatory
		}

		#region "Properties"

		public long DashboardId { get; set; }
		public string DashboardName { get; set; }
		public int DashboardIndex { get; set; }
		public bool IsMandatory { get; set; }
		public long DashboardGroupId { get; set; }
		public string DashboardGroupName { get; set; }
		public bool IsTrackable { get; set; }

		public string __TableName
		{
			get { return "info_ellanonavigation_dashboards"; }
		}

		#endregion

		#region Methods

		public override Select GetQuery()
		{
			string[] columns =
			{
				"p.portletid AS dashboardid",
				"p.portletname AS dashboardname",
				"p.portletindex AS dashboardindex",
				"p.roles",
				"p.tenantid",
				"p.statusid",
				"p.createdby",
				"p.createddate",
				"p.lastupdatedby",
				"p.lastupdateddate",
				"p.portletgroupid AS dashboardgroupid",
				"pg.portletgroupname AS dashboardgroupname",
				"p.istrackable",
				"p.ismandatory"
			};

			// Keeps only portlets whose installedappid is 0 and excludes rows with any other
			// value.
			Exp whereExpression = Exp.Eq("p.installedappid", 0);

			// The inner join drops any portlet whose portletgroupid has no matching row in
			// ellano_portletgroups.
			Select query = new Select("ellano_portlets p")
				.Columns(columns)
				.InnerJoin("ellano_portletgroups pg", Exp.EqColumns("p.portletgroupid ", "pg.portletgroupid"))
				.Where(whereExpression);

			return query;
		}

		public SortList GetDefaultSort()
		{
			SortList sorts = new SortList();
			// Sorts ascending by the name DashboardIndex, so dashboards with lower index values
			// come first.
			sorts.Add(new Sort(Property.DashboardIndex.ToString(), SortOrder.Ascending));
			return sorts;
		}

		#endregion
	}
}
