/*
 * Maps the link between a portlet and a stage, carrying the portlet's name and installed app and
 * the stage's name. GetQuery begins at the link table and inner-joins stages where portlet_stageid
 * equals stageid, then portlets on portletid. Links that point at a missing stage or portlet drop
 * out. The default sort asks for StageId ascending, a column the query selects.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;


namespace Ellano.Platform.Themes.Infos
{
    #region Entity Class

    public class PortletStage : BaseInfo, IInfo
    {
        #region Constructors

        public PortletStage()
        {
        }

        #endregion

        #region Properties

        public long PortletStageId { get; set; }

        /// <summary>
        /// Holds the stage id as stored on the link row; the query matches it against
        /// ellano_stages.stageid.
        /// </summary>
        public long Portlet_StageId { get; set; }

        public long PortletId { get; set; }

        public string PortletName { get; set; }
        public long InstalledAppId { get; set; }
        public string StageName { get; set; }

        #endregion

        #region IInfo Properties

        public string __TableName
        {
            get
            {
                return "vw_EllanoNavigation_PortletStageInfo";
            }
        }
        #endregion

        public override Select GetQuery()
        {
            // Both portlet_stageid and stageid are selected, and after the inner join they hold
            // the same value in every row.
            string[] columns = {
                                   "ellano_portletstages.portletstageid",
                                   "ellano_portletstages.portlet_stageid",
                                   "ellano_stages.stageid",
                                   "ellano_stages.stagename",
                                   "ellano_portlets.portletid",
                                   "ellano_portlets.portletname",
                                   "ellano_portletstages.statusid",
                                   "ellano_portlets.installedappid",
                               };
            Select qry =
                new Select("ellano_portletstages").
                    Columns(columns).
                     InnerJoin("ellano_stages", Exp.EqColumns("ellano_portletstages.portlet_stageid", "ellano_stages.stageid")).
                     InnerJoin("ellano_portlets", Exp.EqColumns("ellano_portletstages.portletid", "ellano_portlets.portletid"))
                    ;

            return qry;
        }

        public SortList GetDefaultSort()
        {
            SortList sl = new SortList();
            sl.Add(new Sort("StageId", SortOrder.Ascending));

            return sl;
        }

        public enum Property
        {

            PortletStageId,
            PortletId,
            StageName,
            PortletName,
            Portlet_StageId,
            InstalledAppId,
            StatusId
        }
    }
    #endregion
}
