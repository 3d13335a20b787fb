/*
 * Holds the same parent-child tenant link fields as ConnectedTenant, without the support settings.
 * Validate always succeeds.
 */
using System;
using Ellano.Platform;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class UserConnectedTenant : BaseRequest, IRequest
    {
        public long ConnectedTenantId { get; set; }
        public long ParentTenantId { get; set; }
        public long ChildTenantId { get; set; }
        public int StatusId { get; set; }
        public string Lobs { get; set; }
        public string Portals { get; set; }
        public DateTime LastSyncedDate { get; set; }
        #region IRequest Members

        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = new ActionResponse();
            // Replaces the response just created with a success carrying "Success" and a null
            // second argument.
            response = ActionResponse.CreateSuccessResponse("Success", null);
            return response;
        }

        #endregion
    }
}
