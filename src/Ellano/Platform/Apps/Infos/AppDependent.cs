/*
 * Describes a dependency between two installed apps and builds the query that lists them. GetQuery
 * reads ellano_appdependencies and joins the owning app on installedappid. It also joins the
 * dependent app, aliased dp, on dependentid. GetDefaultSort orders the rows by appindex.
 */
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using File = Ellano.Core.Helpers.Files.Infos.File;

namespace Ellano.Platform.Apps.Infos
{
    public class AppDependent : BaseInfo, IInfo
    {
        #region #2 Enums
        public enum Property
        {
            AppDependentId,
            InstalledAppId,
            DependentId,
            DependentType,
        }
        #endregion
        #region #4 Properties 'Public' 'Sync'

        public long AppDependentId { get; set; }
        public long InstalledAppId { get; set; }
        public long DependentId { get; set; }
        public int DependentType { get; set; }
        public int AppIndex { get; set; }
        public string AppTitle { get; set; }

        #endregion
        /// <summary>
        /// Returns vw_ellano_appdependencies, a different name from the ellano_appdependencies
        /// table that GetQuery reads with its joins.
        /// </summary>
        public string __TableName { get { return "vw_ellano_appdependencies"; } }

        public override Select GetQuery()
        {
            // statusid and appuniqueid come from the owning app, while apptitle comes from dp and
            // is null when dependentid matches no installed app. dependentappstatus and
            // statuscolor are constants, so every row reads 'Installed' and 'green' whatever the
            // dependent app's state.
            var select = new Select("ellano_appdependencies")
                .Columns("ellano_appdependencies.appdependentid",
                    "ellano_appdependencies.installedappid",
                    "ellano_appdependencies.dependentid",
                    "ellano_appdependencies.dependenttype",
                    "dp.apptitle",
                    "ellano_installedapps.statusid",
                    "ellano_appdependencies.appindex",
                    "ellano_installedapps.uniqueid AS appuniqueid",
                    "'Installed' as dependentappstatus",
                    "'green' as statuscolor"
                )
                .InnerJoin("ellano_installedapps",
                    Ellano.Data.Expressions.Exp.EqColumns("ellano_appdependencies.installedappid", "ellano_installedapps.installedappid")
                )
                .LeftOuterJoin("ellano_installedapps dp",
                    Ellano.Data.Expressions.Exp.EqColumns("ellano_appdependencies.dependentid", "dp.installedappid")
                );
            return select;
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("appindex"));
            return sort;
        }
    }
}
