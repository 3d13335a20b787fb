/*
 * Describes a details widget by reading ellano_detailwidgets and left-joining the widget, layout,
 * design and report tables, so a detail widget row is returned even when its linked records are
 * missing. GetQuery builds that select and GetDefaultSort orders rows by uniqueid.
 * DetailsWidgetProperties holds the widget's label/value rows, which this query does not load.
 */
using System;
using System.Collections.Generic;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Events;


namespace Ellano.Platform.Navigation.Infos
{
	/// <summary>
	/// Lets instances go through the .NET serializers that require this attribute. The
	/// DetailsWidgetProperty items held in the list are marked the same way.
	/// </summary>
	[Serializable]

	public class DetailsWidget : BaseInfo, IInfo
	{
			

		public long DetailWidgetId {get; set;}
		public string DesignUniqueId {get; set;}
		public string Title {get; set;}
		public string UniqueId {get; set;}
		public string LayoutUniqueId {get; set;}
		public long WidgetLayoutId {get; set;}
		public long WidgetDesignId {get; set;}
		public string LinkUrl {get;set;}
		public string ApiMethod {get; set;}
		public string HTML {get; set;}
		public long WidgetId {get; set;}
		public string WidgetName {get; set;}
		public string ConfigPageUrl {get; set;}
		public string WidgetUrl {get; set;}
		public string HtmlUrl {get; set;}
		public string APIParameters {get; set;}
		public long ReportId {get; set;}
		public string ReportName {get; set;}
		public string Parameters {get; set;}
		public string Js {get; set;}
		public string Icon {get; set;}
		public string WidgetVersionGuid {get; set;}
		public long QueryTypeId {get; set;}
		public string DataListGroupBy {get; set;}
		public string DataListOrderBy {get; set;}
		public string CssProperty {get; set;}
	public string UniqueName {get; set;}	
		
		
		
		
		
		

		/// <summary>
		/// GetQuery cannot fill this list, so it stays null unless other code assigns it.
		/// </summary>
		public List<DetailsWidgetProperty>	DetailsWidgetProperties {get; set;}



		public string __TableName
		{
		  get
		  {
			return "vw_ellano_detailswidgetinfo";
		  }
		}


		public override Select GetQuery()
		{
			// Most columns come straight from ellano_detailwidgets. The widget's versionguid is
			// aliased to widgetversionguid so it does not clash with the detail widget's own
			// versionguid. Widget, layout, design and report columns come from the joins.
			string[] columns ={ /*Start*/
				"ellano_detailwidgets.detailwidgetid",
				"ellano_detailwidgets.title",
				"ellano_detailwidgets.designuniqueid",
				"ellano_detailwidgets.uniqueid",
				"ellano_detailwidgets.layoutuniqueid",
				"ellano_detailwidgets.widgetlayoutid",
				"ellano_detailwidgets.widgetdesignid",
				"ellano_detailwidgets.apimethod",
				"ellano_detailwidgets.html",
				"ellano_detailwidgets.versionguid",
				"ellano_detailwidgets.createddate",
				"ellano_detailwidgets.createdby",
				"ellano_detailwidgets.lastupdateddate",
				"ellano_detailwidgets.lastupdatedby",
				"ellano_detailwidgets.latid",
				"ellano_detailwidgets.lngid",
				"ellano_detailwidgets.sourceid",
				"ellano_detailwidgets.ownerid",
				"ellano_detailwidgets.remoteid",
				"ellano_detailwidgets.tenantid",
				"ellano_widgets.widgetid",
				"ellano_widgets.widgetname",
				"ellano_widgetlayouts.configpageurl",
				"ellano_widgets.widgeturl",
				"ellano_widgetdesigns.htmlurl",
				"ellano_detailwidgets.parameters",
				"ellano_detailwidgets.linkurl",
				"ellano_detailwidgets.reportid",
				"ellanoanalytics_reports.reportname",
				"ellano_widgets.js",
				"ellano_detailwidgets.icon",
				"ellano_widgets.versionguid AS widgetversionguid",
					"ellano_widgets.cssproperty"
				};		/*End*/  

				// Every join is a left outer join, so an unmatched widget, layout, design or
				// report leaves its columns null instead of dropping the row. The layout and
				// design joins go through ellano_widgets, so configpageurl and htmlurl follow the
				// linked widget's layout and design, not the detail widget's own widgetlayoutid
				// and widgetdesignid columns.
				return new Select("ellano_detailwidgets").Columns(columns).LeftOuterJoin("ellano_widgets",Exp.EqColumns("ellano_detailwidgets.widgetid", "ellano_widgets.widgetid")).LeftOuterJoin("ellano_widgetlayouts",Exp.EqColumns("ellano_widgets.widgetlayoutid", "ellano_widgetlayouts.widgetlayoutid")).LeftOuterJoin("ellano_widgetdesigns",Exp.EqColumns("ellano_widgets.widgetdesignid", "ellano_widgetdesigns.widgetdesignid")).LeftOuterJoin("ellanoanalytics_reports",Exp.EqColumns("ellano_detailwidgets.reportid", "ellanoanalytics_reports.reportid")); 			
		} 
		
		public SortList GetDefaultSort()
		{
			// The rows are ordered by the uniqueid column.
			SortList sortList = new SortList();
			
		/*Start*/

		sortList.Add(new Sort("uniqueid", SortOrder.Asc));

		/*End*/
			return sortList;
		}


	public enum Property
		{
			WidgetLayoutId,
			UniqueId,
			DetailWidgetId,
			DesignUniqueId,
			LayoutUniqueId,
			WidgetId
		}
	} 
}
