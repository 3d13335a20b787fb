/*
 * Links one role, by RoleId, to a portlet or to a portlet widget; IsExclude flags an excluded role
 * and RoleName carries its name.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Navigation.Requests
{
    public class PortletRole : BaseRequest, IRequest
    {
        public long PortletRoleId { get; set; }
        public long RoleId { get; set; }
        public long PortletId { get; set; }
        public long PortletWidgetId { get; set; }
        public bool IsExclude { get; set; }
        public string RoleName { get; set; }
    }
}
