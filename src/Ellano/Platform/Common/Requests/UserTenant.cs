/*
 * Links an EllanoId to a tenant with a status, default and auto-login flags, and counts of total,
 * pending and answered tickets. Validate always returns success.
 */
using System;
using Ellano.Platform;
using Ellano.Platform.Data;
namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class UserTenant : BaseRequest, IRequest
    {
        public long UserTenantId { get; set; }
        public string EllanoId { get; set; }
        public long TenantId { get; set; }
        public int StatusId { get; set; }
        public bool IsDefault { get; set; }

        public long TotalTickets { get; set; }

        public long PendingTickets { get; set; }
        public long TotalAnswered { get; set; }

        public bool AutoLogin { get; set; }

        #region IRequest Members

        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }

        #endregion
    }
}
