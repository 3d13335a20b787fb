/*
 * A role entry for a portlet, naming the role both as text and by id, and the portlet both by name
 * and by id. It has exclude and view-all flags. InternalRoleName is a string here, unlike the enum
 * in PortletGroupRole.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Enums;

namespace Ellano.Platform.Themes.Providers
{
    public class PortletRole : BaseProvider
    {
        public string RoleName { get; set; }
        public string InternalRoleName { get; set; }
        public string PortletName { get; set; }
        public bool IsExclude { get; set; }
        public bool ViewAll { get; set; }

        public string UniqueId { get; set; }

        public long RoleId { get; set; }

        public long PortletId { get; set; }
    }
}
