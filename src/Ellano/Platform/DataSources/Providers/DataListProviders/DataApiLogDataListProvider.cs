/*
 * Exposes the data API log as a data list: a named source, columns covering request, response,
 * error and count details, and search, sort and creator settings. All members are stateless
 * expression-bodied properties, so each read of ClassPackage or DataListColumns yields a new
 * object.
 */
using System.Collections.Generic;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using DataLists = Ellano.Platform.DataSources.Resources.DataLists;

namespace Ellano.Platform.DataSources.Providers.DataListProviders;

public class DataApiLogDataListProvider : BaseDataListProvider, IDataListProvider
{
    /// <summary>
    /// Must stay in step with the class name, namespace and assembly, because it is the
    /// assembly-qualified type name written out as text.
    /// </summary>
    public Package ClassPackage => new Package("Ellano.Platform.DataSources.Providers.DataListProviders.DataApiLogDataListProvider, Ellano.Platform.DataSources");
    public string DataListName => "DataApiLog";
    /// <summary>
    /// A bare object name rather than a SELECT statement, so ColumnName and AliasName are the same
    /// for every column and no alias prefix is needed.
    /// </summary>
    public string QueryString => "EllanoDataSources_DataApiLog";
    public QueryType QueryType => QueryType.Sql;
    public UniqueKey UniqueKey => DataLists.DataApiLog;
    public DataListType DataListType => DataListType.InternalImplementation;
    /// <summary>
    /// Overridden here as in the queue provider, while the data API and data-list-builder providers
    /// rely on the inherited value.
    /// </summary>
    public override DataProvider DataSource => DataProvider.EllanoDataListProvider;

    /// <summary>
    /// A new list is built on each access, so callers cannot alter the shared definition. The
    /// columns come in related groups. RefColumnName1 to RefColumnName4 each have a matching
    /// RefColumnValue. RequestType and ApiType each sit beside a RequestTypeId or ApiTypeId column
    /// with a different DataTypeId. TotalCount, SuccessCount and ErrorCount share one DataTypeId
    /// with Status and StatusCode.
    /// </summary>
    public List<DataListColumn> DataListColumns => new()
    {
        new DataListColumn { ColumnName = "ApiName", AliasName = "ApiName", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RemotePkId", AliasName = "RemotePkId", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RequestType", AliasName = "RequestType", DataTypeId = 1 },
        new DataListColumn { ColumnName = "Status", AliasName = "Status", DataTypeId = 3 },
        new DataListColumn { ColumnName = "createddate", AliasName = "createddate", DataTypeId = 7 },
        new DataListColumn { ColumnName = "ResponseObject", AliasName = "ResponseObject", DataTypeId = 1 },
        new DataListColumn { ColumnName = "ExceptionMessage", AliasName = "ExceptionMessage", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RequestUrl", AliasName = "RequestUrl", DataTypeId = 1 },
        new DataListColumn { ColumnName = "StackTrace", AliasName = "StackTrace", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RequestObject", AliasName = "RequestObject", DataTypeId = 1 },
        new DataListColumn { ColumnName = "InnerException", AliasName = "InnerException", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnName1", AliasName = "RefColumnName1", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnValue1", AliasName = "RefColumnValue1", DataTypeId = 1 },
        new DataListColumn { ColumnName = "Identity", AliasName = "Identity", DataTypeId = 1 },
        new DataListColumn { ColumnName = "ApiType", AliasName = "ApiType", DataTypeId = 1 },
        new DataListColumn { ColumnName = "versionguid", AliasName = "versionguid", DataTypeId = 1 },
        new DataListColumn { ColumnName = "TenantName", AliasName = "TenantName", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefGuid", AliasName = "RefGuid", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefId", AliasName = "RefId", DataTypeId = 4 },
        new DataListColumn { ColumnName = "RequestTypeId", AliasName = "RequestTypeId", DataTypeId = 3 },
        new DataListColumn { ColumnName = "ApiTypeId", AliasName = "ApiTypeId", DataTypeId = 3 },
        new DataListColumn { ColumnName = "StatusCode", AliasName = "StatusCode", DataTypeId = 3 },
        new DataListColumn { ColumnName = "DataApiId", AliasName = "DataApiId", DataTypeId = 4 },
        new DataListColumn { ColumnName = "ErrorCode", AliasName = "ErrorCode", DataTypeId = 1 },
        new DataListColumn { ColumnName = "TotalCount", AliasName = "TotalCount", DataTypeId = 3 },
        new DataListColumn { ColumnName = "SuccessCount", AliasName = "SuccessCount", DataTypeId = 3 },
        new DataListColumn { ColumnName = "ErrorCount", AliasName = "ErrorCount", DataTypeId = 3 },
        new DataListColumn { ColumnName = "UniqueId", AliasName = "UniqueId", DataTypeId = 1 },
        new DataListColumn { ColumnName = "PkId", AliasName = "PkId", DataTypeId = 4 },
        new DataListColumn { ColumnName = "DataApiLogId", AliasName = "DataApiLogId", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnName2", AliasName = "RefColumnName2", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnValue2", AliasName = "RefColumnValue2", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnName3", AliasName = "RefColumnName3", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnValue3", AliasName = "RefColumnValue3", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnName4", AliasName = "RefColumnName4", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnValue4", AliasName = "RefColumnValue4", DataTypeId = 1 }
    };

    /// <summary>
    /// Searching uses ApiName and sorting uses CreatedDate, a column the list spells createddate.
    /// Parameters stays null, and the source is not marked as a stored procedure.
    /// </summary>
    public string SearchColumns => "ApiName";
    public string ContactColumns => "CreatedBy";
    public string SortBy => "CreatedDate";
    public string Parameters => null;
    public bool IsStoredProcedure => false;
}
