/*
 * Holds one portlet and builds the select that loads it. GetQuery reads ellano_portlets and
 * left-joins the installed app and the portlet group, so a portlet appears even when either link
 * is missing. The joined tables supply the app title, the app's unique id and type, and the group
 * name; every other column comes from the portlet row itself. GetDefaultSort orders portlets by
 * PortletIndex, and the table name is kept out of data-contract serialization.
 */
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using LobPortlet = Ellano.Platform.Navigation.Infos.LobPortlet;
using Ellano.Data.Enums;
using System.Collections.Generic;

namespace Ellano.Platform.Themes.Infos
{
    [System.Serializable]
    public class Portlet : BaseInfo, IInfo
    {
        #region Required Fields
        /// <summary>
        /// Hides BaseInfo's Property enum; GetDefaultSort turns a member of it into a column name
        /// with ToString.
        /// </summary>
        new public enum Property
        {
            PortletId,
            PortletName,
            PortletIndex,
            CreatedDate,
            CreatedByName,
            PortletGroupId,
            CreatedBy,
            StatusId,
            InstalledAppId,
            InstalledAppName,
            LastUpdatedBy,
            LastUpdateByName,
            LastUpdatedDate,
            StatusName,
            TenantId,
            Roles,
            IsMandatory,
            LobId,
            PortletGroupName,
            PinCommonFilters,
            AppUniqueId,
            RemoteId
        }
        #endregion

        #region Common Fields
        public long PortletId { get; set; }
        public string PortletName { get; set; }
        public int PortletIndex { get; set; }
        public long InstalledAppId { get; set; }
        public string Roles { get; set; }
        public string AppTitle { get; set; }
        public bool IsMandatory { get; set; }
        public long PortletGroupId { get; set; }
        public string PortletGroupName { get; set; }
        public bool IsTrackable { get; set; }
        public bool ViewAllStages { get; set; }
        public bool PinCommonFilters { get; set; }
        /// <summary>
        /// Typed through the LobPortlet alias in the usings, which points at the Navigation.Infos
        /// class of that name.
        /// </summary>
        public List<LobPortlet> LobIds { get; set; }
        public bool IsStructureEnabled { get; set; }
        public string AppUniqueId { get; set; }
        public int AppTypeId { get; set; }
        public string VersionNo { get; set; }
        #endregion

        #region IInfo Interface
        /// <summary>
        /// IgnoreDataMember keeps this computed table name out of data-contract serialization, so a
        /// serialized portlet carries only its data members.
        /// </summary>
        [System.Runtime.Serialization.IgnoreDataMember]
        public string __TableName => "info_ellanonavigation_portlets";
        public override Select GetQuery()
        {
            // Most columns belong to the portlet row. apptitle, appuniqueid, apptypeid and
            // portletgroupname come from the joined tables. The "as appuniqueid" alias renames the
            // app's uniqueid to match AppUniqueId and Property.AppUniqueId.
            string[] sourceColumns = new string[] {  "ellano_portlets.portletid",
                                                     "ellano_portlets.portletname",
                                                     "ellano_portlets.portletindex",
                                                     "ellano_portlets.roles",
                                                     "ellano_portlets.tenantid",
                                                     "ellano_portlets.ismandatory",
                                                     "ellano_portlets.statusid",
                                                     "ellano_portlets.createddate",
                                                     "ellano_portlets.createdby",
                                                     "ellano_portlets.lastupdateddate",
                                                     "ellano_portlets.lastupdatedby",
                                                     "ellano_portlets.latid",
                                                     "ellano_portlets.lngid",
                                                     "ellano_portlets.sourceid",
                                                     "ellano_portlets.ownerid",
                                                     "ellano_portlets.remoteid",
                                                     "ellano_installedapps.apptitle",
                                                     "ellano_portlets.installedappid",
                                                     "ellano_portlets.versionguid",
                                                     "ellano_portlets.portletgroupid",
                                                     "ellano_portletgroups.portletgroupname",
                                                     "ellano_portlets.istrackable",
                                                     "ellano_portlets.viewallstages",
                                                     "ellano_portlets.pincommonfilters",
                                                     "ellano_portlets.isstructureenabled",
                                                     "ellano_installedapps.uniqueid as appuniqueid",
                                                     "COALESCE(ellano_installedapps.apptypeid, 0::numeric) AS apptypeid",
                                                     "ellano_portlets.versionno"
                                                     };

            // Both joins are left outer. A portlet whose installedappid matches no app still
            // returns, with apptitle and appuniqueid null and apptypeid 0 from the COALESCE. The
            // ::numeric cast is PostgreSQL syntax, which ties this query to that dialect. A
            // missing group likewise leaves portletgroupname null.
            Select select = new Select("ellano_portlets")
                      .Columns(sourceColumns)
                      .LeftOuterJoin("ellano_installedapps", Exp.EqColumns("ellano_portlets.installedappid", "ellano_installedapps.installedappid"))
                      .LeftOuterJoin("ellano_portletgroups", Exp.EqColumns("ellano_portlets.portletgroupid", "ellano_portletgroups.portletgroupid"));

            return select;
        }
        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();

            // Ascending PortletIndex puts index 0 before 1 before 2, and the sort column is the
            // enum member's name, "PortletIndex".
            sortList.Add(new Sort(Portlet.Property.PortletIndex.ToString(), SortOrder.Ascending));

            return sortList;
        }
        #endregion
    }
}
