/*
 * Holds a named query string for an app version. GetQuery reads ellanoapps_versionqueries alone,
 * and GetDefaultSort returns rows in versionqueryid order, lowest first.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
namespace Ellano.Platform.Apps.Infos
{
    /// <summary>
    /// Record for a named query string attached to an app version. It is read from
    /// ellanoapps_versionqueries.
    /// </summary>
    public class AppVersionQuery : BaseInfo, IInfo
    {
        public long VersionQueryId { get; set; }
        public long VersionId { get; set; }
        /// <summary>
        /// AppVersion also has QueryName and QueryString properties, but its select reads only
        /// querystring, so it never loads a query name.
        /// </summary>
        public string QueryName { get; set; }
        public string QueryString { get; set; }
        public enum Property
        {
            VersionQueryId,
            QueryName,
            QueryString,
            VersionId
        }
        public string __TableName
        {
            get { return "ellanoapps_versionqueries"; }
        }
        public override Select GetQuery()
        {
            return new Select("ellanoapps_versionqueries");
        }
        public SortList GetDefaultSort()
        {
            SortList sortQuery = new SortList();
            sortQuery.Add(new Sort("versionqueryid", Ellano.Data.Enums.SortOrder.Asc));
            return sortQuery;
        }
    }
}
