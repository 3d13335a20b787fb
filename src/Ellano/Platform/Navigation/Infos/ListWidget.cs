/*
 * Holds a list widget's settings: report, report provider and data list ids for its source,
 * search, sort and pagination flags, group and order settings, and header and template text. It
 * names the list widget info view as its table, defines no GetQuery of its own, and orders rows by
 * ListWidgetId ascending.
 */
using System;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;


namespace Ellano.Platform.Navigation.Infos
{
	/// <summary>
	/// Lets instances pass through the .NET serializers that require this attribute.
	/// </summary>
	[Serializable]

	public class ListWidget : BaseInfo, IInfo
	{
			

		public long ListWidgetId {get; set;}
		public string Title {get; set;}
		public string SearchColumns {get; set;}
		public string ViewRoleSetting {get; set;}
		public string ContactColumns { get; set; }
		public string UniqueId {get; set;}
		public long WidgetLayoutId {get; set;}
		public long WidgetDesignId {get; set;}
		public long ReportId {get; set;}
		public long ReportProviderId {get; set;}
		public string TemplateText {get; set;}
		public string HeaderText {get; set;}
		public long WidgetId {get; set;}
		public string WidgetName {get; set;}
		public string ConfigPageUrl {get; set;}
		public string WidgetUrl {get; set;}
		public string HtmlUrl {get; set;}
		public long DataListId {get; set;}
		public string DataListName {get; set;}
		public string Parameter {get; set;}
		public string QueryString {get; set;}
		public string LinkUrl {get; set;}
		public string JS {get; set;}
		public string WidgetVersionGuid {get; set;}
		public bool IsSearchable {get; set;}
		public bool IsPagination {get; set;}
		public string Icon {get; set;}
		public string DataListUniqueId {get;set;}
		public bool IsSortable { get; set; }		
		public string GroupBy {get; set;}
		public string DataListGroupBy {get; set;}
		public string DataListOrderBy {get; set;}	
		public long QueryTypeId { get; set; }


		public string __TableName
		{
		  get
		  {
			return "vw_EllanoNavigation_ListWidgetInfo";
		  }
		}


		public SortList GetDefaultSort()
		{
			SortList sortList = new SortList();
			
		/*Start*/

		sortList.Add(new Sort("ListWidgetId", SortOrder.Asc));

		/*End*/
			return sortList;
		}


	/// <summary>
	/// Property names nine of the class's fields for code that refers to them by name;
	/// DashboardGroup shows the pattern of turning a member into its text with ToString, which
	/// yields the member's exact name, such as "ListWidgetId".
	/// </summary>
	public enum Property
		{
			WidgetLayoutId,
			UniqueId,
			ListWidgetId,
			WidgetId,
			ReportId,
			ReportProviderId,
			SearchColumns,
			ViewRoleSetting,
			ContactColumns
		}
	} 
}
