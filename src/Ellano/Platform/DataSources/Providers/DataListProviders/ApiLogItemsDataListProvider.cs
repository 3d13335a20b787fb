/*
 * Describes, through constant-valued properties only, a data list that reads API log items from a
 * view in the logs data source. It declares the view name and query kind, the search, contact and
 * sort columns, and the full column set with a type id for each column. The class holds no state.
 * Every read of DataListColumns builds a new list, so consumers simply read the properties and get
 * the same values each time.
 */
using System.Collections.Generic;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Resources;
using Ellano.Platform.Keys;

namespace Ellano.Platform.DataSources.Providers.DataListProviders
{
    public class ApiLogItemsDataListProvider : BaseDataListProvider, IDataListProvider
    {
        /// <summary>
        /// The string is in the assembly-qualified "Namespace.Type, Assembly" form. If this class
        /// is renamed, moved to another namespace or built into another assembly, the string must
        /// be updated, or it no longer names this type.
        /// </summary>
        public Package ClassPackage => new Package("Ellano.Platform.DataSources.Providers.DataListProviders.ApiLogItemsDataListProvider, Ellano.Platform.DataSources");

        public string DataListName => "ApiLogItems";

        /// <summary>
        /// This name is read as a view, because QueryType is View and IsStoredProcedure is false.
        /// Changing either of those alone would make the declared query kind disagree with this
        /// name.
        /// </summary>
        public string QueryString => "EllanoDataSources_ApiLogItems";

        public QueryType QueryType => QueryType.View;

        public UniqueKey UniqueKey => DataSources.Resources.DataLists.ApiLogItems;

        public DataListType DataListType => DataListType.UAC;

        /// <summary>
        /// A single column name. The report provider in this document writes several search columns
        /// separated by "|", for example "ApiName|RemotePkId".
        /// </summary>
        public string SearchColumns => "ApiName";

        public string ContactColumns => "CreatedBy";

        public string SortBy => "CreatedDate";

        /// <summary>
        /// No query parameters are declared. The list reads the view as it is.
        /// </summary>
        public string Parameters => null;

        public bool IsStoredProcedure => false;

        /// <summary>
        /// Overrides the base provider's data source, so this list is read from the Logs provider
        /// and not from the base default.
        /// </summary>
        public override DataProvider DataSource => DataProvider.Logs;

        public List<DataListColumn> DataListColumns
        {
            get
            {

                // A new list is built on every read. A caller that adds or removes entries changes
                // only its own copy, and later reads still return all 25 columns.
                List<DataListColumn> DataListColumns = new List<DataListColumn>();
                // ColumnName and AliasName are identical in every entry, so each column is exposed
                // under its view name without renaming.
                DataListColumns.Add(new DataListColumn() { ColumnName = "ApiName", AliasName = "ApiName", DataTypeId = 1 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "RemotePkId", AliasName = "RemotePkId", DataTypeId = 1 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "Status", AliasName = "Status", DataTypeId = 3 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "RequestType", AliasName = "RequestType", DataTypeId = 3 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "RequestUrl", AliasName = "RequestUrl", DataTypeId = 1 });
                // This is written in lower case, unlike SortBy's "CreatedDate". Its type id 7 is
                // the same value the report providers give their createddate columns.
                DataListColumns.Add(new DataListColumn() { ColumnName = "createddate", AliasName = "createddate", DataTypeId = 7 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "ResponseObject", AliasName = "ResponseObject", DataTypeId = 1 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "ExceptionMessage", AliasName = "ExceptionMessage", DataTypeId = 1 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "StackTrace", AliasName = "StackTrace", DataTypeId = 1 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "RequestObject", AliasName = "RequestObject", DataTypeId = 1 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "InnerException", AliasName = "InnerException", DataTypeId = 1 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "ErrorCode", AliasName = "ErrorCode", DataTypeId = 1 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "ApiType", AliasName = "ApiType", DataTypeId = 3 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "versionguid", AliasName = "versionguid", DataTypeId = 1 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "DataApiLogId", AliasName = "DataApiLogId", DataTypeId = 1 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "ApiLogItemId", AliasName = "ApiLogItemId", DataTypeId = 1 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "RefGuid", AliasName = "RefGuid", DataTypeId = 1 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "RefId", AliasName = "RefId", DataTypeId = 4 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "RequestTypeId", AliasName = "RequestTypeId", DataTypeId = 3 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "ApiTypeId", AliasName = "ApiTypeId", DataTypeId = 3 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "StatusCode", AliasName = "StatusCode", DataTypeId = 3 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "DataApiId", AliasName = "DataApiId", DataTypeId = 4 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "DataApiLogUniqueId", AliasName = "DataApiLogUniqueId", DataTypeId = 4 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "UniqueId", AliasName = "UniqueId", DataTypeId = 4 });
                DataListColumns.Add(new DataListColumn() { ColumnName = "Identity", AliasName = "Identity", DataTypeId = 1 });

                return DataListColumns;
            }
        }
    }
}
