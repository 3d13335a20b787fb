/*
 * Provides the dev org lookup list over every column of the dev org table, with four columns
 * declared; the search and sort column names come from nameof on the aliased DevOrg type.
 */
using Ellano.Platform.DevOrgs.Resources;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Apps.Providers.DataListProviders
{
    using DevOrg = Ellano.Platform.DevOrgs.Infos.DevOrg;
    public class DevOrgDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public Package ClassPackage => new Package("Ellano.Platform.Apps.Providers.DataListProviders.DevOrgDataListProvider, Ellano.Platform.Apps.Providers");
        /// <summary>
        /// nameof yields only the last identifier, so the list name is "DevOrgs".
        /// </summary>
        public string DataListName => nameof(DevOrgs);
        public string QueryString => "select * from ellanocmn_devorgs";
        public QueryType QueryType => QueryType.Generated;
        public UniqueKey UniqueKey => DevOrgs.Resources.DataLists.DevOrgs;
        public DataListType DataListType => DataListType.Lookup;
        /// <summary>
        /// Evaluates to "DevOrgName", as SortBy evaluates to "DevOrgId", so renaming those DevOrg
        /// properties renames the search and sort columns.
        /// </summary>
        public string SearchColumns => nameof(DevOrg.DevOrgName);
        public string ContactColumns => "CreatedBy";
        public string SortBy => nameof(DevOrg.DevOrgId);
        public string Parameters => null;
        public bool IsStoredProcedure => false;
        /// <summary>
        /// An explicit interface implementation: this list is reachable only through an
        /// IDataListProvider reference, and a new one is built on each read.
        /// </summary>
        List<DataListColumn> IDataListProvider.DataListColumns
        {
            get
            {
                var dataListColumns = new List<DataListColumn>();
                dataListColumns.Add(new DataListColumn { ColumnName = "devorgid", AliasName = "", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "devorgname", AliasName = "", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "description", AliasName = "", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "shortcode", AliasName = "", DataTypeId = 1 });
                return dataListColumns;
            }
        }
    }
}
