/*
 * Carries a calendar viewer's settings as plain auto-properties with no logic. It holds the
 * viewer's id and names, column names kept as strings, and the numeric ReportId it belongs to.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Providers
{
    public class CalendarView : BaseProvider
    {
        public long CalendarViewId { get; set; }
        public string CalendarName { get; set; }
        public string DisplayName { get; set; }
        public string FromDateColumn { get; set; }
        public string ToDateColumn { get; set; }
        public string ValueColumn { get; set; }
        public string TextColumn { get; set; }
        public long ReportId { get; set; }
        public int DisplayModeTypeId { get; set; }

        public bool ViewAll { get; set; }
    }
}
