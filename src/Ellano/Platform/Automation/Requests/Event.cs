/*
 * Describes an event definition by id, names, status, icon, type and document type, and validates
 * it only by requiring a nonzero EventId.
 */
using System.Threading.Tasks;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Requests
{
    public class Event : BaseRequest, IRequest
    {
        public long EventId { get; set; }
        public string EventName { get; set; }
        public string SystemName { get; set; }
        public RowStatus StatusId { get; set; }
        public string IconName { get; set; }
        public int EventTypeId { get; set; }
        public long DocTypeId { get; set; }
        /// <summary>
        /// Only zero is rejected, with the message "Please select any Event". A negative id such as
        /// -1 passes.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = new ActionResponse();
            if (EventId == 0)
                return response = ActionResponse.CreateErrorResponse("Error", $"Please select any Event");
            else 
                return ActionResponse.CreateSuccessResponse("Success");
        }
        /// <summary>
        /// Overrides the base asynchronous check with the same rule as Validate and completes
        /// without awaiting anything.
        /// </summary>
        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            if (EventId == 0)
                return result = ActionResponse.CreateErrorResponse("Error", $"Please select any Event");
            else
                return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
