/*
 * Holds one row of ellano_portletgroups, the table Portlet.GetQuery joins for portletgroupname. A
 * row carries the group's name, icon, display position and view-all flag. It declares no GetQuery,
 * so GetDefaultSort is its only query-related member.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Infos
{
    public class PortletGroup : BaseInfo, IInfo
    {
        #region Required Fields
        new public enum Property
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
            VersionGuid,
            RemoteId,
            ViewAll
        }
        #endregion

        #region Common Fields
        public long PortletGroupId { get; set; }
        public string PortletGroupName { get; set; }
        public int DisplayIndex { get; set; }
        public bool ViewAll { get; set; }
        public string IconName { get; set; }
        #endregion

        #region IInfo Interface
        public string __TableName => "ellano_portletgroups";
        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();

            // Groups come back in ascending DisplayIndex, sorted on the column named by the enum
            // member, "DisplayIndex".
            sortList.Add(new Sort(PortletGroup.Property.DisplayIndex.ToString(), SortOrder.Ascending));

            return sortList;
        }
        #endregion
    }
}
