/*
 * Shapes the permission tree of one app, identified by its title and unique id. Permissions
 * carries the app's role settings, stage permissions and portlet permissions. Each
 * PortletPermission carries its roles, stages and widget permissions, and each WidgetPermission
 * carries its own roles and stages. All three types extend BaseProvider and hold only data.
 */
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Permissions.Providers
{
    /// <summary>
    /// Class handles Permissions
    /// </summary>
    public class Permissions : BaseProvider
    {
        public string? AppTitle { get; set; }
        public string? AppUniqueId { get; set; }

        /// <summary>
        /// None of the lists in this file is initialised, so each is null until a caller assigns
        /// it.
        /// </summary>
        public List<AppRolesettings> AppRolesettings { get; set; }
        public List<StagePermission> StagePermissions { get; set; } 
        public List<PortletPermission> PortletPermissions { get; set; } 
    }

    /// <summary>
    /// Portlet Permissions
    /// </summary>
    public class PortletPermission : BaseProvider
    {
        public string PortletName { get; set; }
        public bool IsMandatory { get; set; }
        public bool ViewAllStages { get; set; }
        public string? AppUniqueId { get; set; }
        public List<PortletRole> PortletRoles { get; set; } 
        public List<PortletStage> PortletStages { get; set; } 
        public List<WidgetPermission> WidgetPermissions { get; set; } 
    }

    /// <summary>
    /// Widget Permissions
    /// </summary>
    public class WidgetPermission : BaseProvider
    {
        public string WidgetName { get; set; }
        public string PortletName { get; set; }
        public bool ViewAll { get; set; }
        public bool ViewAllStages { get; set; }
        /// <summary>
        /// Identifies the widget by a UniqueKey, while PortletName ties it back to its portlet by
        /// name.
        /// </summary>
        public Keys.UniqueKey WidgetUniqueKey { get; set; }
        public string? AppUniqueId { get; set; }
                       		
		public List<WidgetRole> WidgetRoles { get; set; } 
		public List<WidgetStage> WidgetStages { get; set; } 
	}
}
