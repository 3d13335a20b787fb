/*
 * Supplies the app store lookup list: a fixed query over installed apps that leaves out the app
 * titled "App Store", with five of its twelve selected columns declared. Every member returns a
 * constant or a newly built object.
 */
using Ellano.Platform.DevOrgs.Resources;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Apps.Providers.DataListProviders
{
    public class AppStoreDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public Package ClassPackage => new Package("Ellano.Platform.Apps.Providers.DataListProviders.AppStoreDataListProvider, Ellano.Platform.Apps.Providers");
        public string DataListName => "AppStore";
        /// <summary>
        /// In SQL a row whose apptitle is NULL also fails the != test, so such rows are dropped
        /// along with the one titled "App Store".
        /// </summary>
        public string QueryString => "select installedappid,apptitle,iconname,uniqueid,description,statusid,wishlist,createddate,createdby,lastupdateddate,lastupdatedby,imageurl FROM ellano_installedapps where apptitle!='App Store'";
        public QueryType QueryType => QueryType.Generated;
        public UniqueKey UniqueKey => Apps.Resources.DataLists.AppStore;
        public DataListType DataListType => DataListType.Lookup;
        /// <summary>
        /// Empty rather than null, as SortBy is; what an empty value means is decided by the code
        /// that reads these members.
        /// </summary>
        public string SearchColumns => "";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "";
        public string Parameters => null;
        public bool IsStoredProcedure => false;
        public List<DataListColumn> DataListColumns
        {
            get
            {
                // Built anew on every read; the order of the Add calls is the order of the entries
                // in the returned list.
                var dataListColumns = new List<DataListColumn>();
                dataListColumns.Add(new DataListColumn { ColumnName = "installedappid", AliasName = "installedappid", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "apptitle", AliasName = "apptitle", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "iconname", AliasName = "iconname", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "uniqueid", AliasName = "uniqueid", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "imageurl", AliasName = "imageurl", DataTypeId = 1 });
                return dataListColumns;
            }
        }
    }
}
