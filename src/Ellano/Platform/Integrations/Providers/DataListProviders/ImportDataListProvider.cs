/*
 * Describes two read-only data lists over portability data. Each is a fixed set of properties: the
 * SQL text, the list name and key, the search, contact and sort columns, and the column
 * definitions. Imports joins each import row to the user who created it and to its portability
 * provider, and turns the numeric status into a text label. Portability reads the provider table
 * as it is. Neither class holds state, and every property is expression-bodied, so each read
 * returns a new value and the order of reads does not matter.
 */
using System.Linq;
using Ellano.Platform.Keys;
using Ellano.Platform.Objects;
using System.Collections.Generic;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Portability.Resources;

namespace Ellano.Platform.Integrations.Providers.DataListProviders
{
    /// <summary>
    /// Lists import records. Both joins are LEFT JOINs, so an import whose createdby matches no
    /// user, or whose provider id matches no provider, still appears, with createdbyname or
    /// portabilityprovidername set to null.
    /// </summary>
    public class ImportDataListProvider : BaseDataListProvider, IDataListProvider
    {
        /// <summary>
        /// Assembly-qualified type name in the usual .NET "Type, Assembly" form. Because it is a
        /// literal, renaming the class, namespace or assembly leaves it pointing at the old name.
        /// </summary>
        public Package ClassPackage => new Package("Ellano.Platform.Integrations.Providers.DataListProviders.ImportDataListProvider, Ellano.Platform.Integrations");
        public string DataListName => "Imports";
        /// <summary>
        /// The CASE turns importstatusid into a label: 1 gives Draft, 2 Process, 3 Aborted and 4
        /// Complete, while any other value, such as 5 or NULL, gives a NULL importstatus. Columns
        /// carry table prefixes so that names shared by the joined tables, such as createdby, stay
        /// unambiguous.
        /// </summary>
        public string QueryString => @"SELECT ellanoportable_imports.importid,ellanoportable_imports.portabilityproviderid,ellanoportable_imports.importfilepath,ellanoportable_imports.actualpath,ellanoportable_imports.branchid,ellanoportable_imports.importedcount,ellanoportable_imports.importstatusid,ellanoportable_imports.errorcount,ellanoportable_imports.versionguid,ellanoportable_imports.createdby,ellanoportable_imports.createddate,ellanoportable_imports.tenantid,ellanocmn_users.username AS createdbyname,ellanoportable_portabilityproviders.portabilityprovidername,ellanoportable_imports.lastupdateddate,    CASE WHEN ellanoportable_imports.importstatusid = 1 THEN 'Draft' WHEN ellanoportable_imports.importstatusid = 2 THEN 'Process' WHEN ellanoportable_imports.importstatusid = 3 THEN 'Aborted' WHEN ellanoportable_imports.importstatusid = 4 THEN 'Complete' ELSE NULL END AS importstatus FROM ellanoportable_imports LEFT JOIN ellanocmn_users ON ellanoportable_imports.createdby = ellanocmn_users.userid LEFT JOIN ellanoportable_portabilityproviders ON ellanoportable_imports.portabilityproviderid = ellanoportable_portabilityproviders.portabilityproviderid";
        public QueryType QueryType => QueryType.Query;
        public UniqueKey UniqueKey => DataLists.Imports;

        public DataListType DataListType => DataListType.Platform;
        /// <summary>
        /// Empty string, so this list names no search column.
        /// </summary>
        public string SearchColumns => "";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "CreatedDate";
        public string Parameters => null;
        public bool IsStoredProcedure => false;

        /// <summary>
        /// Built anew on every read. Each entry pairs a SQL expression with the alias it has in
        /// QueryString. The importstatus entry repeats the whole CASE text, so a change to the
        /// status labels must be made in both places to keep them alike. tenantid and
        /// portabilityprovidername are selected by QueryString but get no entry here.
        /// </summary>
        public List<DataListColumn> DataListColumns => new List<DataListColumn>()
        {
            new DataListColumn{ ColumnName = "ellanoportable_imports.importid", AliasName="importid", DataTypeId=1},
            new DataListColumn{ ColumnName = "ellanoportable_imports.importedcount", AliasName="importedcount", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanoportable_imports.errorcount", AliasName="errorcount", DataTypeId=4},
            new DataListColumn{ ColumnName = "CASE WHEN ellanoportable_imports.importstatusid = 1 THEN 'Draft' WHEN ellanoportable_imports.importstatusid = 2 THEN 'Process' WHEN ellanoportable_imports.importstatusid = 3 THEN 'Aborted' WHEN ellanoportable_imports.importstatusid = 4 THEN 'Complete' ELSE NULL END", AliasName="importstatus", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanoportable_imports.portabilityproviderid", AliasName="portabilityproviderid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanoportable_imports.actualpath", AliasName="actualpath", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanoportable_imports.branchid", AliasName="branchid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanoportable_imports.createddate", AliasName="createddate", DataTypeId=7},
            new DataListColumn{ ColumnName = "ellanoportable_imports.createdby", AliasName="createdby", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanoportable_imports.versionguid", AliasName="versionguid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanocmn_users.username", AliasName="createdbyname", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanoportable_imports.importstatusid", AliasName="importstatusid", DataTypeId=4},
            new DataListColumn{ ColumnName = "ellanoportable_imports.lastupdateddate", AliasName="lastupdateddate", DataTypeId=7},
            new DataListColumn{ ColumnName = "ellanoportable_imports.importfilepath", AliasName="importfilepath", DataTypeId=1},
        };
    }

    /// <summary>
    /// Lists the portability provider table as it is stored, with search on the provider name.
    /// </summary>
    public class PortabilityDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public Package ClassPackage => new Package("Ellano.Platform.Integrations.Providers.DataListProviders.PortabilityDataListProvider, Ellano.Platform.Integrations");
        public string DataListName => "Portability";
        /// <summary>
        /// select * returns every column of the table, including any that DataListColumns does not
        /// name.
        /// </summary>
        public string QueryString => @"select * from ellanoportable_portabilityproviders";
        public QueryType QueryType => QueryType.Query;
        public UniqueKey UniqueKey => DataLists.Portability;

        public DataListType DataListType => DataListType.Platform;
        public string SearchColumns => "portabilityprovidername";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "CreatedDate";
        public string Parameters => null;
        public bool IsStoredProcedure => false;

        /// <summary>
        /// Column names appear without a table prefix and equal their aliases, which works because
        /// QueryString reads only one table.
        /// </summary>
        public List<DataListColumn> DataListColumns => new List<DataListColumn>()
        {
            new DataListColumn{ ColumnName = "portabilityproviderid", AliasName="portabilityproviderid", DataTypeId=4},
            new DataListColumn{ ColumnName = "portabilityprovidername", AliasName="portabilityprovidername", DataTypeId=1},
            new DataListColumn{ ColumnName = "createddate", AliasName="createddate", DataTypeId=7},
            new DataListColumn{ ColumnName = "createdby", AliasName="createdby", DataTypeId=4},
            new DataListColumn{ ColumnName = "lastupdateddate", AliasName="lastupdateddate", DataTypeId=7},
            new DataListColumn{ ColumnName = "lastupdatedby", AliasName="lastupdatedby", DataTypeId=4},
            new DataListColumn{ ColumnName = "statusid", AliasName="statusid", DataTypeId=3},
        };
    }
}
