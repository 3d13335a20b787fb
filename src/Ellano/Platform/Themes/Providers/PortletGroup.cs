using System.Collections.Generic;

namespace Ellano.Platform.Themes.Providers
{
    /// <summary>
    /// Groups portlets under a name, icon and display index, with a ViewAll flag and role entries.
    /// </summary>
    public class PortletGroup
    {
        public string PortletGroupName { get; set; }
        public int DisplayIndex { get; set; }
        public string IconName { get; set; }
        public bool ViewAll { get; set; }
        public List<Portlet> DashboardPortlets { get; set; }
        public List<PortletGroupRole> RoleList { get; set; }
    }
}
