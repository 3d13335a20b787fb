/*
 * Describes one row that links a report to a widget, and builds the select that reads it. GetQuery
 * starts from ellano_reportwidgets, left-joins ellano_widgets on widgetid, and then left-joins
 * ellano_widgetdesigns on that widget's widgetdesignid. Each link row therefore appears once for
 * each matching widget and design, or once with null widget and design columns when nothing
 * matches. GetDefaultSort orders by ReportWidgetId ascending, and __TableName names a view rather
 * than the base tables the query reads.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using System;
using Ellano.Platform.Data;


namespace Ellano.Platform.Themes.Infos
{
    #region Entity Class

    /// <summary>
    /// Links a report to a widget, with the widget's guid, script path, CSS and design name joined
    /// in.
    /// </summary>
    [Serializable]
    public class ReportWidget : BaseInfo, IInfo
    {
        #region Constructors

        public ReportWidget()
        {
        }

        #endregion

        public enum Property { PortletWidgetId, PortletId, WidgetId, ReportId }

        #region Properties

        /// <summary>
        /// The key of the link row, read from ellano_reportwidgets.reportwidgetid.
        /// </summary>
        public long ReportWidgetId { get; set; }

        public long WidgetId { get; set; }

        public long PortletId { get; set; }

        public long ReportId { get; set; }

        public string ReportName { get; set; }

        public string StaticFilter { get; set; }

        /// <summary>
        /// Filled through the alias widgetguid from ellano_widgets.versionguid, not from the link
        /// row's own versionguid column, and null when the widget row is missing.
        /// </summary>
        public string WidgetGuid { get; set; }

        public int ReportTypeId { get; set; }

        public long DataListId { get; set; }

        /// <summary>
        /// Read from ellano_widgets.js under the alias jspath.
        /// </summary>
        public string JsPath { get; set; }

        public long WidgetLayoutId { get; set; }

        public string WidgetName { get; set; }

        /// <summary>
        /// Reached through both left joins, so it is null when either the widget row or its design
        /// row is missing.
        /// </summary>
        public string WidgetDesignName { get; set; }

        public string CssProperty { get; set; }

        #endregion

        #region IInfo Properties

        public string __TableName
        {
            get
            {
                return "vw_ellano_reportwidgetinfo";
            }
        }
        #endregion

        public SortList GetDefaultSort()
        {
            SortList sl = new SortList();
            // A single ascending sort on the link row's own key.
            sl.Add(new Sort("ReportWidgetId", SortOrder.Ascending));
            return sl;
        }

        /// <summary>
        /// Left outer joins keep a report link whose widget or design is missing, with those
        /// columns null.
        /// </summary>
        public override Select GetQuery()
        {
            // The aliases let the columns fill properties of other names: versionguid becomes
            // WidgetGuid and js becomes JsPath.
            string[] columns = {
                                   "ellano_reportwidgets.reportwidgetid",
                                   "ellano_reportwidgets.widgetid",
                                   "ellano_reportwidgets.reportid",
                                   "ellano_reportwidgets.versionguid",
                                   "ellano_widgets.versionguid AS widgetguid",
                                   "ellano_widgets.widgetname",
                                   "ellano_widgets.js AS jspath",
                                   "ellano_widgets.cssproperty",
                                   "ellano_widgetdesigns.widgetdesignname",
                               };

            // The design join's condition uses ellano_widgets.widgetdesignid, so it must come
            // after the widgets join that brings that table into the query.
            Select qry =
                new Select("ellano_reportwidgets").
                    Columns(columns).
                    LeftOuterJoin("ellano_widgets", Exp.EqColumns("ellano_reportwidgets.widgetid", "ellano_widgets.widgetid")).
                    LeftOuterJoin("ellano_widgetdesigns", Exp.EqColumns("ellano_widgetdesigns.widgetdesignid", "ellano_widgets.widgetdesignid"));

            return qry;
        }

    }
    #endregion
}
