/*
 * Describes a queue-items data list to the data-source layer: where to read it from, which columns
 * it exposes, and how rows are searched, sorted and tied to their creator. Every member is a
 * read-only expression-bodied property. The class therefore holds no state, and a new Package or
 * column list is built each time one is read.
 */
using System.Collections.Generic;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using DataLists = Ellano.Platform.DataSources.Resources.DataLists;

namespace Ellano.Platform.DataSources.Providers.DataListProviders;

public class ApiQueueDataListProvider : BaseDataListProvider, IDataListProvider
{
    /// <summary>
    /// Holds this class's namespace-qualified type name followed by the assembly name, in .NET's
    /// assembly-qualified form. Renaming or moving the class without editing this string leaves it
    /// naming a type that no longer exists.
    /// </summary>
    public Package ClassPackage => new Package("Ellano.Platform.DataSources.Providers.DataListProviders.ApiQueueDataListProvider, Ellano.Platform.DataSources");
    public string DataListName => "ApiQueue";
    /// <summary>
    /// This is a single object name rather than a full SELECT like the one the data API provider
    /// embeds. That is why every column below uses the same text for ColumnName and AliasName, with
    /// no table prefix.
    /// </summary>
    public string QueryString => "EllanoIntegrations_ApiQueueItems";
    public QueryType QueryType => QueryType.Sql;
    public UniqueKey UniqueKey => DataLists.ApiQueue;
    public DataListType DataListType => DataListType.InternalImplementation;
    /// <summary>
    /// Overrides the base class's data source. The data API and data-list-builder providers keep
    /// the inherited value.
    /// </summary>
    public override DataProvider DataSource => DataProvider.EllanoDataListProvider;

    /// <summary>
    /// The getter builds a new list on each access, so a caller that adds or edits columns changes
    /// only its own copy. The RefColumnName1 to RefColumnName4 entries each sit beside a matching
    /// RefColumnValue entry.
    /// </summary>
    public List<DataListColumn> DataListColumns => new()
    {
        new DataListColumn { ColumnName = "RemotePkId", AliasName = "RemotePkId", DataTypeId = 4 },
        new DataListColumn { ColumnName = "ApiStatus", AliasName = "ApiStatus", DataTypeId = 1 },
        new DataListColumn { ColumnName = "ResponseStatus", AliasName = "ResponseStatus", DataTypeId = 1 },
        new DataListColumn { ColumnName = "createddate", AliasName = "createddate", DataTypeId = 7 },
        new DataListColumn { ColumnName = "RefColumnName1", AliasName = "RefColumnName1", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnValue1", AliasName = "RefColumnValue1", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RequestObject", AliasName = "RequestObject", DataTypeId = 1 },
        new DataListColumn { ColumnName = "MethodName", AliasName = "MethodName", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RequestUrl", AliasName = "RequestUrl", DataTypeId = 1 },
        new DataListColumn { ColumnName = "Identity", AliasName = "Identity", DataTypeId = 1 },
        new DataListColumn { ColumnName = "TenantName", AliasName = "TenantName", DataTypeId = 1 },
        new DataListColumn { ColumnName = "ApiQueueId", AliasName = "ApiQueueId", DataTypeId = 1 },
        new DataListColumn { ColumnName = "versionguid", AliasName = "versionguid", DataTypeId = 1 },
        new DataListColumn { ColumnName = "ApiStatusId", AliasName = "ApiStatusId", DataTypeId = 3 },
        new DataListColumn { ColumnName = "RefColumnName2", AliasName = "RefColumnName2", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnValue2", AliasName = "RefColumnValue2", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnName3", AliasName = "RefColumnName3", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnValue3", AliasName = "RefColumnValue3", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnName4", AliasName = "RefColumnName4", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefColumnValue4", AliasName = "RefColumnValue4", DataTypeId = 1 },
        new DataListColumn { ColumnName = "RefId", AliasName = "RefId", DataTypeId = 4 }
    };

    public string SearchColumns => "";
    public string ContactColumns => "CreatedBy";
    public string SortBy => "CreatedDate";
    public string Parameters => null;
    public bool IsStoredProcedure => false;
}
