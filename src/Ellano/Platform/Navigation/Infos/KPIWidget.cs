/*
 * Reads KPI widget rows with a nested query. The inner select joins ellano_kpiwidgets to widgets
 * and widget designs. The outer select wraps it as "subquery" and adds the widget layout and two
 * copies of the reports table, one for the widget's report and one for its link report.
 * GetDefaultSort orders rows by KPIWidgetId. The data list and file properties have no column in
 * either select list.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;


namespace Ellano.Platform.Navigation.Infos
{
	public class KPIWidget : BaseInfo, IInfo
	{         
		public long KPIWidgetId {get; set;} 
		public string Title {get; set;}
		public string UniqueId {get;set;}
		public long WidgetLayoutId {get; set;}
		public long WidgetDesignId {get; set;}		
		public long WidgetId {get; set;}
		public string WidgetName {get; set;}
		public string Parameter {get; set;}
		public long DataListId { get; set; }
		public string DataListName { get; set; }
		public string LinkUrl {get;set;}
		public string DataListUniqueId { get; set; }
		public string Color {get;set;}
		public string Icon {get;set;}
		public string Class {get;set;}
		public long LinkReportId {get;set;}
		public string LinkReportName {get;set;}
		public long ReportId {get;set;}
		public string ReportName {get;set;}
		public string Selected_Columns {get; set;}
		public string Selected_Columns_Labels {get; set;}
		public string KpiHeight {get; set;}
		public string KpiSetting {get; set;}
		public bool IsMaximize { get; set; }

		public string UniqueName {get;set;}	
		/// <summary>
		/// No column in GetQuery feeds these file fields or UniqueName, so their values come from
		/// outside this query.
		/// </summary>
		public string FileName{get;set;}
		public string FileType{get;set;}
		public string FileData{get;set;}
		
		public string __TableName
		{
		  get
		  {
			return "vw_ellano_kpiwidgetsinfo";
		  }
		}


		public override Select GetQuery()
		{

		// This is the outer projection. Subquery columns, including kpisetting, pass through;
		// configpageurl and reportname come from outer joins. "tbl_linkreport.reportname AS
		// linkreportname" supplies the value for LinkReportName.
		string[] subColumns={ /*Start*/
				"subquery.kpiwidgetid",
				"subquery.title",
				"subquery.widgetlayoutid",
				"subquery.widgetdesignid",
				"subquery.htmlurl",
				"subquery.widgetid",
				"subquery.widgetname",
				"ellano_widgetlayouts.configpageurl",
				"subquery.widgeturl",
				"subquery.tenantid",
				"subquery.parameter",
				"subquery.class",
				"subquery.linkurl",				
				"subquery.uniqueid",
				"subquery.reportid",
				"ellanoanalytics_reports.reportname",
                "subquery.icon",
				"subquery.color",
				"subquery.ismaximize",
				"subquery.linkreportid",
				"subquery.selected_columns",
				"tbl_linkreport.reportname AS linkreportname",
				"subquery.cssproperty",
				"subquery.selected_columns_labels",
				"subquery.kpiheight",
				"subquery.kpisetting"
			};		/*End*/             
							      

		// This is the inner projection. Anything the outer list reads as subquery.something must
		// be named here; kpisetting, for example, appears in both lists so that KpiSetting can be
		// filled.
		string[] columns ={ /*Start*/
				"ellano_kpiwidgets.kpiwidgetid",
				"ellano_kpiwidgets.title",
				"ellano_kpiwidgets.widgetlayoutid",
				"ellano_kpiwidgets.widgetdesignid",
				"ellano_widgetdesigns.htmlurl",
				"ellano_widgets.widgetid",
				"ellano_widgets.widgetname",
				"ellano_widgets.widgeturl",
				"ellano_kpiwidgets.tenantid",
				"ellano_kpiwidgets.parameter",
				"ellano_kpiwidgets.class",
				"ellano_kpiwidgets.linkurl",				
				"ellano_kpiwidgets.uniqueid",
				"ellano_kpiwidgets.reportid",
                "ellano_kpiwidgets.icon",
				"ellano_kpiwidgets.color",
				"ellano_kpiwidgets.ismaximize",
				"ellano_kpiwidgets.linkreportid",
				"ellano_kpiwidgets.selected_columns",
				"ellano_widgets.cssproperty",
				"ellano_kpiwidgets.selected_columns_labels",
				"ellano_kpiwidgets.kpiheight",
				"ellano_kpiwidgets.kpisetting"
			};		/*End*/ 
						

				// The layout is matched on subquery.widgetlayoutid, which comes from
				// ellano_kpiwidgets, so configpageurl follows the KPI widget's own layout choice.
				Exp widgetCondition=Exp.EqColumns("subquery.widgetlayoutid", "ellano_widgetlayouts.widgetlayoutid");

				widgetCondition =widgetCondition & Exp.EqColumns("subquery.widgetlayoutid", "ellano_widgetlayouts.widgetlayoutid");

				// The right outer join on ellano_kpiwidgets keeps every KPI widget, even one
				// whose widget row is missing.
				var widgetQuery= new Select("ellano_widgets").Columns(columns).RightOuterJoin("ellano_kpiwidgets",Exp.EqColumns("ellano_widgets.widgetid", "ellano_kpiwidgets.widgetid")).LeftOuterJoin("ellano_widgetdesigns",Exp.EqColumns("ellano_kpiwidgets.widgetdesignid", "ellano_widgetdesigns.widgetdesignid"));

				// The outer right join keeps every KPI widget from the subquery, and reportname is
				// null when its reportid matches no report. The table alias tbl_linkreport lets
				// the reports table be joined again on linkreportid, so a widget carries its own
				// report name and its link report name side by side.
				return new Select("ellanoanalytics_reports").Columns(subColumns).RightOuterJoin(widgetQuery,"subquery",Exp.EqColumns("ellanoanalytics_reports.reportid", "subquery.reportid")).LeftOuterJoin("ellano_widgetlayouts",widgetCondition).LeftOuterJoin("ellanoanalytics_reports tbl_linkreport",Exp.EqColumns("subquery.linkreportid", "tbl_linkreport.reportid"));
					 			
		} 
		
		public SortList GetDefaultSort()
		{
			SortList sortList = new SortList();
			
		/*Start*/

		sortList.Add(new Sort("KPIWidgetId", SortOrder.Asc));

		/*End*/
			return sortList;
		}


	public enum Property
		{
			WidgetLayoutId,
			UniqueId,
			KPIWidgetId,
			WidgetId,
			KPIProviderId
			
		}
	} 
}
