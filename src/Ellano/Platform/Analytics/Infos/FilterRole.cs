/*
 * Describes one link between a role and a saved filter, with the role's view and change rights on
 * that filter, as loaded through GetQuery. The query starts from roles and inner-joins the link
 * table and then the filters, so each row stands for one link and carries the role name plus the
 * filter's name, report and view-all flag. GetDefaultSort groups the rows by role.
 */
namespace Ellano.Platform.Analytics.Infos
{
    using Ellano.Data.Enums;
    using Ellano.Data.Expressions;
    using Ellano.Data.Sorting;
    using Ellano.Platform.Data;
    /// <summary>
    /// Role permissions on filters, joined from roles, filter roles and filters.
    /// </summary>
    public class FilterRole : BaseInfo,IInfo
    {
        #region Get Properties

        public long FilterRoleId { get; set; }
        public long RoleId { get; set; }
        /// <summary>
        /// ReportId and ViewAll come from the joined filter row, not from the link table, so they
        /// follow the filter itself.
        /// </summary>
        public long ReportId {get;set;}
        public string RoleName { get; set; }
        /// <summary>
        /// Filter_Id is the link's key to ellanoanalytics_filters.filterid; the query also reads
        /// filters.filterid, which no property here declares.
        /// </summary>
        public long Filter_Id { get; set; }
        public string FilterName { get; set; }
        /// <summary>
        /// These three flags are read from the link row; ChangeFilter is not listed in Property.
        /// </summary>
        public bool ViewFilter { get; set; }
        public bool ChangeFilter { get; set; }
        public bool ExcludeViewFilter { get; set; }
        public bool ViewAll { get; set; }

        #endregion
        
        /// <summary>
        /// The table name is a view, while the query below builds the same join by hand.
        /// </summary>
        public string __TableName => "vw_Ellano_FilterRoleInfo";
        
        public enum Property
        {
            FilterRoleId,
            RoleId,
            Filter_Id,
            RoleName,
            FilterName,
            ViewFilter,
            ExcludeViewFilter,
            ViewAll,
            ReportId,
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            // tenantid is taken from the roles table, while the audit columns come from the link
            // row.
            string[] columns = new[] {              
                "ellanopermissions_roles.rolename",
                "ellanoanalytics_filters.filtername",
                "ellanoanalytics_filterroles.filterroleid",
                "ellanoanalytics_filterroles.roleid",
                "ellanoanalytics_filterroles.filter_id",
                "ellanoanalytics_filterroles.changefilter",
                "ellanoanalytics_filterroles.viewfilter",
                "ellanoanalytics_filterroles.excludeviewfilter",
                "ellanoanalytics_filters.filterid",
                "ellanoanalytics_filterroles.statusid",
                "ellanoanalytics_filterroles.versionguid",
                "ellanoanalytics_filterroles.createddate",
                "ellanoanalytics_filterroles.createdby",
                "ellanoanalytics_filterroles.lastupdateddate",
                "ellanoanalytics_filterroles.lastupdatedby",
                "ellanoanalytics_filterroles.latid",
                "ellanoanalytics_filterroles.lngid",
                "ellanoanalytics_filterroles.sourceid",
                "ellanoanalytics_filterroles.ownerid",
                "ellanoanalytics_filterroles.remoteid",
                "ellanopermissions_roles.tenantid",
                "ellanoanalytics_filters.reportid AS reportid",
                "ellanoanalytics_filters.viewall",
            };
            // Both joins are inner, so a row shows only when the role, the link and the filter all
            // exist.
            return new Ellano.Data.Sql.Select("ellanopermissions_roles")
                .Columns(columns)
                .InnerJoin("ellanoanalytics_filterroles", Exp.EqColumns("ellanopermissions_roles.roleid", "ellanoanalytics_filterroles.roleid"))
                .InnerJoin("ellanoanalytics_filters", Exp.EqColumns("ellanoanalytics_filterroles.filter_id", "ellanoanalytics_filters.filterid"))
                ;
        }
		public SortList GetDefaultSort() 
        {
			SortList defaultSortInfo = new SortList();
			// RoleId is the only key, so rows of one role keep no set order among themselves, and
			// SortOrder.None leaves the direction to the query layer.
			defaultSortInfo.Add(new Sort("RoleId", SortOrder.None));

            return defaultSortInfo;
		}
    }
}
