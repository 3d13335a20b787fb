using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Delegates
{
    public partial class ReportDelegates
    {
        /// <summary>
        /// Runs each subscribed handler in turn; the first that fails stops the rest and its
        /// response is returned. With no handler, or none failing, the response is a success.
        /// </summary>
        private static ActionResponse InvokeDelegate(OnReportDeletedHandler handler, ActionRequest request, long reportId)
        {
            if (handler == null) return new ActionResponse();
            foreach (OnReportDeletedHandler each in handler.GetInvocationList())
            {
                var response = each(request, reportId);
                if (response != null && response.Status == ResponseStatus.Error) return response;
            }
            return new ActionResponse();
        }
    }
}
