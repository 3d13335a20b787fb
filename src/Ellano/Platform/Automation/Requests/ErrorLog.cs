/*
 * Captures one error as a request, with the exception's parts stored mostly as separate strings,
 * plus the raw error object, a creation time, an identity, and links to an audit id and an event
 * log entry.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Requests
{
    public class ErrorLog : BaseRequest, IRequest
    {
        public string ErrorLogId { get; set; }
        public object ErrorObject { get; set; }
        public string ErrorMessage { get; set; }
        public string StackTrace { get; set; }
        public string Source { get; set; }
        public string Message { get; set; }
        public string InnerException { get; set; }
        public string Data { get; set; }
        public string TargetSite { get; set; }
        public string HelpLink { get; set; }
        public DateTime CreatedDate { get; set; }
        public string Identity { get; set; }
        public string AuditId { get; set; }
        public long EventLogId { get; set; }
            
        /// <summary>
        /// Accepts every instance unconditionally; no property is inspected.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
