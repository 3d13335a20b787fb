/*
 * Describes a dashboard portlet and everything shown in it. It has an index and group, mandatory
 * and trackable flags, and the app it belongs to by key and by id string. Its content is held both
 * as Widgets and as PortletWidgets. It also holds structure designs, each with its own
 * PortletWidgets list. Visibility comes from PortletRoles and PortletStages, together with
 * ViewAllStages, and filters come from CommonFilters, which can be pinned.
 */
using System.Collections.Generic;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Themes.Providers
{
    public class Portlet : BaseProvider
    {
        public string PortletName { get; set; }
        public int PortetIndex { get; set; }
        public long PortletGroupId { get; set; }
        public string PortletGroupName { get; set; }
        public bool IsMandatory { get; set; }
        public bool IsTrackable { get; set; }
        public UniqueKey AppUniqueKey { get; set; }
        public string GroupName { get; set; }
        public List<Widget> Widgets { get; set; }
        public string AppUniqueId { get; set; }
        /// <summary>
        /// OldAppTitle and NewAppTitle form a pair that also appears on Widget.
        /// </summary>
        public string OldAppTitle { get; set; }
        public string NewAppTitle { get; set; }
        public List<PortletWidget> PortletWidgets { get; set; }
        public List<StructureDesign> StructureDesigns { get; set; }
        public List<PortletRole> PortletRoles { get; set; }
        public List<PortletStage> PortletStages { get; set; }
        public List<CommonFilter> CommonFilters { get; set; }
        public bool ViewAllStages { get; set; }
        public bool PinCommonFilters { get; set; }

        public bool IsStructureEnabled { get; set; }
    }
}
