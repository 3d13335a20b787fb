/*
 * Serializable request with the same fields as the Infos class of the same name.
 */
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Reminders.Requests
{
    [Serializable]
    public class OnlineUsers : BaseRequest
    {
        public long OnlineUserId { get; set; }
        public string ConnectionId { get; set; }
        public string EllanoId { get; set; }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public long UserTenantId { get; set; }
        public string SessionId { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string UserType { get; set; }

        /// <summary>
        /// Returns a success response with the message "Success" and null as the second argument,
        /// whatever the request or the property values are; the response created first is replaced
        /// before it is returned.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = new ActionResponse();
            return response = ActionResponse.CreateSuccessResponse("Success", null);
        }
    }
}
