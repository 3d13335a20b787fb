/*
 * Links a report to a widget. GetQuery reads ellano_reportwidgets and left-outer-joins the widgets
 * and widget-design tables, so each report-widget row appears even when its widget or design is
 * missing. Default ordering is the literal key "ReportWidgetId" ascending.
 */
using System;
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Enums;
using Ellano.Platform.Utilities;
using Ellano.Helpers.JsonHelper;

namespace Ellano.Platform.Navigation.Infos
{
	[Serializable]
	public class ReportWidget: BaseInfo, IInfo
	{
        #region Persistent Properties
		public long ReportWidgetId {get; set;}

		public long WidgetId {get; set;}

		public long PortletId {get; set;}

		public long ReportId {get; set;}

		public string ReportName {get; set;}

		public string StaticFilter { get; set; }

		public string WidgetGuid {get; set;}

		public int ReportTypeId {get; set;}

		public long DataListId {get; set;}

		public string JsPath { get; set; }

		public long WidgetLayoutId { get; set; }

		public string WidgetName {get; set;}

		public string WidgetDesignName {get; set;}
		#endregion

		public enum Property 
		{ 
			PortletWidgetId,
			PortletId,
			WidgetId,
		}

		public string __TableName {
			get { return "vw_ellano_reportwidgetinfo"; }
		}

		public SortList GetDefaultSort()
		{
			SortList sort = new SortList();
			sort.Add(new Sort("ReportWidgetId", SortOrder.Ascending));

			return sort;
		}

		public override Select GetQuery()
		{
			// Two columns are aliased to match property names: ellano_widgets.versionguid becomes
			// widgetguid and ellano_widgets.js becomes jspath, matching WidgetGuid and JsPath.
			// Without the aliases, they would come back as versionguid and js.
			string[] columns = {"ellano_reportwidgets.reportwidgetid", "ellano_reportwidgets.widgetid", "ellano_reportwidgets.reportid", "ellano_reportwidgets.versionguid", 
				"ellano_widgets.versionguid AS widgetguid", "ellano_widgets.widgetname", "ellano_widgets.js AS jspath", "ellano_widgetdesigns.widgetdesignname" };
			
			// The design join keys on ellano_widgets.widgetdesignid, so when no widget matches,
			// widgetdesignname is null as well.
			return new Select("ellano_reportwidgets")
				.Columns(columns)
				.LeftOuterJoin("ellano_widgets", Exp.EqColumns("ellano_reportwidgets.widgetid", "ellano_widgets.widgetid"))
				.LeftOuterJoin("ellano_widgetdesigns", Exp.EqColumns("ellano_widgetdesigns.widgetdesignid", "ellano_widgets.widgetdesignid"));
		}

		public ReportWidget()
		{
		}
	}
}
