/*
 * Declares the Integrator data list as a set of fixed values: a plain-text select of every column
 * of ellanointegrations_integrators, searched on IntegratorName and sorted by CreatedDate, with no
 * bound parameters. Every property is an expression-bodied getter, so each read produces its value
 * afresh. DataListColumns also builds a new list on each access, so a caller that edits the
 * returned list does not change what the next caller receives. The columns list tells the
 * data-source layer which result columns exist, under which alias and with which DataTypeId code.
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
    /// Keyed by DataLists.Integrator and marked as a System data list. QueryType is Text and
    /// IsStoredProcedure is false, which matches the inline select held in QueryString.
    /// </summary>
    public class IntegratorDataListProvider : BaseDataListProvider, IDataListProvider
    {
        /// <summary>
        /// Package Id
        /// </summary>
        public Package ClassPackage => new Package("Ellano.Platform.Integrations.Providers.DataListProviders.IntegratorDataListProvider, Ellano.Platform.Integrations");

        /// <summary>
        /// Name of the datalist
        /// </summary>
        public string DataListName => "Integrator";

        /// <summary>
        /// Query 
        /// </summary>
        public string QueryString => "select * from ellanointegrations_integrators";

        /// <summary>
        /// Type of the query
        /// </summary>
        public QueryType QueryType => QueryType.Text;

        /// <summary>
        /// Unique Key for the datalist
        /// </summary>
        public UniqueKey UniqueKey => DataLists.Integrator;

        /// <summary>
        /// Type of the datalist
        /// </summary>
        public DataListType DataListType => DataListType.System;

        /// <summary>
        /// Column separated by |
        /// </summary>
        public string SearchColumns => "IntegratorName";

        /// <summary>
        /// CreatedBy is the contact column. It also appears in DataListColumns, in lower case, as
        /// createdby.
        /// </summary>
        public string ContactColumns => "CreatedBy";

        public string SortBy => "CreatedDate";

        /// <summary>
        /// Parameters is null because the select has no placeholders to bind.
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
                // ColumnName and AliasName are identical on every row because the query selects
                // the table's columns without renaming any of them.
                var datalistcolumns = new List<DataListColumn>();
                datalistcolumns.Add(new DataListColumn { ColumnName = "integratorname", AliasName = "integratorname", DataTypeId = 1 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "integratorid", AliasName = "integratorid", DataTypeId = 4 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "authtoken", AliasName = "authtoken", DataTypeId = 1 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "description", AliasName = "description", DataTypeId = 1 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "uniqueid", AliasName = "uniqueid", DataTypeId = 1 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "userid", AliasName = "userid", DataTypeId = 4 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "createddate", AliasName = "createddate", DataTypeId = 7 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "createdby", AliasName = "createdby", DataTypeId = 4 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "lastupdateddate", AliasName = "lastupdateddate", DataTypeId = 7 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "lastupdatedby", AliasName = "lastupdatedby", DataTypeId = 4 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "statusid", AliasName = "statusid", DataTypeId = 3 });
                datalistcolumns.Add(new DataListColumn { ColumnName = "userid", AliasName = "userid", DataTypeId = 4 });
                return datalistcolumns;
            }
        }

    }
}
