/*
 * Links a role to a portlet widget by RoleId, alongside a RoleIds string, with IsExclude flagging
 * exclusion and RoleName holding the name.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Navigation.Requests
{
    public class WidgetRole : BaseRequest, IRequest
    {
        public long WidgetRoleId { get; set; }
        public long RoleId { get; set; }
        public long PortletWidgetId { get; set; }
        public string RoleIds { get; set; }
        public string RoleName { get; set; }
        public bool IsExclude { get; set; }
    }
}
