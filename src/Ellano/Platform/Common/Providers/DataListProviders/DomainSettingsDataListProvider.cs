/*
 * Defines a filter-view data list of domain settings. A fixed SQL query joins domains to their
 * settings and to the setting types, keeping only domains whose statusid is 1. A column map gives
 * each output column its table-qualified name, alias and data type. The table aliases in that map
 * (d, ds, s) must stay in step with the aliases in QueryString, and each AliasName must match a
 * selected column name.
 */
using System.Collections.Generic;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.DataSources.Infos;
using DataListColumn = Ellano.Platform.DataSources.Requests.DataListColumn;
using DataTypes = Ellano.Platform.Data.Enums.DataTypes;
using QueryType = Ellano.Platform.DataSources.Enums.QueryType;
using DataListType = Ellano.Platform.DataSources.Enums.DataListType;

namespace Ellano.Platform.Common.Providers.DataListProviders
{
    public class DomainSettingsDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public UniqueKey UniqueKey => Resources.DataLists.DomainSettingsList;

        public bool IsCommon => true;

        public string DataListName => "DomainSettings";

        /// <summary>
        /// Both joins are inner joins. A domain with no settings rows is left out, and so is a
        /// setting whose settingtypeid has no settingtypes row. Each result row is one setting of
        /// one active domain.
        /// </summary>
        public string QueryString => "select d.domainid,d.domainurl,ds.domainsettingid,ds.settingtypeid ,s.settingtypename,ds.settingvalue,ds.settingvalue1,ds.settingvalue2 from ellanocommon_domains d inner join ellanocommon_domainsettings ds ON ds.domainid = d.domainid inner join ellanocommon_settingtypes s on ds.settingtypeid = s.settingtypeid where d.statusid = 1";

        public DataListType DataListType => DataListType.FilterView;

        /// <summary>
        /// Search and sort both use the domain setting id; the contact column is CreatedBy, which
        /// the query does not select.
        /// </summary>
        public string SearchColumns => "DomainSettingid";

        public string ContactColumns => "CreatedBy";

        public string SortBy => "DomainSettingid";

        public bool IsStoredProcedure => false;


        /// <summary>
        /// The string holds the fully qualified type name, then the assembly name; it has to be
        /// updated if the class is renamed or moved.
        /// </summary>
        public Package ClassPackage => new Package("Ellano.Platform.Common.Providers.DataListProviders.DomainSettingsDataListProvider, Ellano.Platform.Common");

        public string Parameters => null;




        public QueryType QueryType => QueryType.DynamicQuery;

        /// <summary>
        /// Builds a new list on each read. The eight entries follow the SELECT list in order:
        /// ColumnName keeps the table prefix for use in the query, and AliasName is the bare output
        /// name.
        /// </summary>
        public override List<DataListColumn> DataListColumns
        {
            get
            {
                List<DataListColumn> dataListColumns = new();
                dataListColumns.Add(new DataListColumn { ColumnName = "d.domainid", AliasName = "domainid", DataTypeId = DataTypes.Integer });
                dataListColumns.Add(new DataListColumn { ColumnName = "d.domainurl", AliasName = "domainurl", DataTypeId = DataTypes.Text });
                dataListColumns.Add(new DataListColumn { ColumnName = "ds.domainsettingid", AliasName = "domainsettingid", DataTypeId = DataTypes.Integer });
                dataListColumns.Add(new DataListColumn { ColumnName = "ds.settingtypeid", AliasName = "settingtypeid", DataTypeId = DataTypes.Integer });
                dataListColumns.Add(new DataListColumn { ColumnName = "s.settingtypename", AliasName = "settingtypename", DataTypeId = DataTypes.Text });
                dataListColumns.Add(new DataListColumn { ColumnName = "ds.settingvalue", AliasName = "settingvalue", DataTypeId = DataTypes.Text });
                dataListColumns.Add(new DataListColumn { ColumnName = "ds.settingvalue1", AliasName = "settingvalue1", DataTypeId = DataTypes.Text });
                dataListColumns.Add(new DataListColumn { ColumnName = "ds.settingvalue2", AliasName = "settingvalue2", DataTypeId = DataTypes.Text });
                return dataListColumns;
            }
        }
    }
}
