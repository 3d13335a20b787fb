using Ellano.Platform.Data;
using Ellano.Platform.Membership.Enums;

namespace Ellano.Platform.Themes.Providers
{
    /// <summary>
    /// A role entry for a widget within a named portlet, with the role as text and as an internal
    /// name. It has exclude and view-all flags.
    /// </summary>
    public class WidgetRole : BaseProvider
    {
        public string WidgetName { get; set; }
        public string PortletName { get; set; }

        public string RoleName { get; set; }

        public string InternalRoleName { get; set; }

        public bool IsExclude { get; set; }
        public bool ViewAll { get; set; }
        
        public string UniqueId { get; set; }
    }
}
