/*
 * Describes a link between a parent tenant and a child tenant, with a status id, the Lobs and
 * Portals strings, the last sync time and support settings.
 */
using System;
using Ellano.Platform;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class ConnectedTenant : BaseRequest, IRequest
    {
        public long ConnectedTenantId { get; set; }
        public long ParentTenantId { get; set; }
        public long ChildTenantId { get; set; }
        public int StatusId { get; set; }
        public string Lobs { get; set; }
        public string Portals { get; set; }

        public DateTime LastSyncedDate { get; set; }

        public bool SupportEnabled { get; set; }
        public string SupportName { get; set; }

        #region IRequest Members

        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = new ActionResponse();
            // This replaces the response created on the line above, so Validate always reports
            // success with the message "Success" and a null second argument.
            response = ActionResponse.CreateSuccessResponse("Success", null);
            return response;
        }

        #endregion
    }
}
