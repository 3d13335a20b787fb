/*
 * Describes one widget placed on a portlet, together with the design and layout data needed to
 * render it. GetQuery nests two selects. The inner one joins ellano_portlets,
 * ellano_portletwidgets and ellano_widgets under the alias subquery. The outer one joins widget
 * layouts to designs and right-outer-joins that pair onto subquery by widgetdesignid. The widget
 * URL falls back to the design's HTML URL. Default ordering is RowIndex ascending.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Enums;
using Ellano.Platform.Utilities;

namespace Ellano.Platform.Navigation.Infos
{
	public class PortletWidget : BaseInfo, IInfo
	{
        #region Persistent Properties

		public long PortletWidgetId {get; set;}
		public long PortletWidgetSettingId {get; set;}

		public long PortletId {get; set;}		
		public string PortletName { get; set; }

		public int PortletIndex { get; set; }
		public long WidgetId {get; set;}
		public string WidgetName {get; set;}
		public string WidgetUrl {get; set;}

		public int Width { get; set; }
		public string IconName {get; set;}

	    public string UniqueId { get; set; }

		public int RowIndex {get; set;}
		/// <summary>
		/// Gets or sets the installed app id.
		/// </summary>
		/// <value>The installed app id.</value>
		public long InstalledAppId { get; set; }
		public long WidgetDesignId { get; set; }
		public string Roles { get; set; }
		public bool ViewAll { get; set; }		
		public string ConfigPageUrl { get; set; }
		public string HtmlUrl { get; set; }
		public string WidgetLayoutName { get; set; }

		public string JsPath { get; set; }
		public string Js { get; set; }

		public string DisplayText { get; set; }
		public string IsFilterable { get; set; }
		public long ReportId { get; set; }
		/// <summary>
		/// WidgetSettings and PortletWidgetSettingId are not among the selected columns.
		/// WidgetDesignId is selected only inside the subquery for the join, not in the outer list.
		/// These stay at their defaults unless a caller sets them.
		/// </summary>
		public List<WidgetSetting> WidgetSettings { get; set; }
		public string Parameter { get; set; }

		public int Height { get; set; }
		public int X { get; set; }
		public int Y { get; set; }
		public string StaticJsPath { get; set; }
		public bool ViewAllStages { get; set; }

		#endregion

		public enum Property 
		{ 
			PortletWidgetId,
			PortletId,
			WidgetId,
			width,
			RowIndex,
			StatusName,
			StatusId,
			ViewAll,
			InstalledAppId,
			height, x, y
		}

		public string __TableName {
			get { return "vw_EllanoNavigation_PortletWidgetInfo"; }
		}

		public override Select GetQuery()
		{
			// Every subquery.* name here must also be in the inner columns list, since the alias
			// exposes only what the inner select returns. The CASE keeps the widget's own URL
			// unless it is null or empty text. If widgeturl is '' and a design matched, the
			// design's htmlurl is returned. If widgeturl is set, it is returned unchanged. An
			// empty widgeturl with no matched design returns null.
			string[] subColumns =  { "subquery.portletid", "subquery.portletname", "subquery.portletindex", "subquery.installedappid", "subquery.roles", "subquery.tenantid", "subquery.rowindex", "subquery.widgetid", "subquery.widgetname", "subquery.iconname", "subquery.width", "subquery.statusid", "subquery.uniqueid", "subquery.portletwidgetid", "subquery.ismandatory", "subquery.viewall", "subquery.thumbimgurl", "subquery.imageurl",
				"ellano_widgetdesigns.widgetdesignname", "ellano_widgetdesigns.htmlurl", "ellano_widgetlayouts.widgetlayoutname", "ellano_widgetlayouts.configpageurl",
				"CASE WHEN subquery.widgeturl IS NULL OR subquery.widgeturl = ''::text THEN ellano_widgetdesigns.htmlurl ELSE subquery.widgeturl END AS widgeturl",
				"ellano_widgetdesigns.jspath", "ellano_widgetdesigns.js", "subquery.displaytext","subquery.isfilterable","subquery.reportid","subquery.height","subquery.x","subquery.y","subquery.parameter","subquery.staticjspath",
				"subquery.viewallstages"};

			// widgetdesignid is selected here only so the outer join can match designs. Both inner
			// joins are inner, so only portlets with at least one link to an existing widget
			// produce rows, one row per portlet-widget link.
			string[] columns = {"ellano_portletwidgets.portletid", "ellano_widgets.widgetdesignid", "ellano_portlets.portletindex", "ellano_portlets.portletname", "ellano_portlets.installedappid", "ellano_portlets.roles", "ellano_portlets.tenantid", "ellano_portletwidgets.rowindex", "ellano_widgets.widgetid", "ellano_widgets.widgeturl", "ellano_widgets.widgetname", "ellano_widgets.iconname", "ellano_widgets.width", "ellano_widgets.statusid", "ellano_widgets.uniqueid", "ellano_portletwidgets.portletwidgetid", "ellano_widgets.ismandatory", "ellano_portletwidgets.viewall", "ellano_widgets.thumbimgurl", "ellano_widgets.imageurl",
				"ellano_portletwidgets.displaytext","ellano_widgets.isfilterable","ellano_widgets.reportid","ellano_widgets.height","ellano_widgets.x","ellano_widgets.y","ellano_widgets.parameter",
				"ellano_widgets.staticjspath","ellano_widgets.viewallstages"};

			// Layouts are inner-joined to designs, and that pair is right-outer-joined to
			// subquery, so every subquery row survives. A widget whose design, or the design's
			// layout, has no match gets null design and layout columns.
			return new Select("ellano_widgetlayouts").Columns(subColumns)
				.InnerJoin("ellano_widgetdesigns", Exp.EqColumns("ellano_widgetlayouts.widgetlayoutid", "ellano_widgetdesigns.widgetlayoutid"))
				.RightOuterJoin(new Select("ellano_portlets")
									.Columns(columns)
									.InnerJoin("ellano_portletwidgets", Exp.EqColumns("ellano_portlets.portletid", "ellano_portletwidgets.portletid"))
									.InnerJoin("ellano_widgets", Exp.EqColumns("ellano_portletwidgets.widgetid", "ellano_widgets.widgetid")), "subquery", Exp.EqColumns("ellano_widgetdesigns.widgetdesignid", "subquery.widgetdesignid"));
		}

		public SortList GetDefaultSort()
		{
			SortList sort = new SortList();
			// RowIndex ascending orders the placed widgets by their row position.
			sort.Add(new Sort(PortletWidget.Property.RowIndex.ToString(), SortOrder.Ascending));

			return sort;
		}

		public PortletWidget()
		{
		}
	}
}
