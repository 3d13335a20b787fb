/*
 * Describes a lookup data list over the app-permission table: its name, key, raw select query,
 * search and sort columns and column definitions are fixed values read through the
 * IDataListProvider members.
 */
using Ellano.Platform.DevOrgs.Resources;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Apps.Providers.DataListProviders
{
    public class AppPermissionDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public Package ClassPackage => new Package("Ellano.Platform.Apps.Providers.DataListProviders.AppPermissionDataListProvider, Ellano.Platform.Apps.Providers");
        public string DataListName => "AppPermission";
        /// <summary>
        /// Selects every table column, but only the five columns in DataListColumns are described,
        /// so any other returned column has no declared type here.
        /// </summary>
        public string QueryString => "select * from ellanopermissions_apppermissions";
        public QueryType QueryType => QueryType.Generated;
        public UniqueKey UniqueKey => Apps.Resources.DataLists.AppPermission;
        public DataListType DataListType => DataListType.Lookup;
        public string SearchColumns => "settingname";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "settingname";
        public string Parameters => null;
        public bool IsStoredProcedure => false;
        /// <summary>
        /// Overrides the base list, and a new list is built on each read, so changes a caller makes
        /// to it are not kept.
        /// </summary>
        public override List<DataListColumn> DataListColumns => new List<DataListColumn>
        {
            new DataListColumn  { ColumnName = "apppermissionid", AliasName = "", DataTypeId = 4 },
            new DataListColumn  { ColumnName = "settingname", AliasName = "", DataTypeId = 1 },
             new DataListColumn  { ColumnName = "description", AliasName = "", DataTypeId = 1 },
            new DataListColumn  { ColumnName = "permissionlevelid", AliasName = "", DataTypeId = 3 },
             new DataListColumn  { ColumnName = "applicablevalues", AliasName = "", DataTypeId = 1 },
        };
    }
}
