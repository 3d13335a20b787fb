/*
 * Describes a named group of app versions. Rows are read from ellanoapps_versiongroups with no
 * joins and sorted by versiongroupid, lowest first. AppVersion joins this same table to fill its
 * GroupName.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
namespace Ellano.Platform.Apps.Infos
{
    public class AppVersionGroup : BaseInfo, IInfo
    {
        public long VersionGroupId { get; set; }
        public long VersionId { get; set; }
        public string GroupName { get; set; }
        public enum Property
        {
            VersionGroupId,
            GroupName
        }
        public string __TableName
        {
            get { return "ellanoapps_versiongroups"; }
        }
        public override Select GetQuery()
        {
            return new Select("ellanoapps_versiongroups");
        }
        public SortList GetDefaultSort()
        {
            SortList sortQuery = new SortList();
            sortQuery.Add(new Sort("versiongroupid", Ellano.Data.Enums.SortOrder.Asc));
            return sortQuery;
        }
    }
}
