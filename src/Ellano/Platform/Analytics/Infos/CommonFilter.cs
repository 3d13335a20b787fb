/*
 * Describes a common filter tied to a portlet and a portlet group: its value and text columns, its
 * data list, its control type and the parent and child columns used for cascading. GetQuery names
 * each column explicitly and takes PortletName through an inner join. Because of this, the
 * property set and the column array must grow together. GetDefaultSort orders by CommonFilterId.
 */
namespace Ellano.Platform.Analytics.Infos
{
    using System;
    using Ellano.Data.Enums;
    using Ellano.Data.Expressions;
    using Ellano.Data.Sorting;
    using Ellano.Platform.Data;

    [Serializable]
    public class CommonFilter : BaseInfo,IInfo
    {
        /// <summary>
        /// Cascading control types of a common filter (ControlTypeId); 4 is the cascading autocomplete.
        /// </summary>
        public enum ControlType
        {
            Cascading = 4,
            Cascading2 = 7
        }

        #region Get Properties

        public long CommonFilterId{ get; set; }
        public string CommonFilterName{ get; set; }
        public long PortletId{ get; set; }
        public long PortletGroupId{ get; set; }
        public long DataListId{ get; set; }
        public string PortletName{ get; set; }
        public string ValueColumn { get; set; }
        public string TextColumn { get; set; }
        public string ParentColumn { get; set; }
        public string ChildColumn { get; set; }
        public long ParentValue { get; set; }
        public int ControlTypeId {get;set;}
        public string ApplyFor {get;set;}
        public string CascadingParentColumn {get;set;}

        #endregion
        
        public string __TableName => "";

        public enum Property
        {
            CommonFilterId,
            CommonFilterName,
            DatalistId,
            PortletGroupId,
            PortletId,
            TextColumn
        }

        /// <summary>
        /// PortletName is not stored on the filter but taken from ellano_portlets through the
        /// join.
        /// </summary>
        public override Ellano.Data.Sql.Select GetQuery()
        {
            #region Columns
            // Each of the fourteen properties has one column here: thirteen come from the filter
            // table and portletname comes from the join. A new property stays unset by this query
            // until its column is added to this array.
            string[] columns = new[]
            {
                "ellanoanalytics_commonfilters.commonfilterid",
                "ellanoanalytics_commonfilters.commonfiltername",
                "ellanoanalytics_commonfilters.valuecolumn",
                "ellanoanalytics_commonfilters.textcolumn",
                "ellanoanalytics_commonfilters.datalistid",
                "ellanoanalytics_commonfilters.portletid",
                "ellanoanalytics_commonfilters.portletgroupid",
                "ellanoanalytics_commonfilters.controltypeid",
                "ellanoanalytics_commonfilters.parentcolumn",
                "ellanoanalytics_commonfilters.childcolumn",
                "ellanoanalytics_commonfilters.parentvalue",
                "ellanoanalytics_commonfilters.applyfor",
                "ellanoanalytics_commonfilters.cascadingparentcolumn",
                "ellano_portlets.portletname",
            };
            #endregion
            
            // The inner join drops any filter whose portletid has no matching row in
            // ellano_portlets, and this includes filters with a null portletid. Such filters never
            // appear in the results.
            return new Ellano.Data.Sql.Select("ellanoanalytics_commonfilters")
                .Columns(columns)
                .InnerJoin("ellano_portlets",
                    Exp.EqColumns("ellano_portlets.portletid", "ellanoanalytics_commonfilters.portletid"));
        }
		/// <summary>
		/// Returns a new list on CommonFilterId for every call.
		/// </summary>
		public SortList GetDefaultSort() 
        {
			var defaultSortInfo = new SortList();
			defaultSortInfo.Add(new Sort("CommonFilterId", SortOrder.None));

            return defaultSortInfo;
		}
    }
}
