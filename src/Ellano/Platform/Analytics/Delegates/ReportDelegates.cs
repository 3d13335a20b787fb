/*
 * Static hooks for report deletion. Callers subscribe to onReportDeletedEvent or
 * onReportDeletingEvent. OnReportDeleted and OnReportDeleting each pass their event, the request
 * and the report id to InvokeDelegate and return its ActionResponse. Because the events are
 * static, subscriptions apply process-wide and are not tied to any instance.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Delegates
{
    public partial class ReportDelegates
    {
        public delegate ActionResponse OnReportDeletedHandler(ActionRequest actionRequest, long reportId);

        public delegate ActionResponse OnReportDeletingHandler(ActionRequest actionRequest, long reportId);

        public static event OnReportDeletedHandler? onReportDeletedEvent = null;
        public static ActionResponse OnReportDeleted(ActionRequest request, long reportId)
        {
            return InvokeDelegate(onReportDeletedEvent, request, reportId);
        }

        public static event OnReportDeletedHandler? onReportDeletingEvent = null;
        public static ActionResponse OnReportDeleting(ActionRequest request, long reportId)
        {
            return InvokeDelegate(onReportDeletingEvent, request, reportId);
        }
    }
}
