/*
 * Maps rows read from ellano_appgroups with no column list and no joins. GetDefaultSort returns
 * groups in DisplayIndex order, lowest first.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
namespace Ellano.Platform.Apps.Infos
{
    /// <summary>
    /// Record for a named group of apps. It maps directly to the ellano_appgroups table with no
    /// joins.
    /// </summary>
    public class AppGroup : BaseInfo, IInfo
    {
        public long AppGroupId { get; set; }
        public string AppGroupName { get; set; }
        public string IconName { get; set; }
        public int DisplayIndex { get; set; }
        public long ContactId { get; set; }
        public long UserId { get; set; }
        public bool PublicGroup { get; set; }
        public enum Property
        {
            AppGroupId,
            AppGroupName,
            IconName,
            DisplayIndex,
            CreatedBy,
            ContactId,
            UserId
        }
        public string __TableName
        {
            get { return "ellano_appgroups"; }
        }
        public override Select GetQuery()
        {
            return new Select("ellano_appgroups");
        }
        public SortList GetDefaultSort()
        {
            SortList sortQuery = new SortList();
            // The sort names the displayindex column in lower case, while the matching property
            // here is DisplayIndex.
            sortQuery.Add(new Sort("displayindex", Ellano.Data.Enums.SortOrder.Asc));
            return sortQuery;
        }
    }
}
