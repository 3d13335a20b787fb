/*
 * Defines the dependent apps lookup list. Each dependency row is joined to the app that owns it
 * and, a second time under the alias dp, to the app it points at, and a status label and colour
 * are derived from that target app. Five columns are declared, and search and sort use apptitle.
 */
using Ellano.Platform.DevOrgs.Resources;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Apps.Providers.DataListProviders
{
    public class DependentAppsDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public Package ClassPackage => new Package("Ellano.Platform.Apps.Providers.DataListProviders.DependentAppsDataListProvider, Ellano.Platform.Apps.Providers");
        public string DataListName => "Dependent Apps";
        /// <summary>
        /// apptitle comes from dp, the dependency target, while statusid and appuniqueid come from
        /// the owning app. Both CASE columns are set only when dependenttype is 1: a dp.statusid of
        /// 1 gives 'Installed' and 'green', 2 gives 'Uninstalled' and 'red', and anything else
        /// gives NULL. A dependenttype of 2, or a dependentid with no matching app (dp columns NULL
        /// through the LEFT JOIN), gives NULL in both.
        /// </summary>
        public string QueryString => "SELECT ellano_appdependencies.appdependentid,ellano_appdependencies.installedappid,ellano_appdependencies.dependentid,ellano_appdependencies.dependenttype,dp.apptitle,ellano_installedapps.statusid,CASE WHEN dp.statusid = 1 AND ellano_appdependencies.dependenttype = 1 THEN 'Installed'::text WHEN dp.statusid = 2 AND ellano_appdependencies.dependenttype = 1 THEN 'Uninstalled'::text ELSE NULL::text END AS dependentappstatus,CASE WHEN dp.statusid = 1 AND ellano_appdependencies.dependenttype = 1 THEN 'green'::text WHEN dp.statusid = 2 AND ellano_appdependencies.dependenttype = 1 THEN 'red'::text ELSE NULL::text END AS statuscolor,ellano_appdependencies.appindex,ellano_installedapps.uniqueid AS appuniqueid FROM ellano_appdependencies JOIN ellano_installedapps ON ellano_appdependencies.installedappid = ellano_installedapps.installedappid LEFT JOIN ellano_installedapps dp ON ellano_appdependencies.dependentid = dp.installedappid";
        public QueryType QueryType => QueryType.Generated;
        public UniqueKey UniqueKey => Apps.Resources.DataLists.DependentApps;
        public DataListType DataListType => DataListType.Lookup;
        public string SearchColumns => "apptitle";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "apptitle";
        public string Parameters => null;
        public bool IsStoredProcedure => false;
        public List<DataListColumn> DataListColumns
        {
            get
            {
                // A new list on each read, holding the two ids, the title and the two derived
                // status columns.
                var dataListColumns = new List<DataListColumn>();
                dataListColumns.Add(new DataListColumn { ColumnName = "dependentid", AliasName = "", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "installedappid", AliasName = "", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "apptitle", AliasName = "", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "dependentappstatus", AliasName = "", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "statuscolor", AliasName = "", DataTypeId = 1 });
                return dataListColumns;
            }
        }
    }
}
