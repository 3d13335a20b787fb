/*
 * Describes a report together with the group it sits in: the report's id, names and group id, plus
 * the group's name, display name, parent group and internal flag. GetQuery starts from the reports
 * table and inner-joins report groups on the group id. GetDefaultSort orders by group position and
 * then by report position, so reports come out grouped in index order.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Analytics.Infos
{    
    ///<summary>
    ///Entity : Reports(Info Class)
    ///</summary>
    public class ReportWithGroup : BaseInfo, IInfo
    {
        ///<summary>
        ///ReportGroupId
        ///</summary>
        public long ReportGroupId { get; set; }
        ///<summary>
        ///ReportId
        ///</summary>
        public long ReportId { get; set; }
        ///<summary>
        ///GroupName
        ///</summary>
        public string GroupName { get; set; }

        public string ReportName { get; set; }
        public string DisplayName { get; set; }
        public string GroupDisplayName { get; set; }
        public bool IsInternalGroup { get; set; }
        public long ParentGroupId { get; set; }

        public string __TableName
        {
            get
            {
                return "ellanoanalytics_reportgroups";
            }

        }

        public enum Property
        {
            ReportGroupId,
            ReportId,
            GroupName,
            ParentGroupId
        }

        public override Select GetQuery()
        {
            // GroupDisplayName falls back to the group's name when its display name is null, and a
            // null internal flag reads as false, so IsInternalGroup is never null. The two index
            // columns are selected for sorting and have no property.
            string[] WithTable = new string[] { "ellanoanalytics_reports.reportgroupid",
		            "ellanoanalytics_reports.reportid",
		            "ellanoanalytics_reports.reportname",
                    "ellanoanalytics_reports.displayname",
                    "ellanoanalytics_reports.reportindex",
                    "ellanoanalytics_reportgroups.groupname",
                    "ellanoanalytics_reportgroups.parentgroupid",
		            "ellanoanalytics_reportgroups.reportgroupindex",
		            "coalesce(ellanoanalytics_reportgroups.displayname,ellanoanalytics_reportgroups.groupname) as groupdisplayname",
		            "coalesce(ellanoanalytics_reportgroups.isinternalgroup,false) as isinternalgroup"};

            // The inner join drops reports whose reportgroupid matches no group, so those reports
            // do not appear.
            return new Select("ellanoanalytics_reports")
                    .Columns(WithTable)
                    .InnerJoin("ellanoanalytics_reportgroups", Exp.EqColumns("ellanoanalytics_reports.reportgroupid", "ellanoanalytics_reportgroups.reportgroupid"));
                   
        }
        /// <summary>
        /// Sorts by reportgroupindex and then by reportindex. For example, group index 1 with
        /// report index 3 comes before group index 2 with report index 1.
        /// </summary>
        public SortList GetDefaultSort()
        {
            return new SortList()
            {
                { new Sort("reportgroupindex", Ellano.Data.Enums.SortOrder.Ascending) }, 
                { new Sort("reportindex", Ellano.Data.Enums.SortOrder.Ascending) }
            };
        }
    }
}
