using System.Collections.Generic;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Themes.Requests
{
    /// <summary>
    /// A request for saving a portlet group: name, icon, display index, a view-all flag, its
    /// installed app, the ids of the portlets in it, and role ids to view or exclude. The nested
    /// Property enum also names created, updated, status and tenant fields that have no property in
    /// this class.
    /// </summary>
    public class PortletGroup : Ellano.Platform.Data.BaseRequest
    {

        public enum Property
        {
            PortletGroupId,
            PortletGroupName,
            IconName,
            DisplayIndex,
            CreatedDate,
            CreatedBy,
            StatusId,
            LastUpdatedBy,
            LastUpdatedDate,
            StatusName,
            TenantId,
            SourceId,
            LatId,
            LngId,
            OwnerId,
            VersionGuiId,
            RemoteId
        }

        #region "Properties"
        public long PortletGroupId { get; set; }
        public string PortletGroupName { get; set; }
        public int DisplayIndex { get; set; }
        public bool ViewAll { get; set; }
        public string IconName { get; set; }
        /// <summary>
        /// Holds portlet ids as longs. Like the role lists, it stays null unless a caller sets it.
        /// </summary>
        public List<long> PortletsList { get; set; }
        public List<long> ViewRoles { get; set; }
        public List<long> ExcludeRoles { get; set; }
        public long InstalledAppId { get; set; }
        #endregion
    }
}
