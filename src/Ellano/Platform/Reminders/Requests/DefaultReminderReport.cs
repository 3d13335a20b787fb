/*
 * Holds a user's default-report choice for reminders and checks it before use. Validate and
 * ValidateAsync each build an error list, add one entry when ReportId is zero, then return an
 * error response wrapping that list, or a success response when the list is empty.
 */
using Ellano.Platform.Data;
using System.Threading.Tasks;

namespace Ellano.Platform.Reminders.Requests
{
    public class DefaultReminderReport : BaseRequest, IRequest
    {
        public long DefaultReportId { get; set; }
        public long UserId { get; set; }
        public long ReportId { get; set; }
        public bool IsDefault { get; set; }
        #region validation
        /// <summary>
        /// Only ReportId is checked; zero fails with one error message.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = null;

            List<string> errors = new List<string>();

            // Only exactly zero counts as missing; a negative ReportId passes.
            if (ReportId == 0)
            {
                errors.Add("Report Is Mandatory");
            }

            if (errors.Count == 0)
                response = ActionResponse.CreateSuccessResponse("Success");
            else
                response = ActionResponse.CreateErrorResponse("Error", errors);

            return response;
        }
        /// <summary>
        /// Same check as Validate; nothing is awaited, so it completes synchronously.
        /// </summary>
        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            List<string> errors = new List<string>();

            if (ReportId == 0)
            {
                errors.Add("Report Is Mandatory");
            }

            ActionResponse result;
            // With ReportId 0 the list holds one entry, so an error response is built; any other
            // value leaves it empty and gives success.
            if (errors.Count == 0)
                result = ActionResponse.CreateSuccessResponse("Success");
            else
                result = ActionResponse.CreateErrorResponse("Error", errors);

            return result;
        }
        #endregion
    }
}
