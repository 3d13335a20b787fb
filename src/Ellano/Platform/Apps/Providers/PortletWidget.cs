/*
 * Places a widget, named by UniqueKey, inside a portlet given by name, with a portlet index and a
 * widget index.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class PortletWidget
    {
        public string PortletName { get; set; }
        public int PortletIndex { get; set; }
        public int WidgetIndex { get; set; }
        public UniqueKey WidgetUniqueId { get; set; }
    }
}
