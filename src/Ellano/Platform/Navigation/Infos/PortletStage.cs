/*
 * Links a portlet to a stage. GetQuery reads ellano_portletstages and inner-joins ellano_stages on
 * portlet_stageid and ellano_portlets on portletid. Only links whose stage and portlet both exist
 * come back, with the stage and portlet names attached.
 */
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Enums;
using Ellano.Platform.Utilities;
using Ellano.Helpers.JsonHelper;

namespace Ellano.Platform.Navigation.Infos
{
	public class PortletStage: BaseInfo, IInfo
	{
        #region Persistent Properties
		public long PortletStageId { get; set; }

        /// <summary>
        /// Portlet_StageId holds the stage's id and is the join key to ellano_stages.stageid;
        /// PortletStageId is the link row's own id.
        /// </summary>
        public long Portlet_StageId { get; set; }
		public long PortletId {get; set;}
		public string PortletName {get; set;}
		#endregion

		public enum Property 
		{ 
			PortletStageId,
			PortletId,
			StageName,
			PortletName,
			Portlet_StageId
		}

		public string __TableName {
			get { return "vw_EllanoNavigation_PortletStageInfo"; }
		}

		public override Select GetQuery()
		{
			string[] columns = {"ellano_portletstages.portletstageid", "ellano_portletstages.portlet_stageid", "ellano_stages.stageid", "ellano_stages.stagename", "ellano_portlets.portletid", "ellano_portlets.portletname", "ellano_portletstages.statusid"};
			
			return new Select("ellano_portletstages")
				.Columns(columns)
				.InnerJoin("ellano_stages", Exp.EqColumns("ellano_portletstages.portlet_stageid", "ellano_stages.stageid"))
				.InnerJoin("ellano_portlets", Exp.EqColumns("ellano_portletstages.portletid", "ellano_portlets.portletid"));
		}

		public SortList GetDefaultSort()
		{
			SortList sort = new SortList();
			// "StageId" is the stage column selected from ellano_stages, not a property of this
			// class, so this sort depends on that column staying in GetQuery's column list.
			sort.Add(new Sort("StageId", SortOrder.Ascending));

			return sort;
		}

		public PortletStage()
		{
		}
	}
}
