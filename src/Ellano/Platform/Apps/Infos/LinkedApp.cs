/*
 * Describes an app linked to an app provider. GetQuery lists installed apps and left-joins
 * ellano_userapps on installedappid. GetDefaultSort orders rows by AppTitle, ascending.
 * __TableName names a view that differs from the table GetQuery reads.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
namespace Ellano.Platform.Apps.Infos
{
    public class LinkedApp : BaseInfo, IInfo
    {
        public long LinkedAppId { get; set; }
        public long AppProviderId { get; set; }
        public long ConnectedAppId { get; set; }
        public string AppProviderUniqueId { get; set; }
        public string LinkedAppUniqueId { get; set; }
        public string AppTitle { get; set; }
        public string Url { get; set; }
        public string AppImage { get; set; }
        public enum Property
        {
            LinkedAppId,
            AppProviderId,
            DependentId,
            AppProviderUniqueId,
            ConnectedAppUniqueId
        }
        public string __TableName
        {
            get { return "vw_ellanonavigation_linkedappsinfo"; }
        }
        /// <summary>
        /// GetQuery reads only installed app ID, title and index from ellano_installedapps.
        /// Properties such as LinkedAppId, Url and AppImage are not selected here.
        /// </summary>
        public override Select GetQuery()
        {
            // appindex is selected even though no property here holds it.
            string[] selectQuery =
            {            
                "ellano_installedapps.installedappid",
                "ellano_installedapps.apptitle" ,
                "ellano_installedapps.appindex" 
            };
            // The left outer join keeps installed apps that have no user app row. No grouping or
            // distinct is applied, so an installed app with several matching ellano_userapps rows
            // comes back once per match.
            return new Select("ellano_installedapps").Columns(selectQuery)
            .LeftOuterJoin("ellano_userapps", Exp.EqColumns("ellano_installedapps.installedappid", "ellano_userapps.installedappid"));
        }
        public SortList GetDefaultSort()
        {
            SortList sortQuery = new SortList();
            sortQuery.Add(new Sort("AppTitle", Ellano.Data.Enums.SortOrder.Asc));
            return sortQuery;
        }
    }
}
