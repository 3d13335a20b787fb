/*
 * Carries one event-log entry as a request: the acting user, the event and the record it touches,
 * old and new values, the changed column, status, and tracing identifiers. Both validators accept
 * the entry only when RefGuId holds a real reference, and they check no other property.
 */
using System.Threading.Tasks;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Requests
{
    public class ActiveEventLog : BaseRequest, IRequest
    {
        public long ActiveEventLogId { get; set; }
        public long UserId { get; set; }
        public long CommentId { get; set; }
        public long EventId { get; set; }
        public string EventName { get; set; }
        public EventLogStatus EventLogStatus { get; set; }
        public string Notes { get; set; }
        public string IconColor { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public long RefId { get; set; }
        public string RefGuId { get; set; }
        public string OldRefGuId { get; set; }
        public string Keys { get; set; }
        public string UpdatedColumnName { get; set; }
        public long DocTypeId { get; set; }
        public long RuleActionId { get; set; }
        public long ParentUserId { get; set; }
        public EventType EventType { get; set; }
        public string AuthenticationToken { get; set; }
        public string AuthEllanoId { get; set; }
        public string AuditId { get; set; }
        public string TransactionId { get; set; }
        public int Priority { get; set; }
        /// <summary>
        /// Synchronous counterpart of ValidateAsync with the same result. A null or empty RefGuId
        /// fails, and the literal text "0" fails; anything else succeeds. For example, "0" gives
        /// the error "RefGuId is required", while "42" gives "Success".
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = new ActionResponse();
            if (string.IsNullOrEmpty(RefGuId))
                return response = ActionResponse.CreateErrorResponse("Error", "RefGuId is required");
            else if (RefGuId == "0")
                return response = ActionResponse.CreateErrorResponse("Error", "RefGuId is required");
            else
                return ActionResponse.CreateSuccessResponse("Success");
        }
        /// <summary>
        /// Overrides the base asynchronous check with the same two rejections as Validate. It
        /// awaits nothing, so the returned task is already complete when the method returns.
        /// </summary>
        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            if (string.IsNullOrEmpty(RefGuId))
                return result = ActionResponse.CreateErrorResponse("Error", "RefGuId is required");
            // This is an ordinal text comparison, so values such as "00" or " 0" are not treated
            // as zero and pass.
            if (RefGuId == "0")
                return result = ActionResponse.CreateErrorResponse("Error", "RefGuId is required");
            else
                return ActionResponse.CreateSuccessResponse("Success");
            
        }

    }
}
