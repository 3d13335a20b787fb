/*
 * Holds the fields of an instant or scheduled reminder, including its recipients string, report
 * filters and a nested default-report choice, and checks the request before use. Validate and
 * ValidateAsync run the same single test on ReportId, and the async one only returns its result
 * through a Task. Neither looks into ReminderFilters or DefaultReminderReport, so those nested
 * values are not validated here.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Platform.Reminders.Requests
{

    public class InstantReminder : BaseRequest, IRequest
    {
        public long InstantReminderId { get; set; }
        public string Body { get; set; }
        public string Subject { get; set; }
        public long ActionId { get; set; }
        /// <summary>
        /// Null means no execution date was set.
        /// </summary>
        public DateTime? ExecutionDate { get; set; }
        
        public long ReportId { get; set; }
        public bool IsScheduled { get; set; }
        public int ReminderStatus { get; set; }
        public string Users { get; set; }
        public string String1 { get; set; }
        public string String2 { get; set; }
        public string String3 { get; set; }
        public string String4 { get; set; }
        public string String5 { get; set; }
        /// <summary>
        /// May be null; neither validation method reads it.
        /// </summary>
        public List<ReminderFilter> ReminderFilters { get; set; }
        public DefaultReminderReport DefaultReminderReport { get; set; }
        public bool IsDuplicate { get; set; }
        public string RefGuid { get; set; }
        public long InstalledAppId { get; set; }
        /// <summary>
        /// Unlike the InstantReminder info, which reads StageName through a join, the request
        /// carries only the stage's id.
        /// </summary>
        public long StageId { get; set; }
        public long ExternalReportId { get; set; }
        #region validation
        /// <summary>
        /// ReportId of zero is the only failing case; other fields are not checked.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = null;

            List<string> errors = new List<string>();

            // Its error text differs from the one DefaultReminderReport uses for the same zero
            // check.
            if (ReportId == 0)
            {
                errors.Add("Report Is Mandatory For Sending Reminder");
            }

            if (errors.Count == 0)
                response = ActionResponse.CreateSuccessResponse("Success");
            else
                response = ActionResponse.CreateErrorResponse("Error", errors);

            return response;
        }
        /// <summary>
        /// Mirrors Validate; the two must be changed together to stay in step.
        /// </summary>
        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            List<string> errors = new List<string>();

            if (ReportId == 0)
            {
                errors.Add("Report Is Mandatory For Sending Reminder");
            }

            ActionResponse result;
            // A request with ReportId 5 yields an empty list and a success response; ReportId 0
            // yields one error.
            if (errors.Count == 0)
                result = ActionResponse.CreateSuccessResponse("Success");
            else
                result = ActionResponse.CreateErrorResponse("Error", errors);

            return result;
        }
        #endregion

    }
}
