/*
 * Describes a filterable list of active setting types: a dynamic SQL query over one table, the two
 * typed columns it exposes, and a type-and-assembly string naming this class.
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
    /// <summary>
    /// Lists active setting types only (statusid 1), searched by name and ordered by id.
    /// </summary>
    public class SettingTypeDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public UniqueKey UniqueKey => Resources.DataLists.SettingTypeList;

        public bool IsCommon => true;

        public string DataListName => "SettingType";

        /// <summary>
        /// The select * result must contain settingtypeid and settingtypename, since those are the
        /// only columns DataListColumns maps.
        /// </summary>
        public string QueryString => "select * from ellanocommon_settingtypes where statusid = 1";

        public DataListType DataListType => DataListType.FilterView;

        public string SearchColumns => "settingtypename";

        public string ContactColumns => "CreatedBy";

        /// <summary>
        /// Search matches on the name but rows are ordered by id, so results do not come back
        /// alphabetically.
        /// </summary>
        public string SortBy => "settingtypeid";

        public bool IsStoredProcedure => false;


        /// <summary>
        /// This string must match the class's full name and assembly, so moving or renaming the
        /// class means updating it.
        /// </summary>
        public Package ClassPackage => new Package("Ellano.Platform.Common.Providers.DataListProviders.SettingTypeDataListProvider, Ellano.Platform.Common");

        public string Parameters => null;




        public QueryType QueryType => QueryType.DynamicQuery;

        /// <summary>
        /// Column names are used without an alias because the query reads from a single table.
        /// </summary>
        public override List<DataListColumn> DataListColumns
        {
            get
            {
                // The getter builds a fresh list on every call, so changes a caller makes to the
                // returned list never reach later calls.
                List<DataListColumn> dataListColumns = new();
                dataListColumns.Add(new DataListColumn { ColumnName = "settingtypeid", AliasName = "settingtypeid", DataTypeId = DataTypes.Integer });
                dataListColumns.Add(new DataListColumn { ColumnName = "settingtypename", AliasName = "settingtypename", DataTypeId = DataTypes.Text });
                return dataListColumns;
            }
        }
    }
}
