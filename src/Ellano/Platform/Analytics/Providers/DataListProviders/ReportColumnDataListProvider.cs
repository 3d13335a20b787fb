/*
 * Supplies the fixed metadata for the database-backed list of report columns: a custom select over
 * ellanoanalytics_reportcolumns with no joins, the ReportColumn key, and reportcolumnname as both
 * the search and the sort column. Each getter returns a constant or a newly built Package. Reading
 * the properties has no side effects, and they need no set order.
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
    /// <summary>
    /// Describes the columns defined for each report, read from ellanoanalytics_reportcolumns,
    /// with aggrfuncid shown as a label.
    /// </summary>
    public class ReportColumnDataListProvider : BaseDataListProvider, IDataListProvider
    {

        public Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Analytics.Providers.DataListProviders.ReportColumnDataListProvider, Ellano.Platform.Analytics");
            }
        }

        public string DataListName
        {
            get
            {
                return "ReportColumn";
            }
        }
        /// <summary>
        /// Because the select reads a single table, bare column names cannot clash. The CASE result
        /// is exposed under the alias aggregation, the same alias the chart column list gives its
        /// aggregationvalue mapping.
        /// </summary>
        public string QueryString
        {
            get
            {
                // aggrfuncid uses the same number to label mapping as chart columns: 0 Count
                // through 8 Day, with 7 None; other values give NULL.
                return "select reportcolumnname,displaytext,columnindex,reportid,columnformat,case when aggrfuncid= 7 then 'None' when aggrfuncid= 0 then 'Count' when aggrfuncid= 1 then 'Sum' when aggrfuncid= 2 then 'Avg' when aggrfuncid= 3 then 'Max' when aggrfuncid= 4 then 'Min' when aggrfuncid= 5 then 'Year' when aggrfuncid= 6 then 'Month' when aggrfuncid= 8 then 'Day' end as aggregation,groupby,groupbycategory,isvisible,sortindex,sorttype,isprimarykey,iscontactcolumn from ellanoanalytics_reportcolumns";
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
                return DataLists.ReportColumn;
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
        /// reportcolumnname is selected without an alias, so this name matches the result column
        /// directly. SortBy below repeats it.
        /// </summary>
        public string SearchColumns
        {
            get
            {
                return "reportcolumnname";
            }
        }

        public string ContactColumns
        {
            get
            {
                // Points at a CreatedBy column that this query does not select.
                return "CreatedBy";
            }
        }

        public string SortBy
        {
            get
            {
                return "reportcolumnname";
            }
        }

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
                // False here, together with QueryType.Custom above, is the same pairing every
                // provider in this folder returns.
                return false;
            }
        }
    }
}
