/*
 * Maps a detail widget onto ellano_detailwidgets. Left outer joins pull in the widget it uses,
 * that widget's layout and design, and the analytics report it points to. The select adds the
 * widget name and URLs, script, CSS and report name to the detail widget's own columns, so one row
 * carries what a detail view needs. Rows are ordered by uniqueid. DetailsWidgetProperties is not
 * part of the query.
 */
using System;
using System.Collections.Generic;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Infos
{
    [Serializable()]
    public class DetailsWidget : Ellano.Platform.Data.BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            WidgetLayoutId,
            UniqueId,
            DetailWidgetId,
            DesignUniqueId,
            LayoutUniqueId,
            WidgetId
        }

        public long DetailWidgetId { get; set; }

        public string DesignUniqueId { get; set; }
        public string Title { get; set; }
        public string UniqueId { get; set; }
        public string LayoutUniqueId { get; set; }

        /// <summary>
        /// Read from ellano_detailwidgets.widgetlayoutid. The layout join instead uses the widget's
        /// own widgetlayoutid, so ConfigPageUrl follows the widget's layout, not this value.
        /// </summary>
        public long WidgetLayoutId { get; set; }

        /// <summary>
        /// Read from ellano_detailwidgets.widgetdesignid. The design join uses the widget's own
        /// widgetdesignid, so HtmlUrl follows the widget's design, not this value.
        /// </summary>
        public long WidgetDesignId { get; set; }

        public string LinkUrl { get; set; }
        public string ApiMethod { get; set; }
        public string HTML { get; set; }

        public long WidgetId { get; set; }

        public string WidgetName { get; set; }

        public string ConfigPageUrl { get; set; }

        public string WidgetUrl { get; set; }
        public string HtmlUrl { get; set; }

        public string APIParameters { get; set; }

        public long ReportId { get; set; }
        public string ReportName { get; set; }

        public string Parameters { get; set; }

        public string Js { get; set; }
        public string Icon { get; set; }

        /// <summary>
        /// Filled from ellano_widgets.versionguid through the widgetversionguid alias. The alias
        /// keeps it apart from the detail widget's own versionguid column in the same row.
        /// </summary>
        public string WidgetVersionGuid { get; set; }

        /// <summary>
        /// QueryTypeId is not in GetQuery's select list, and neither are DataListGroupBy,
        /// DataListOrderBy, UniqueName or APIParameters. Rows read by that query leave these at
        /// their defaults.
        /// </summary>
        public long QueryTypeId { get; set; }

        public string DataListGroupBy { get; set; }

        public string DataListOrderBy { get; set; }

        public string CssProperty { get; set; }

        public string UniqueName { get; set; }

        public List<DetailsWidgetProperty> DetailsWidgetProperties { get; set; }

        /// <summary>
        /// Names a view, while GetQuery builds its own joins over the base tables.
        /// </summary>
        public string __TableName
        {
            get { return "vw_ellano_detailswidgetinfo"; }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            // Columns from the joined tables keep their bare names, such as widgetname, htmlurl
            // and reportname, so they land on the matching properties. ConfigPageUrl comes from
            // the layouts, HtmlUrl from the designs, WidgetUrl, Js and CssProperty from the
            // widget, and Icon and LinkUrl from the detail widget itself.
            string[] columns = new string[] { "ellano_detailwidgets.detailwidgetid"
                                ,"ellano_detailwidgets.title"
                                ,"ellano_detailwidgets.designuniqueid"
                                ,"ellano_detailwidgets.uniqueid"
                                ,"ellano_detailwidgets.layoutuniqueid"
                                ,"ellano_detailwidgets.widgetlayoutid"
                                ,"ellano_detailwidgets.widgetdesignid"
                                ,"ellano_detailwidgets.apimethod"
                                ,"ellano_detailwidgets.html"
                                ,"ellano_detailwidgets.versionguid"
                                ,"ellano_detailwidgets.createddate"
                                ,"ellano_detailwidgets.createdby"
                                ,"ellano_detailwidgets.lastupdateddate"
                                ,"ellano_detailwidgets.lastupdatedby"
                                ,"ellano_detailwidgets.latid"
                                ,"ellano_detailwidgets.lngid"
                                ,"ellano_detailwidgets.sourceid"
                                ,"ellano_detailwidgets.ownerid"
                                ,"ellano_detailwidgets.remoteid"
                                ,"ellano_detailwidgets.tenantid"
                                ,"ellano_widgets.widgetid"
                                ,"ellano_widgets.widgetname"
                                ,"ellano_widgetlayouts.configpageurl"
                                ,"ellano_widgets.widgeturl"
                                ,"ellano_widgetdesigns.htmlurl"
                                ,"ellano_detailwidgets.parameters"
                                ,"ellano_detailwidgets.linkurl"
                                ,"ellano_detailwidgets.reportid"
                                ,"ellanoanalytics_reports.reportname"
                                ,"ellano_widgets.js"
                                ,"ellano_detailwidgets.icon"
                                ,"ellano_widgets.versionguid AS widgetversionguid"
                                ,"ellano_widgets.cssproperty"
                                };

            // Left outer joins keep a detail widget even when it has no widget or report. Layout
            // and design are joined through the widget's columns, so if no widget row matches, the
            // widget, layout and design fields all come back null. If no report matches, only
            // reportname is null.
            return new Ellano.Data.Sql.Select("ellano_detailwidgets")
                                        .Columns(columns)
                                        .LeftOuterJoin("ellano_widgets", Exp.EqColumns("ellano_detailwidgets.widgetid", "ellano_widgets.widgetid"))
                                        .LeftOuterJoin("ellano_widgetlayouts", Exp.EqColumns("ellano_widgets.widgetlayoutid", "ellano_widgetlayouts.widgetlayoutid"))
                                        .LeftOuterJoin("ellano_widgetdesigns", Exp.EqColumns("ellano_widgets.widgetdesignid", "ellano_widgetdesigns.widgetdesignid"))
                                        .LeftOuterJoin("ellanoanalytics_reports", Exp.EqColumns("ellano_detailwidgets.reportid", "ellanoanalytics_reports.reportid"))
                                        ;
        }

        /// <summary>
        /// uniqueid is text, so the order is by string comparison: "10" sorts before "9".
        /// </summary>
        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            SortList sorts = new SortList();
            sorts.Add(new Ellano.Data.Sorting.Sort("uniqueid"));
            return sorts;
        }
    }
}
