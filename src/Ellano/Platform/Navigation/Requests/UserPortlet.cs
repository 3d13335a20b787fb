/*
 * Carries a user's entry for one portlet: the portlet, the user, a display position and a
 * GroupableStatusId, and offers a Validate step that returns an ActionResponse.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Navigation.Requests
{
    public class UserPortlet : BaseRequest, IRequest
    {
        public long PortletId { get; set; }
        public long UserPortletId { get; set; }
        public int DisplayIndex { get; set; }

        public long UserId { get; set; }

        public long GroupableStatusId { get; set; }

        public string PortletName { get; set; }

        /// <summary>
        /// Field names for this request, including ones not declared in this class such as
        /// CreatedDate and OwnerId.
        /// </summary>
        public enum Property
        {
            PortletId,
            UserPortletId,
            DisplayIndex,
            CreatedDate,
            GroupableStatusId,
            CreatedBy,
            StatusId,
            LastUpdatedBy,
            LastUpdatedDate,
            StatusName,
            TenantId,
            SourceId,
            LatId,
            LngId,
            OwnerId,
            VersionGuid,
            RemoteId
        }
        
        /// <summary>
        /// Builds its result from the Errors list: an empty list yields the success response with a
        /// null payload, otherwise an error response carries the messages.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = new ActionResponse();
            List<string> Errors = new List<string>();
            if (Errors.Count == 0)
                response = ActionResponse.CreateSuccessResponse("Success", null);
            else
                response = ActionResponse.CreateErrorResponse("Error", Errors);
            return response;
        }

    }
}
