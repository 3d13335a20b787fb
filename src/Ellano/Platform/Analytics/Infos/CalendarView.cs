/*
 * Describes one calendar view tied to a report through ReportId, naming the columns that give the
 * from date, the to date, the value and the text. GetQuery reads every column of the calendar view
 * table and adds no condition. GetDefaultSort orders by calendar name.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Infos
{
    /// <summary>
    /// Calendar view of a report; rows are read straight from ellanoanalytics_calendarview with
    /// every column.
    /// </summary>
    public class CalendarView : BaseInfo,IInfo
    {
        #region Get Properties

        public long CalendarViewId { get; set; }
        public string CalendarName { get; set; }
        public string DisplayName { get; set; }
        public string FromDateColumn { get; set; }
        public string ToDateColumn { get; set; }
        public string ValueColumn { get; set; }
        public string TextColumn { get; set; }
        public long ReportId { get; set; }
        public int DisplayModeTypeId {get;set;}
        public bool ViewAll {get;set;} 

        #endregion
        
        /// <summary>
        /// This is the same table literal that GetQuery selects from, so a rename must change both.
        /// </summary>
        public string __TableName => "ellanoanalytics_calendarview";
        
        public enum Property
        {
            CalendarViewId,
            CalendarName,
            FromDate,
            ToDate,
            DateColumn,
            ValueColumn,
            ReportId,
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanoanalytics_calendarview")
                .AllColumns();
        }

		/// <summary>
		/// Builds a new SortList on every call, with one entry on calendarname, so a caller can add
		/// to it without changing what later calls get.
		/// </summary>
		public SortList GetDefaultSort() 
        {
			SortList defaultSortInfo = new SortList();
			defaultSortInfo.Add(new Sort("calendarname", SortOrder.None));

            return defaultSortInfo;
		}
    }
}
