/*
 * Describes the ReportGroup data list: one row per report group from ellanoanalytics_reportgroups,
 * with the number of reports in it and its parent group id. The left join keeps groups that have
 * no reports. Because count(r.reportid) counts only matched report ids, such a group shows a
 * reportcount of 0 rather than 1.
 */
using System.Linq;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.Analytics.Resources;
using Ellano.Platform.Analytics.Requests;

namespace Ellano.Platform.Analytics.Providers.DataListProviders
{
    public class ReportGroupDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Analytics.Providers.DataListProviders.ReportGroupDataListProvider, Ellano.Platform.Analytics");
            }
        }

        public string DataListName
        {
            get
            {
                return "ReportGroup";
            }
        }
        public string QueryString
        {
            get
            {
                // Grouping by id and name folds the joined rows back into one per group; for
                // example, a group with three reports yields three joined rows and a reportcount
                // of 3.
                return "select rg.reportgroupid,rg.groupname,count(r.reportid) as reportcount,parentgroupid as parentgroupid from  ellanoanalytics_reportgroups rg Left JOIN ellanoanalytics_reports r ON rg.reportgroupid = r.reportgroupid group by rg.reportgroupid,rg.groupname";
            }
        }

        public QueryType QueryType
        {
            get
            {
                return QueryType.Custom;
            }
        }

        public UniqueKey UniqueKey
        {
            get
            {
                return DataLists.ReportGroupList;
            }
        }

        public DataListType DataListType
        {
            get
            {
                return DataListType.Database;
            }
        }

        /// <summary>
        /// Searching and default sorting both go by GroupName, while ContactColumns below names
        /// CreatedBy.
        /// </summary>
        public string SearchColumns
        {
            get
            {
                return "GroupName";
            }
        }

        public string ContactColumns
        {
            get
            {
                return "CreatedBy";
            }
        }

        public string SortBy
        {
            get
            {
                return "GroupName";
            }
        }

        /// <summary>
        /// With no parameters and no stored procedure, the grouped query above runs as plain custom
        /// text.
        /// </summary>
        public string Parameters
        {
            get
            {
                return null;
            }
        }

        public bool IsStoredProcedure
        {
            get
            {
                return false;
            }
        }
    }

}
