/*
 * Describes one KPI widget and builds the SQL that loads it. GetQuery nests a subquery that starts
 * from ellano_kpiwidgets and adds widget and design columns. It then joins that subquery to
 * reports, widget layouts and a second copy of the reports table for the linked report. The outer
 * column list reads mostly through the subquery alias, so the two column arrays must stay in step.
 * GetDefaultSort orders results by kpiwidgetid, a column the outer query projects.
 */
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Infos
{
    public class KPI : BaseInfo, IInfo
    {
        #region Enumerations

        /// <summary>
        /// The new modifier hides the Property enum inherited from BaseInfo, so KPI.Property
        /// resolves to this list and not the base one.
        /// </summary>
        new public enum Property
        {
            WidgetLayoutId,
            UniqueId,
            KPIWidgetId,
            WidgetId,
            KPIProviderId
        }

        #endregion

        #region Common Properties

        public long KPIWidgetId
        { get; set; }

        public string Title
        { get; set; }

        public long WidgetLayoutId
        { get; set; }

        public long WidgetDesignId
        { get; set; }

        public string ApiMethod
        { get; set; }

        public long WidgetId
        { get; set; }

        public string WidgetName
        { get; set; }

        public string ConfigPageUrl
        { get; set; }

        public string WidgetUrl
        { get; set; }


        public string HtmlUrl
        { get; set; }

        public string ReportName
        { get; set; }

        public long ReportId
        { get; set; }

        public string Class
        { get; set; }


        public string Parameter
        { get; set; }

        public string LinkUrl
        { get; set; }

        public string IsFiltarable
        { get; set; }

        public string Color { get; set; }

        public string Icon { get; set; }

        public string WidgetVersionGuid { get; set; }

        public long QueryTypeId
        { get; set; }

        public string Selected_Columns { get; set; }

        public string Selected_Columns_Labels { get; set; }

        public string KpiHeight { get; set; }

        public string KpiSetting { get; set; }

        public string CssProperty { get; set; }

        public bool IsMaximize { get; set; }

        public long LinkReportId { get; set; }
        public string PortletWidgetCss { get; set; }

        public long PortletWidgetHeight { get; set; }

        public string Js { get; set; }

        public string StaticJsPath { get; set; }

        public string CustomHtml { get; set; }
        /// <summary>
        /// Read from ellanoanalytics_reports.DateFilterApplied, which the query yields as null when
        /// no report matches the widget's reportid.
        /// </summary>
        public bool DateFilterApplied
        {
            get; set;
        }

        #endregion

        #region IInfo Interface

        public string __TableName => "vw_ellano_kpiwidgetsinfo";

        public override Select GetQuery()
        {


            // This is the outer projection. Every subquery.* entry must also appear in
            // selectSubQueryParams, or the outer select names a column the subquery never exposes.
            // configpageurl and both reportname columns come from tables joined outside the
            // subquery. The linked report's name is aliased linkreportname so it does not clash
            // with the main reportname.
            string[] selectedWidgetColumns = new string[] {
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
                "subquery.kpisetting",
                "subquery.js",
                "subquery.staticjspath",
                "subquery.customhtml",
                "ellanoanalytics_reports.DateFilterApplied"
            };

            // This is the inner projection over ellano_kpiwidgets, ellano_widgets and
            // ellano_widgetdesigns. Each column comes out under its bare name, such as title or
            // js, which is how the outer list reaches it as subquery.title or subquery.js.
            string[] selectSubQueryParams = new string[] {  "ellano_kpiwidgets.kpiwidgetid",
                "ellano_kpiwidgets.title",
                "ellano_kpiwidgets.widgetlayoutid",
                "ellano_kpiwidgets.widgetdesignid",
                "ellano_widgetdesigns.htmlurl",
                "ellano_widgetdesigns.js",
                "ellano_widgets.widgetid",
                "ellano_widgets.widgetname",
                "ellano_widgets.staticjspath",
                "ellano_widgets.customhtml",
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
               "ellano_kpiwidgets.selected_columns_labels" ,
               "ellano_kpiwidgets.kpiheight" ,
               "ellano_kpiwidgets.kpisetting"
            };




            // Join condition for ellano_widgetlayouts: it matches the subquery's widgetlayoutid to
            // the layout row so configpageurl can be read.
            Exp exp = Exp.EqColumns("subquery.widgetlayoutid", "ellano_widgetlayouts.widgetlayoutid")
                    & Exp.EqColumns("subquery.widgetlayoutid", "ellano_widgetlayouts.widgetlayoutid");

            // Widgets right-joined to kpiwidgets keep every KPI widget even without a widget row,
            // and designs are left-joined on top. Reports are then right-joined to that subquery
            // on reportid. A KPI widget with reportid 7 and no report 7 therefore still returns,
            // with reportname and DateFilterApplied null. Layouts and the linked report (alias
            // tbl_linkreport, matched on linkreportid) are left-joined, so they add columns
            // without removing widget rows.
            return new Select("ellanoanalytics_reports")
                   .Columns(selectedWidgetColumns)
                   .RightOuterJoin(new Select("ellano_widgets")
                   .Columns(selectSubQueryParams)
                   .RightOuterJoin("ellano_kpiwidgets", Exp.EqColumns("ellano_widgets.widgetid", "ellano_kpiwidgets.widgetid"))
                   .LeftOuterJoin("ellano_widgetdesigns", Exp.EqColumns("ellano_kpiwidgets.widgetdesignid", "ellano_widgetdesigns.widgetdesignid")), "subquery"
                   , Exp.EqColumns("ellanoanalytics_reports.reportid", "subquery.reportid"))
                   .LeftOuterJoin("ellano_widgetlayouts", exp).LeftOuterJoin("ellanoanalytics_reports tbl_linkreport", Exp.EqColumns("subquery.linkreportid", "tbl_linkreport.reportid"));
        }
        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();

            // Sorts ascending on the lowercase column name the query projects, not on a Property
            // enum member, so the lowest kpiwidgetid comes first.
            sortList.Add(new Sort("kpiwidgetid", SortOrder.Ascending));

            return sortList;
        }

        #endregion
    }
}
