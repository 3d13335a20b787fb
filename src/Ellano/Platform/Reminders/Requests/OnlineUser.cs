/*
 * Carries a serializable record of a user's connection: connection, session, user and tenant ids,
 * name, user type and a from and to date.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Reminders.Requests
{
    [Serializable]
    public class OnlineUser : BaseRequest, IRequest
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

        #region validation
        /// <summary>
        /// Checks no field. Every call returns a success response with the message Success, and the
        /// response built first is replaced at once.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = new ActionResponse();
            return response = ActionResponse.CreateSuccessResponse("Success");

        }
        #endregion
    }
}
