/*
 * Carries a portlet group in a request: its name, icon and display position, the ids of its
 * portlets in PortletsList, and view and exclude role id lists, tied to an installed app by
 * InstalledAppId.
 */
using System.Collections.Generic;
using Ellano.Data.Modules;
using Ellano.Platform.Navigation;
using Ellano.Platform.Data;

namespace Ellano.Platform.Navigation.Requests
{
    public class PortletGroup : BaseRequest
    {
        public long PortletGroupId { get; set; }
        public string PortletGroupName { get; set; }
        public int DisplayIndex { get; set; }
        public bool ViewAll { get; set; }
        public string IconName { get; set; }
        public List<long> PortletsList { get; set; }
        public List<long> ViewRoles { get; set; }
        public List<long> ExcludeRoles { get; set; }
        public long InstalledAppId { get; set; }

        /// <summary>
        /// The values are field names, and they include names not declared in this class, such as
        /// CreatedDate, StatusId and TenantId, so the enum is not limited to the properties above.
        /// </summary>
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
    }
}
