/*
 * A role entry for a dashboard portlet widget: an InternalRole enum value and an exclude flag.
 */
using Ellano.Platform.Membership.Enums;

namespace Ellano.Platform.Themes.Providers
{
    public class PortletWidgetRole
    {
        public InternalRole InternalRoleName { get; set; }

        public bool IsExclude { get; set; }
    }
}
