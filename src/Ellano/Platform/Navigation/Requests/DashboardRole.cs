/*
 * Request model pairing a role id with a dashboard id, with IsExclude marking the pairing as an
 * exclusion rather than an inclusion.
 */
using System;
using Ellano.Platform.Data;
using static Ellano.Core.A;

namespace Ellano.Platform.Navigation.Requests
{
    public class DashboardRole : BaseRequest, IRequest
    {
        public long DashboardRoleId { get; set; }
        public long RoleId { get; set; }
        public long DashboardId { get; set; }
        public bool IsExclude { get; set; }
        public ActionResponse Validate(ActionRequest request)
        {
            throw new NotImplementedException();
        }
    }
}
