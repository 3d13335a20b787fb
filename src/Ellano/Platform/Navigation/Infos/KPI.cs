/*
 * Reads KPI widgets through a two-level query. The inner select starts from ellano_widgets,
 * right-joins ellano_kpiwidgets and left-joins widget designs. The outer select wraps it as
 * "subquery", right-joins it to the reports table, and then left-joins widget layouts and a second
 * copy of reports for the link report. GetDefaultSort orders the result by kpiwidgetid.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;


namespace Ellano.Platform.Navigation.Infos
{
	public class KPI : BaseInfo, IInfo
	{
			
		public long KPIWidgetId {get; set;}
		public string Title {get; set;}
		public long WidgetLayoutId {get; set;}
		public long WidgetDesignId {get; set;}
	    public string ApiMethod {get; set;}
		public long WidgetId {get; set;}
		public string WidgetName {get; set;}
		public string ConfigPageUrl {get; set;}
		public string WidgetUrl {get; set;}
		public string HtmlUrl {get; set;}
		public string ReportName {get; set;}
		public long ReportId {get; set;}
		public string Class {get; set;}
		public string Parameter {get; set;}
		public string LinkUrl {get;set;}
		public string IsFiltarable {get;set;}
		public string Color {get;set;}
		public string Icon {get;set;}
		public string WidgetVersionGuid {get; set;}
		public long QueryTypeId {get; set;}
		public string Selected_Columns {get; set;}
		public string Selected_Columns_Labels {get; set;}
		public string KpiHeight { get; set; }
		public string CssProperty {get; set;}
		public bool IsMaximize {get; set;}
		public long LinkReportId {get; set;}

		public string __TableName
		{
		  get
		  {
			return "vw_ellano_kpiwidgetsinfo";
		  }
		}


		public override Select GetQuery()
		{

		// This is the outer projection. Most columns pass through from the subquery, while
		// configpageurl, reportname and the aliased linkreportname come from the tables joined at
		// the outer level.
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
				"subquery.kpiheight"
			};		/*End*/             
							      

		// This is the inner projection. Any column that the outer list reads as subquery.something
		// must be named here, because the outer select sees only what this list exposes.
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
				"ellano_kpiwidgets.kpiheight"
			};		/*End*/ 
						

				// Layouts are matched on subquery.widgetlayoutid, which the inner list takes from
				// ellano_kpiwidgets, so configpageurl follows the KPI widget's own layout.
				Exp widgetCondition=Exp.EqColumns("subquery.widgetlayoutid", "ellano_widgetlayouts.widgetlayoutid");

				widgetCondition =widgetCondition & Exp.EqColumns("subquery.widgetlayoutid", "ellano_widgetlayouts.widgetlayoutid");

				// The right outer join on ellano_kpiwidgets keeps every KPI widget even when its
				// widget row is missing, and the design join uses the KPI widget's widgetdesignid,
				// so htmlurl follows that choice.
				var widgetQuery= new Select("ellano_widgets").Columns(columns).RightOuterJoin("ellano_kpiwidgets",Exp.EqColumns("ellano_widgets.widgetid", "ellano_kpiwidgets.widgetid")).LeftOuterJoin("ellano_widgetdesigns",Exp.EqColumns("ellano_kpiwidgets.widgetdesignid", "ellano_widgetdesigns.widgetdesignid"));

				// Right-joining the subquery to reports keeps every KPI widget whether or not its
				// reportid matches a report, and reportname is null when nothing matches. The
				// alias tbl_linkreport lets the reports table be joined a second time, on
				// linkreportid, without its columns clashing with the first copy.
				return new Select("ellanoanalytics_reports").Columns(subColumns).RightOuterJoin(widgetQuery,"subquery",Exp.EqColumns("ellanoanalytics_reports.reportid", "subquery.reportid")).LeftOuterJoin("ellano_widgetlayouts",widgetCondition).LeftOuterJoin("ellanoanalytics_reports tbl_linkreport",Exp.EqColumns("subquery.linkreportid", "tbl_linkreport.reportid"));
					 			
		} 
		
		public SortList GetDefaultSort()
		{
			SortList sortList = new SortList();
			
		/*Start*/

		sortList.Add(new Sort("kpiwidgetid", SortOrder.Asc));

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
