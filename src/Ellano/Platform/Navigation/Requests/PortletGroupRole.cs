/*
 * Request model pairing a role id with a portlet group id, with IsExclude marking the pairing as
 * an exclusion rather than an inclusion.
 */
using System;
using Ellano.Platform.Data;
using static Ellano.Core.A;

namespace Ellano.Platform.Navigation.Requests
{
    public class PortletGroupRole : BaseRequest, IRequest
    {
        public long PortletGroupRoleId { get; set; }
        public long RoleId { get; set; }
        public long PortletGroupId { get; set; }
        public bool IsExclude { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            throw new NotImplementedException();
        }
    }
}
