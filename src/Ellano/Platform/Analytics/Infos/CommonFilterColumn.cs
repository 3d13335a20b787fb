/*
 * Maps a common filter onto one widget column: each row names the widget, the mapped column, an
 * ExpOptId and an order index. GetQuery joins the parent filter, so CommonFilterId and PortletId
 * come from ellanoanalytics_commonfilters. GetDefaultSort returns rows in ascending id order.
 */
namespace Ellano.Platform.Analytics.Infos
{
    using System;
    using Ellano.Data.Enums;
    using Ellano.Data.Expressions;
    using Ellano.Data.Sorting;
    using Ellano.Platform.Data;

    [Serializable]
    public class CommonFilterColumn : BaseInfo,IInfo
    {
        #region Get Properties

        public long CommonFilterColumnId { get; set; }
        public long CommonFilterId { get; set; }
        public long WidgetId { get; set; }
        public string MappedColumn { get; set; }
        public int ExpOptId { get; set; }
        public long PortletId { get; set; }
        public int Index { get; set; }

        #endregion
        
        public string __TableName => "";

        public enum Property
        {
            CommonFilterColumnId,
            CommonFilterId,
            WidgetId,
            MappedColumn,
            PortletId
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            #region Columns
            // PortletId is read from the parent filter row, not from the column row. So it is
            // always the portlet of the filter that this column belongs to.
            string[] columns = new[]
            {
                "ellanoanalytics_commonfiltercolumns.commonfiltercolumnid",
                "ellanoanalytics_commonfilters.commonfilterid",
                "ellanoanalytics_commonfiltercolumns.widgetid",
                "ellanoanalytics_commonfiltercolumns.mappedcolumn",
                "ellanoanalytics_commonfiltercolumns.expoptid",
                "ellanoanalytics_commonfilters.portletid",
            "ellanoanalytics_commonfiltercolumns.index",
            };
            #endregion
            // The inner join leaves out any column whose commonfilterid has no filter row. The
            // left outer join to ellano_widgets keeps rows even when widgetid matches no widget.
            return new Ellano.Data.Sql.Select("ellanoanalytics_commonfiltercolumns")
                .Columns(columns)
                .InnerJoin("ellanoanalytics_commonfilters",
                    Exp.EqColumns("ellanoanalytics_commonfilters.commonfilterid",
                        "ellanoanalytics_commonfiltercolumns.commonfilterid"))
                .LeftOuterJoin("ellano_widgets", Exp.EqColumns("ellano_widgets.widgetid",
                "ellanoanalytics_commonfiltercolumns.widgetid"));
        }
                
		/// <summary>
		/// Sorts ascending on CommonFilterColumnId, using a list built new on each call.
		/// </summary>
		public SortList GetDefaultSort() 
        {
			var defaultSortInfo = new SortList();
			defaultSortInfo.Add(new Sort("CommonFilterColumnId", SortOrder.Asc));

            return defaultSortInfo;
		}
    }
}
