/*
 * Describes a widget key of an app. Unlike the other classes here it overrides no GetQuery, and
 * its __TableName returns null. GetDefaultSort, ordering by AppId, lowest first, is the only query
 * detail it supplies.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
namespace Ellano.Platform.Apps.Infos
{
    public class AppWidgetKey : BaseInfo, IInfo
    {
        public long AppWidgetKeyId { get; set; }
        public long AppId { get; set; }
        public string WidgetKey { get; set; }
        public enum Property
        {
            AppWidgetKeyId,
            AppId,
            WidgetKey,
            StatusName,
            StatusId
        }
        public string __TableName
        {
            get
            {
                return null;
            }
        }
        public SortList GetDefaultSort()
        {
            SortList sortQuery = new SortList();
            sortQuery.Add(new Sort("AppId", Ellano.Data.Enums.SortOrder.Asc));
            return sortQuery;
        }
    }
}
