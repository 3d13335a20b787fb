/*
 * Request model pairing a role id with a dashboard group id, with IsExclude marking the pairing as
 * an exclusion rather than an inclusion.
 */
using System;
using Ellano.Platform.Data;
using static Ellano.Core.A;

namespace Ellano.Platform.Navigation.Requests
{
    public class DashboardGroupRole : BaseRequest, IRequest
    {
        public long DashboardGroupRoleId { get; set; }
        public long RoleId { get; set; }
        public long DashboardGroupId { get; set; }
        public bool IsExclude { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            throw new NotImplementedException();
        }
    }
}
