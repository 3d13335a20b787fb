/*
 * Ties a report, with its name, group and data list, to a widget.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Navigation.Requests
{
    public class ReportWidget : BaseRequest
    {
        public long ReportWidgetId { get; set; }
        public long ReportId { get; set; }
        public string ReportName { get; set; }
        /// <summary>
        /// Nullable, so an unset report type stays null rather than defaulting to 0 like the other
        /// ids.
        /// </summary>
        public int? ReportTypeId { get; set; }
        public long ReportGroupId { get; set; }
        public long DatalistId { get; set; }
        public long WidgetId { get; set; }
    }
}
