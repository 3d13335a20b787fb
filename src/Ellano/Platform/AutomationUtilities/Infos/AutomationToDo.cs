/*
 * Maps to-do rows for reading: GetQuery selects the to-do table's columns through an inner join to
 * the workflow table, and GetDefaultSort returns rows in ascending index order.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.AutomationUtilities.Infos
{
    /// <summary>
    /// One to-do step of a workflow's progress, read from ellanoautomationutilities_progesstodos.
    /// It belongs to a workflow through WorkFlowId.
    /// </summary>
    public class AutomationToDo : BaseInfo, IInfo
    {
		public enum Property
		{ 
			ToDoId, 
			Name, 
			Description, 
			HelpLink,
			WorkFlowId,
			formId,
			Query, 
			StageId ,
			HelpLinkText,
			ActionText,
			AppId,
			ConfigId,
			Percentage,
            ActionType,
			Index,
			Exclude,
			TaskOpen,
			PKItemGroup,
			StatusId,
			IsPreTask,
			IsCompleted


		}
      
		public long WorkFlowId { get; set; } 
		public long ToDoId { get; set; } 
		public string Name { get; set; } 
		public string Description { get; set; }
		public string HelpLink { get; set; }
		public long FormId { get; set; } 
		public string Query { get; set; }
		public int ToDoOpenCount { get; set; }
		public string HelpLinkText { get; set; }
		public string ActionText { get; set; }
		public long AppId { get; set; }
		public long ConfigId { get; set; }
		public long ReportId { get; set; }
		public long Percentage { get; set; }
		public int ActionType { get; set; }
		public bool Exclude { get; set; }
		public bool TaskOpen { get; set; }
		public string PKItemGroup { get; set; }
		public long RecordId { get; set; }
		public int StatusId { get; set; }
		/// <summary>
		/// Names the same table that GetQuery reads from under the alias td.
		/// </summary>
		public string __TableName
        {
           get { return "ellanoautomationutilities_progesstodos" ; }
        }
	 public Ellano.Data.Sorting.SortList GetDefaultSort()
		{
			 
			
			Ellano.Data.Sorting.SortList sort =new Ellano.Data.Sorting.SortList();

			// Sorts by the index column, so steps come back in their stored order; rows with index
			// 3, 1, 2 are returned as 1, 2, 3.
			sort.Add(new Ellano.Data.Sorting.Sort( "index", Ellano.Data.Enums.SortOrder.Ascending));

			return sort;	

		}
	public override Ellano.Data.Sql.Select GetQuery()
	{
		
		var columns = new string[]
        {
           "td.todoid",
			"td.actiontype",
			"td.workflowid",
			"td.name",
			"td.description",
			"td.createddate",
			"td.helplink",
			"td.formId",
			"td.stageid",
			"td.actiontype",
			"td.helplinktext",
			"td.actiontext",
			"td.configid",
			"td.query",
			"td.appid",
			"td.reportid",
			"td.index",
			"td.exclude",
			"td.taskopen",
			"td.pkitemgroup",
			"td.statusid",
			"td.todoopencount",
			"td.ispretask",
			"td.iscompleted"
        };


		// The inner join keeps only to-dos whose workflowid matches a row in the workflow table,
		// so a to-do with no matching workflow is left out. No workflow columns are selected; the
		// join only filters.
		return new Ellano.Data.Sql.Select("ellanoautomationutilities_progesstodos td")
					.InnerJoin("ellanoautomationutilities_workflows wf", Ellano.Data.Expressions.Exp.EqColumns("wf.workflowid","td.workflowid"))
			.Columns( columns  );	
	}
  }
}
