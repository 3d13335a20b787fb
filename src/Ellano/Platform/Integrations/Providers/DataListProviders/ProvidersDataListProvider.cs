/*
 * Declares the Providers data list as a plain-text query over ellanointegrations_providers,
 * left-joined to ellano_sources on refsourceid. Because of the left join, a provider with no
 * matching source still appears, with a null sourcename. Besides the raw columns, the query adds
 * id and name aliases and three CASE expressions: statuscolor and statusname are derived from
 * statusid, and integratortypename from integratortype. DataListColumns describes eleven of these
 * result columns, pairing the SQL expression that produces each one with its alias and a
 * DataTypeId code. Each getter, including the column list, builds its value afresh on every read.
 */
namespace Ellano.Platform.Integrations.Providers.DataListProviders
{
    using System.Collections.Generic;
    using Ellano.Platform.DataSources.Enums;
    using Ellano.Platform.DataSources.Providers;
    using Ellano.Platform.DataSources.Requests;
    using Ellano.Platform.Integrations.Resources;
    using Ellano.Platform.Keys;

    /// <summary>
    /// Registered under DataLists.Providers as a System data list. Searching uses ProviderName and
    /// sorting uses CreatedDate. The query binds no parameters and is not run as a stored
    /// procedure.
    /// </summary>
    public class ProvidersDataListProvider : BaseDataListProvider, IDataListProvider
    {
        /// <summary>
        /// Package Id
        /// </summary>
        public Package ClassPackage => new Package("Ellano.Platform.Integrations.Providers.DataListProviders.ProvidersDataListProvider, Ellano.Platform.Integrations");

        /// <summary>
        /// Name of the datalist
        /// </summary>
        public string DataListName => "Providers";

        /// <summary>
        /// Query 
        /// </summary>
        public string QueryString => "SELECT ellanointegrations_providers.providerid,ellanointegrations_providers.providername,ellanointegrations_providers.uniqueid,ellanointegrations_providers.integratortype,ellanointegrations_providers.tenantid,ellanointegrations_providers.versionguid,ellanointegrations_providers.statusid,ellanointegrations_providers.createddate,ellanointegrations_providers.createdby,ellanointegrations_providers.lastupdateddate,ellanointegrations_providers.lastupdatedby,ellanointegrations_providers.latid,ellanointegrations_providers.lngid,ellanointegrations_providers.sourceid,ellanointegrations_providers.ownerid,ellanointegrations_providers.remoteid,ellanointegrations_providers.ipaddress,ellanointegrations_providers.deviceid,ellanointegrations_providers.refsourceid,s.sourcename, ellanointegrations_providers.providerid AS id, ellanointegrations_providers.providername AS name,ellanointegrations_providers.enablessl, case when ellanointegrations_providers.statusid=1 then 'green' else 'red' end as statuscolor,CASE WHEN ellanointegrations_providers.integratortype = 1 THEN 'Online' WHEN ellanointegrations_providers.integratortype = 2 THEN 'Offline' WHEN ellanointegrations_providers.integratortype = 3 THEN 'FTP' ELSE NULL END AS integratortypename,case when ellanointegrations_providers.statusid=1 then 'Installed' else 'UnInstalled' end as statusname FROM ellanointegrations_providers LEFT JOIN ellano_sources s ON ellanointegrations_providers.refsourceid = s.sourceid";

        /// <summary>
        /// Type of the query
        /// </summary>
        public QueryType QueryType => QueryType.Text;

        /// <summary>
        /// Unique Key for the datalist
        /// </summary>
        public UniqueKey UniqueKey => DataLists.Providers;

        /// <summary>
        /// Type of the datalist
        /// </summary>
        public DataListType DataListType => DataListType.System;

        /// <summary>
        /// Column separated by |
        /// </summary>
        public string SearchColumns => "ProviderName";

        public string ContactColumns => "CreatedBy";

        public string SortBy => "CreatedDate";

        /// <summary>
        /// Null because nothing in QueryString is a parameter placeholder.
        /// </summary>
        public string Parameters => null;

        /// <summary>
        /// Is Stored Procedure
        /// </summary>
        public bool IsStoredProcedure => false;

        public List<DataListColumn> DataListColumns
        {
            get
            {
                var datalistcolumns = new List<DataListColumn>();
                // ColumnName values are qualified with the table name because the join makes bare
                // names such as sourceid ambiguous with ellano_sources.
                datalistcolumns.Add(new DataListColumn { ColumnName = "ellanointegrations_providers.providername", AliasName = "name", DataTypeId = 1 });
                // The entry above exposes providername under the alias name, which is the alias
                // the select gives it. The remaining plain columns here keep their bare column
                // name as their alias.
                datalistcolumns.Add(new DataListColumn { ColumnName = "ellanointegrations_providers.providerid", AliasName = "providerid", DataTypeId = 4 });
                // For a CASE-derived column, ColumnName holds the whole expression text rather
                // than the alias, and the text is the same CASE that appears in QueryString. For
                // example, integratortype 2 yields 'Offline', and any value other than 1, 2 or 3
                // yields NULL. Keeping both copies identical keeps this column's meaning the same
                // as the select's output.
                datalistcolumns.Add(new DataListColumn { ColumnName = "CASE WHEN ellanointegrations_providers.integratortype = 1 THEN 'Online' WHEN ellanointegrations_providers.integratortype = 2 THEN 'Offline' WHEN ellanointegrations_providers.integratortype = 3 THEN 'FTP' ELSE NULL END", AliasName = "integratortypename", DataTypeId = 1 });
                // sourcename comes from the joined ellano_sources row through the s alias. It is
                // null when refsourceid matches no source.
                datalistcolumns.Add(new DataListColumn { ColumnName = "s.sourcename", AliasName = "sourcename", DataTypeId = 1 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "ellanointegrations_providers.statusid", AliasName = "statusid", DataTypeId = 3 });
                // statuscolor is 'green' only when statusid equals 1. Any other value, including a
                // null statusid, falls to the ELSE branch and gives 'red'.
                datalistcolumns.Add(new DataListColumn { ColumnName = "case when ellanointegrations_providers.statusid=1 then 'green' else 'red' end", AliasName = "statuscolor", DataTypeId = 1 });
                // integratortype is listed here as the raw value, alongside the text name derived
                // from it by the CASE entry above.
                datalistcolumns.Add(new DataListColumn { ColumnName = "ellanointegrations_providers.integratortype", AliasName = "integratortype", DataTypeId = 4 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "ellanointegrations_providers.createddate", AliasName = "createddate", DataTypeId = 7 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "ellanointegrations_providers.createdby", AliasName = "createdby", DataTypeId = 4 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "ellanointegrations_providers.lastupdateddate", AliasName = "lastupdateddate", DataTypeId = 7 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "ellanointegrations_providers.lastupdatedby", AliasName = "lastupdatedby", DataTypeId = 4 });
                return datalistcolumns;
            }
        }

    }
}
