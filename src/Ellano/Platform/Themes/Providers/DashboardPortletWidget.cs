/*
 * Describes a widget placed on a dashboard portlet. Roles are PortletWidgetRole enum entries, and
 * stages are plain strings.
 */
using System.Collections.Generic;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Themes.Providers
{
    public class DashboardPortletWidget
    {
        public string WidgetName { get; set; }
        public int Index { get; set; }

        public UniqueKey WidgetUniqueKey { get; set; }
        public List<PortletWidgetRole> RoleList { get; set; }
        public List<string> WidgetStages { get; set; }
    }
}
