/*
 * Maps one widget placed on a portlet, combining the placement (row, size, position, collapse
 * state, css), the widget's own definition and, when one exists, its design and layout. GetQuery
 * builds this in two stages. An inner select joins portlets, portlet-widget placements and
 * widgets. The outer select right-joins that result onto layouts joined with designs, so each
 * placement survives even without a design. The default sort is RowIndex ascending.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using System.Collections.Generic;
using Ellano.Platform.Data;


namespace Ellano.Platform.Themes.Infos
{
    #region Entity Class

    public class PortletWidget : BaseInfo, IInfo
    {
        #region Constructors

        public PortletWidget()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Member names are case-sensitive, so width, height, x and y here differ in case from the
        /// Width, Height, X and Y properties, and their ToString text is lower-case.
        /// </summary>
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
            height,
            x,
            y,
            StructureDesignId,
            StrctWidgetIndex,
            PortletWidgetHeight,
            IsCollapse,

        };

        public long PortletWidgetId { get; set; }

        public long PortletWidgetSettingId { get; set; }

        public long PortletId { get; set; }

        public string PortletName { get; set; }

        /// <summary>
        /// PortletIndex comes from the portlet row and is shared by every widget on that portlet,
        /// whereas RowIndex belongs to each placement.
        /// </summary>
        public int PortletIndex { get; set; }

        public long WidgetId { get; set; }

        public int WidgetTypeId { get; set; }

        public string WidgetName { get; set; }

        public string WidgetUrl { get; set; }

        public int Width { get; set; }

        public string IconName { get; set; }

        public string UniqueId { get; set; }

        public int RowIndex { get; set; }

        public long InstalledAppId { get; set; }

        public long WidgetDesignId { get; set; }

        /// <summary>
        /// Read from ellano_portlets.roles, so all widgets on one portlet carry the same value.
        /// </summary>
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

        public List<WidgetSetting> WidgetSettings { get; set; }

        public string Parameter { get; set; }

        public int Height { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public bool ViewAllStages { get; set; }

        public string CssProperty { get; set; }

        public long StructureDesignId { get; set; }

        public long DropOrderIndex { get; set; }

        public long StrctWidgetIndex { get; set; }

        public long PortletWidgetHeight { get; set; }

        public bool IsCollapse { get; set; }

        public string PortletWidgetCss { get; set; }

        public string StaticJsPath { get; set; }

        public string CustomHtml { get; set; }

        #endregion

        #region IInfo Properties

        public string __TableName
        {
            get
            {
                return "vw_EllanoNavigation_PortletWidgetInfo";
            }
        }
        #endregion

        public override Select GetQuery()
        {
            // Inner select columns. widgetdesignid is selected only so the outer join can match
            // designs, and widgeturl feeds the CASE in the outer list. statusid and width come
            // from ellano_widgets, while rowindex, viewall, displaytext and the structure, height,
            // collapse and css settings come from the placement row in ellano_portletwidgets.
            string[] columns1 = {
                "ellano_portletwidgets.portletid",
                "ellano_widgets.widgetdesignid",
                "ellano_portlets.portletindex",
                "ellano_portlets.portletname",
                "ellano_portlets.installedappid",
                "ellano_portlets.roles",
                "ellano_portlets.tenantid",
                "ellano_portletwidgets.rowindex",
                "ellano_widgets.widgetid",
                "ellano_widgets.widgeturl",
                "ellano_widgets.widgetname",
                "ellano_widgets.iconname",
                "ellano_widgets.width",
                "ellano_widgets.statusid",
                "ellano_widgets.uniqueid",
                "ellano_portletwidgets.portletwidgetid",
                "ellano_widgets.ismandatory",
                "ellano_portletwidgets.viewall",
                "ellano_widgets.thumbimgurl",
                "ellano_widgets.imageurl",
                "ellano_portletwidgets.displaytext",
                "ellano_widgets.isfilterable",
                "ellano_widgets.reportid",
                "ellano_widgets.height",
                "ellano_widgets.x",
                "ellano_widgets.y",
                "ellano_widgets.parameter",
                "ellano_widgets.staticjspath",
                "ellano_widgets.viewallstages",
                "ellano_portletwidgets.structuredesignid",
                "ellano_portletwidgets.strctwidgetindex",
                "ellano_portletwidgets.portletwidgetheight",
                "ellano_portletwidgets.iscollapse",
                "ellano_portletwidgets.portletwidgetcss",
                "ellano_widgets.cssproperty",
                "ellano_widgets.widgettypeid",
                "ellano_widgets.customhtml"
            };

            // Outer columns read the inner select through the alias subquery and add design and
            // layout fields, so a column added to the inner list is returned only once it is also
            // listed here. The CASE entry keeps the widget's own url unless it is NULL or empty,
            // in which case it takes the design's htmlurl. A widget with widgeturl '' and a design
            // whose htmlurl is 'w.html' returns 'w.html', while one with no matching design gets
            // NULL. The ''::text cast is PostgreSQL syntax.
            string[] columns = {
                                   "subquery.portletid",
                                   "subquery.portletname",
                                   "subquery.portletindex",
                                   "subquery.installedappid",
                                   "subquery.roles",
                                   "subquery.tenantid",
                                   "subquery.rowindex",
                                   "subquery.widgetid",
                                   "subquery.widgetname",
                                   "subquery.iconname",
                                   "subquery.width",
                                   "subquery.statusid",
                                   "subquery.uniqueid",
                                   "subquery.portletwidgetid",
                                   "subquery.ismandatory",
                                   "subquery.viewall",
                                   "subquery.thumbimgurl",
                                   "subquery.imageurl",
                                   "ellano_widgetdesigns.widgetdesignname",
                                   "ellano_widgetdesigns.htmlurl",
                                   "ellano_widgetlayouts.widgetlayoutname",
                                   "ellano_widgetlayouts.configpageurl",
                                   "CASE WHEN subquery.widgeturl IS NULL OR subquery.widgeturl = ''::text THEN ellano_widgetdesigns.htmlurl ELSE subquery.widgeturl END AS widgeturl",
                                    "ellano_widgetdesigns.jspath",
                                    "ellano_widgetdesigns.js",
                                   "subquery.displaytext",
                                   "subquery.isfilterable",
                                   "subquery.reportid",
                                   "subquery.height",
                                   "subquery.x",
                                   "subquery.iscollapse",
                                   "subquery.portletwidgetheight",
                                   "subquery.portletwidgetcss",
                                   "subquery.y",
                                   "subquery.parameter",
                                   "subquery.staticjspath",
                                   "subquery.viewallstages",
                                   "subquery.structuredesignid",
                                   "subquery.strctwidgetindex",
                                   "subquery.cssproperty",
                                   "subquery.widgettypeid",
                                   "subquery.customhtml"
                                   };

            // Layouts are inner-joined to designs on widgetlayoutid, then that pair is
            // right-outer-joined to the subquery on widgetdesignid. The right join keeps every
            // placement row. A widget whose design id matches no design, or whose design has no
            // layout, still appears, with the design and layout columns NULL. Changing this to an
            // inner join would drop such widgets from the result.
            Select qry =
                new Select("ellano_widgetlayouts").
                    Columns(columns).InnerJoin("ellano_widgetdesigns",
                                      Exp.EqColumns("ellano_widgetlayouts.widgetlayoutid",
                                                    "ellano_widgetdesigns.widgetlayoutid")).
                    RightOuterJoin(new Select("ellano_portlets").
                        Columns(columns1).
                      InnerJoin("ellano_portletwidgets", Exp.EqColumns("ellano_portlets.portletid", "ellano_portletwidgets.portletid"))
                      .InnerJoin("ellano_widgets", Exp.EqColumns("ellano_portletwidgets.widgetid", "ellano_widgets.widgetid")),
                       "subquery",
                        Exp.EqColumns("ellano_widgetdesigns.widgetdesignid", "subquery.widgetdesignid")
                       );
            return qry;
        }

        public SortList GetDefaultSort()
        {
            SortList sl = new SortList();
            // RowIndex is the placement's rowindex from ellano_portletwidgets, so widgets come
            // back in their row order.
            sl.Add(new Sort("RowIndex", SortOrder.Ascending));

            return sl;
        }
    }
    #endregion
}
