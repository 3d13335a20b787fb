/*
 * Defines a filter-view data list over every row of ellanocommon_domains, searched and sorted by
 * domain URL. Only domainid and domainurl are described as typed columns.
 */
using System.Collections.Generic;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Infos;
using DataListColumn = Ellano.Platform.DataSources.Requests.DataListColumn;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Keys;
using DataTypes = Ellano.Platform.Data.Enums.DataTypes;

namespace Ellano.Platform.Common.Providers.DataListProviders
{
    public class DomainsDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public UniqueKey UniqueKey => Resources.DataLists.DomainList;

        public bool IsCommon => true;

        public string DataListName => "Domains";

        /// <summary>
        /// There is no WHERE clause, so domains of every status are included, unlike the settings
        /// list, which keeps only statusid 1.
        /// </summary>
        public string QueryString => "select * from ellanocommon_domains";

        public DataListType DataListType => DataListType.FilterView;

        public string SearchColumns => "DomainUrl";

        public string ContactColumns => "CreatedBy";

        public string SortBy => "DomainUrl";

        public bool IsStoredProcedure => false;


        public Package ClassPackage => new Package("Ellano.Platform.Common.Providers.DataListProviders.DomainsDataListProvider, Ellano.Platform.Common");

        public string Parameters => null;




        public QueryType QueryType => QueryType.DynamicQuery;

        /// <summary>
        /// Column names are unprefixed because the query reads from a single table; the getter
        /// builds a new two-entry list on each read.
        /// </summary>
        public override List<DataListColumn> DataListColumns
        {
            get
            {
                List<DataListColumn> dataListColumns = new();
                dataListColumns.Add(new DataListColumn { ColumnName = "domainid", AliasName = "domainid", DataTypeId = DataTypes.Integer });
                dataListColumns.Add(new DataListColumn { ColumnName = "domainurl", AliasName = "domainurl", DataTypeId = DataTypes.Text });
                return dataListColumns;
            }
        }
    }
}
