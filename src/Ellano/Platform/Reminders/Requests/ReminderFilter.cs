/*
 * Request data for a reminder filter, with checks that the report id and the instant reminder id
 * are set. The sync and async validators apply the same rules and build the same response, so a
 * change to one must be copied to the other.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;

namespace Ellano.Platform.Reminders.Requests
{
    public class ReminderFilter : BaseRequest, IRequest
    {
        #region [-> Public Properties <-]

        public long ReminderFilterId { get; set; }

        public string ColumnName { get; set; }

        public string ColumnValues { get; set; }

        public long InstantReminderId { get; set; }

        public long ReportId { get; set; }
        #endregion [-> Public Properties <-]

        #region [-> Public Methods <-]

        /// <summary>
        /// Hides rather than overrides the base method, so it runs only when called through a
        /// ReminderFilter-typed reference.
        /// </summary>
        public new ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = null;
            List<String> errors = new List<String>();

            // Only zero fails here, and any other value passes, negatives included. With ReportId
            // 0 and InstantReminderId 5, the response is an error holding one message.
            if (ReportId == 0)
            {
                errors.Add("Report Is Mandatory For Sending Reminder");
            }
            if (InstantReminderId == 0)
            {
                errors.Add("Failure In Saving Reminder");
            }

            if (errors.Count == 0) response = ActionResponse.CreateSuccessResponse("Success", null);
            else response = ActionResponse.CreateErrorResponse("Error", errors);

            return response;
        }

        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            List<String> errors = new List<String>();

            if (ReportId == 0)
            {
                errors.Add("Report Is Mandatory For Sending Reminder");
            }
            if (InstantReminderId == 0)
            {
                errors.Add("Failure In Saving Reminder");
            }

            ActionResponse result;
            if (errors.Count == 0) result = ActionResponse.CreateSuccessResponse("Success", null);
            else result = ActionResponse.CreateErrorResponse("Error", errors);

            return result;
        }
        #endregion [-> Public Methods <-]

    }
}
