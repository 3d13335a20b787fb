/*
 * Maps stored workflow rows for reading: GetQuery selects the listed columns from the workflows
 * table with no join, and GetDefaultSort orders the rows by ascending workflow id.
 */
using System.Linq;
using Ellano.Platform.Data;

namespace Ellano.Platform.AutomationUtilities.Infos
{   
    /// <summary>
    /// Stored workflow record. Rows come from the ellanoautomationutilities_workflows table, and
    /// the default order is by workflow id.
    /// </summary>
    public class AutomationWorkFlow : BaseInfo, IInfo
    {
		/// <summary>
		/// Lists only three field names, fewer than the properties below.
		/// </summary>
		public enum Property
		{ 
			WorkFlowId, 
			StatusId,
			PreActive
		}

		public long WorkFlowId { get; set; } 
		public string ReportGroup { get; set; } 
		public string DashboardGroup { get; set; } 
		public string AppGroup { get; set; } 
		public bool PreActive { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// This is the table that AutomationToDo joins to on workflowid.
        /// </summary>
        public string __TableName => "ellanoautomationutilities_workflows";

		public Ellano.Data.Sorting.SortList GetDefaultSort()
		{
			Ellano.Data.Sorting.SortList sort =new Ellano.Data.Sorting.SortList();

			// Sorts workflow ids in ascending order, so ids 7, 2, 5 come back as 2, 5, 7.
			sort.Add(new Ellano.Data.Sorting.Sort( "workflowid", Ellano.Data.Enums.SortOrder.Ascending));

			return sort;
		}

	public override Ellano.Data.Sql.Select GetQuery()
	{
		
		var columns = new string[]
        {
           "ellanoautomationutilities_workflows.workflowid",
		   "ellanoautomationutilities_workflows.statusid",
		   "ellanoautomationutilities_workflows.createddate",
		   "ellanoautomationutilities_workflows.installedappid",
		   "ellanoautomationutilities_workflows.versionguid",
		   "ellanoautomationutilities_workflows.stageid",
           "ellanoautomationutilities_workflows.reportgroup",
           "ellanoautomationutilities_workflows.dashboardgroup",
           "ellanoautomationutilities_workflows.appgroup",
           "ellanoautomationutilities_workflows.preactive",
		   "ellanoautomationutilities_workflows.name",
			"ellanoautomationutilities_workflows.description"
        };


		// The table is qualified with the public schema, while each column carries only the bare
		// table name. With no Where clause or join here, the query covers every workflow row.
		return new Ellano.Data.Sql.Select("public.ellanoautomationutilities_workflows")
			.Columns( columns  );	 

	}
    }
}
