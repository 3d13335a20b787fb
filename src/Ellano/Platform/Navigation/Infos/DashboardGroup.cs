/*
 * Exposes rows of ellano_portletgroups as dashboard groups. GetQuery renames the id and name
 * columns so they line up with DashboardGroupId and DashboardGroupName, and keeps only rows whose
 * installedappid is 0. GetDefaultSort orders the groups by display index.
 */
using System.Data;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;


namespace Ellano.Platform.Navigation.Infos
{
	public class DashboardGroup : BaseInfo, IInfo
	{
			

		public long DashboardGroupId {get; set;}
		public string DashboardGroupName {get; set;}
		public int DisplayIndex {get;set;}
		public bool ViewAll {get;set;}
		public string IconName {get; set;}
		
		public string __TableName
		{
		  get
		  {
			return "info_ellanonavigation_dashboardgroups";
		  }
		}


		public override Select GetQuery()
		{
			// Only the id and name columns get AS aliases. The others, including tenantid,
			// statusid and the created/updated audit columns, pass through under their own names.
			string[] columns ={ /*Start*/
				"ellano_portletgroups.portletgroupid AS dashboardgroupid",
				"ellano_portletgroups.portletgroupname AS dashboardgroupname",
				"ellano_portletgroups.iconname",
				"ellano_portletgroups.displayindex",
				"ellano_portletgroups.tenantid",
				"ellano_portletgroups.statusid",
				"ellano_portletgroups.createdby",
				"ellano_portletgroups.createddate",
				"ellano_portletgroups.lastupdatedby",
				"ellano_portletgroups.lastupdateddate",
				"ellano_portletgroups.viewall"
				};		/*End*/  

			// Rows with any nonzero installedappid are left out, so only groups with
			// installedappid 0 are returned.
			Exp where = Exp.Eq("ellano_portletgroups.installedappid", 0);   

				return new Select("ellano_portletgroups").Columns(columns).Where(where); 			
		} 
		
		public SortList GetDefaultSort()
		{
			// Property.DisplayIndex.ToString() yields the text "DisplayIndex", so the sort key is
			// the enum member's name rather than the lowercase column name used in the select
			// list.
			SortList sortList = new SortList();
			
		/*Start*/

		sortList.Add(new Sort(DashboardGroup.Property.DisplayIndex.ToString(), SortOrder.Asc));

		/*End*/
			return sortList;
		}


	/// <summary>
	/// Lists more names than the class has properties, such as CreatedDate and TenantId, which
	/// match columns selected in GetQuery.
	/// </summary>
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
			ViewAll,
			
		}
	} 
}
