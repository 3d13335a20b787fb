/*
 * Describes the services data list. It reads the services table whole with select * and exposes
 * six of its columns, searching on ServiceName and sorting by CreatedDate.
 */
using System.Linq;
using Ellano.Platform.Keys;
using Ellano.Platform.Objects;
using System.Collections.Generic;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Integrations.Resources;

namespace Ellano.Platform.Integrations.Providers.DataListProviders
{
    public class ServicesDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public Package ClassPackage => new Package("Ellano.Platform.Integrations.Providers.DataListProviders.ServicesDataListProvider, Ellano.Platform.Integrations");
        public string DataListName => "Services";
        /// <summary>
        /// select * returns every column of the table, not only the six listed below.
        /// </summary>
        public string QueryString => @"select * from ellanointegrations_services";
        public QueryType QueryType => QueryType.Query;
        public UniqueKey UniqueKey => DataLists.Services;

        public DataListType DataListType => DataListType.Platform;
        public string SearchColumns => "ServiceName";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "CreatedDate";
        public string Parameters => null;
        public bool IsStoredProcedure => false;

        /// <summary>
        /// Bare column names are enough because the query reads one table. The servicename entry
        /// sets no AliasName, while the others repeat their column name as the alias.
        /// </summary>
        public List<DataListColumn> DataListColumns => new List<DataListColumn>()
        {
            new DataListColumn{ ColumnName = "servicename", DataTypeId=1},
            new DataListColumn{ ColumnName = "servicecode", AliasName="servicecode", DataTypeId=1},
            new DataListColumn{ ColumnName = "serviceid", AliasName="serviceid", DataTypeId=4},
            new DataListColumn{ ColumnName = "providerid", AliasName="providerid", DataTypeId=4},
            new DataListColumn{ ColumnName = "statusid", AliasName="statusid", DataTypeId=4},
            new DataListColumn{ ColumnName = "url", AliasName="url", DataTypeId=1},
          
        };
    }
}
