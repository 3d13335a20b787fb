/*
 * Describes the list of saved data lists. It joins each one to the contact who created it, so rows
 * carry a creator name as well as a creator id.
 */
using System.Collections.Generic;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using DataLists = Ellano.Platform.DataSources.Resources.DataLists;

namespace Ellano.Platform.DataSources.Providers.DataListProviders;

public class DataListBuilderDataListProvider : BaseDataListProvider, IDataListProvider
{
    public Package ClassPackage => new Package("Ellano.Platform.DataSources.Providers.DataListProviders.DataListBuilderDataListProvider, Ellano.Platform.DataSources");
    public string DataListName => "DataListBuilder";

    /// <summary>
    /// The LEFT JOIN on dt.createdby = ct.contactid keeps data lists whose creator has no contact
    /// row; their createdbyname is then null.
    /// </summary>
    public string QueryString =>
        @"select dt.datalistid,dt.datalistname,dt.createddate,dt.createdby as createdby,dt.createddate as createddate,dt.querytypeid,dt.statusid as statusid,ct.contactname as createdbyname,dt.versionguid as versionguid from ellanodatasources_datalists dt left join galmeliocrm_contacts ct on dt.createdby=ct.contactid";

    public QueryType QueryType => QueryType.Sql;
    public UniqueKey UniqueKey => DataLists.DataList;
    public DataListType DataListType => DataListType.InternalImplementation;

    /// <summary>
    /// ColumnName keeps the dt. or ct. alias from QueryString, and AliasName gives the result name,
    /// so ct.contactname is exposed as createdbyname.
    /// </summary>
    public List<DataListColumn> DataListColumns => new()
    {
        new DataListColumn { ColumnName = "dt.datalistid", AliasName = "datalistid", DataTypeId = 4 },
        new DataListColumn { ColumnName = "dt.datalistname", AliasName = "datalistname", DataTypeId = 1 },
        new DataListColumn { ColumnName = "dt.querytypeid", AliasName = "querytypeid", DataTypeId = 4 },
        new DataListColumn { ColumnName = "dt.createdby", AliasName = "createdby", DataTypeId = 4 },
        new DataListColumn { ColumnName = "ct.contactname", AliasName = "createdbyname", DataTypeId = 1 },
        new DataListColumn { ColumnName = "dt.statusid", AliasName = "statusid", DataTypeId = 4 },
        new DataListColumn { ColumnName = "dt.createddate", AliasName = "createddate", DataTypeId = 4 },
        new DataListColumn { ColumnName = "dt.versionguid", AliasName = "versionguid", DataTypeId = 4 }
    };

    public string SearchColumns => "DataListName";
    /// <summary>
    /// Unlike the other providers, the creator column carries the dt. prefix, matching the table
    /// alias in QueryString, rather than a bare name.
    /// </summary>
    public string ContactColumns => "dt.CreatedBy";
    public string SortBy => "DataListName";
    public string Parameters => null;
    public bool IsStoredProcedure => false;
}
