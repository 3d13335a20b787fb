/*
 * Describes the data API catalogue as a data list. It pairs a hand-written SQL join with the
 * subset of the join's result columns that callers see, plus search, sort and creator settings.
 * All members are read-only properties with no shared state, so each read of ClassPackage or
 * DataListColumns yields a new object.
 */
using System.Collections.Generic;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using DataLists = Ellano.Platform.DataSources.Resources.DataLists;

namespace Ellano.Platform.DataSources.Providers.DataListProviders;

public class DataApiDataListProvider : BaseDataListProvider, IDataListProvider
{
    public Package ClassPackage => new Package("Ellano.Platform.DataSources.Providers.DataListProviders.DataApiDataListProvider, Ellano.Platform.DataSources");
    public string DataListName => "Data Api";

    /// <summary>
    /// The LEFT JOIN keeps every data API row even when no method provider matches its
    /// methodproviderid; the b columns then come back null. Both tables have a methodname column,
    /// so the provider's one is renamed methodfullname to keep the two apart in the result.
    /// </summary>
    public string QueryString =>
        @"SELECT a.dataapiid,a.uniqueid,a.apiname,a.packagename,a.appname,a.modulename,a.methodname,a.idvalue,a.methodproviderid,a.fromurl,a.description,a.installedappid,a.paramname1,a.paramname2,a.paramname3,a.paramname4,a.paramname5,a.paramname6,a.paramname7,a.paramname8,a.mappingjson,a.executiontypeid,b.methodname AS methodfullname,b.paramtypes,a.requesttypeid,b.requestjson,b.systemname,a.versionguid,a.staticfilter,a.isdefault,a.createddate,a.createdby,a.hasidvalue,a.apitypeid,b.uniqueid AS methodprovideruniqueid,a.enablelog,a.lastupdateddate,a.lastupdatedby,a.statusid FROM ellanodatasources_dataapis a LEFT JOIN ellanodatasources_methodproviders b ON a.methodproviderid = b.methodproviderid";

    public QueryType QueryType => QueryType.Sql;
    public UniqueKey UniqueKey => DataLists.DataApi;
    public DataListType DataListType => DataListType.InternalImplementation;

    /// <summary>
    /// Each ColumnName carries the table alias used in QueryString (a. or b.), while AliasName is
    /// the column's name in the result set. For example, b.methodname maps to methodfullname,
    /// matching the AS clause, and a.methodname maps to methodname. Every ColumnName here appears
    /// in the SELECT, which also returns columns that are not listed, such as the paramname and
    /// mappingjson fields.
    /// </summary>
    public List<DataListColumn> DataListColumns => new()
    {
        new DataListColumn { ColumnName = "a.dataapiid", AliasName = "dataapiid", DataTypeId = 4 },
        new DataListColumn { ColumnName = "a.apiname", AliasName = "apiname", DataTypeId = 1 },
        new DataListColumn { ColumnName = "a.packagename", AliasName = "packagename", DataTypeId = 1 },
        new DataListColumn { ColumnName = "a.appname", AliasName = "appname", DataTypeId = 1 },
        new DataListColumn { ColumnName = "a.modulename", AliasName = "modulename", DataTypeId = 1 },
        new DataListColumn { ColumnName = "a.methodname", AliasName = "methodname", DataTypeId = 1 },
        new DataListColumn { ColumnName = "a.versionguid", AliasName = "versionguid", DataTypeId = 1 },
        new DataListColumn { ColumnName = "a.createddate", AliasName = "createddate", DataTypeId = 7 },
        new DataListColumn { ColumnName = "a.createdby", AliasName = "createdby", DataTypeId = 4 },
        new DataListColumn { ColumnName = "a.lastupdateddate", AliasName = "lastupdateddate", DataTypeId = 7 },
        new DataListColumn { ColumnName = "a.lastupdatedby", AliasName = "lastupdatedby", DataTypeId = 4 },
        new DataListColumn { ColumnName = "a.statusid", AliasName = "statusid", DataTypeId = 3 },
        new DataListColumn { ColumnName = "b.requestjson", AliasName = "requestjson", DataTypeId = 1 },
        new DataListColumn { ColumnName = "b.systemname", AliasName = "systemname", DataTypeId = 1 },
        new DataListColumn { ColumnName = "b.paramtypes", AliasName = "paramtypes", DataTypeId = 1 },
        new DataListColumn { ColumnName = "b.methodname", AliasName = "methodfullname", DataTypeId = 1 }
    };

    /// <summary>
    /// The search, creator and sort settings use bare column names without the a. prefix that the
    /// column list carries.
    /// </summary>
    public string SearchColumns => "ApiName";
    public string ContactColumns => "CreatedBy";
    public string SortBy => "DataApiId";
    public string Parameters => null;
    public bool IsStoredProcedure => false;
}
