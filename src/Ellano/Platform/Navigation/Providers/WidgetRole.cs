/*
 * Name-based record that links a widget on a portlet to a role by name, with IsExclude and ViewAll
 * flags and a UniqueId string.
 */
using Ellano.Data.Attributes;
using Ellano.Data.Enums;
using Ellano.Platform.Membership.Providers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Navigation.Providers;

namespace Ellano.Platform.Navigation.Providers
{
    public class WidgetRole
    {
        public string WidgetName { get; set; }
        public string PortletName { get; set; }
        public string RoleName { get; set; }
        public bool IsExclude { get; set; }
        public bool ViewAll { get; set; }
        public string UniqueId { get; set; }

    }
}
