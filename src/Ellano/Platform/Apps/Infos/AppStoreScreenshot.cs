/*
 * Describes a screenshot image for an app provider. Rows are read from ellano_appstorescreenshots
 * with no joins and sorted by appimageid, lowest first.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
namespace Ellano.Platform.Apps.Infos
{
    public class AppStoreScreenshot : BaseInfo, IInfo
    {
        /// <summary>
        /// AppImageId maps to the appimageid column that GetDefaultSort orders by.
        /// </summary>
        public long AppImageId { get; set; }
        public long AppProviderId { get; set; }
        public string ImageUrl { get; set; }
        public enum Property
        {
            AppProviderId,
            ImageUrl
        }
        public string __TableName
        {
            get { return "ellano_appstorescreenshots"; }
        }
        public override Select GetQuery()
        {
            return new Select("ellano_appstorescreenshots");
        }
        public SortList GetDefaultSort()
        {
            SortList sortQuery = new SortList();
            sortQuery.Add(new Sort("appimageid", Ellano.Data.Enums.SortOrder.Asc));
            return sortQuery;
        }
    }
}
