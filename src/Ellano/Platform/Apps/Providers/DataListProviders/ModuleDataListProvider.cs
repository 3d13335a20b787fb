/*
 * Provides the modules lookup list. The query returns each module with its type name and dev org
 * name. The provider declares twelve of the selected columns and names its search and sort columns
 * through nameof on the aliased Module type, and all members return fixed values or new objects.
 */
using Ellano.Platform.DevOrgs.Resources;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Apps.Providers.DataListProviders
{
    using Module = Ellano.Platform.DevOrgs.Infos.Module;
    public class ModuleDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public Package ClassPackage => new Package("Ellano.Platform.Apps.Providers.DataListProviders.ModuleDataListProvider, Ellano.Platform.Apps.Providers");
        public string DataListName => "Modules";
        /// <summary>
        /// The LEFT JOINs keep modules whose moduletypeid or devorgid has no match, returning
        /// moduletypename or devorgname as NULL rather than dropping the row. The audit, location
        /// and device columns are selected but not declared in DataListColumns.
        /// </summary>
        public string QueryString => "SELECT ellanocmn_modules.moduleid,ellanocmn_modules.modulename,ellanocmn_modules.shortcode,ellanocmn_modules.description,ellanocmn_modules.iconurl,ellanocmn_modules.moduletypeid,ellanocmn_moduletypes.moduletypename,ellanocmn_modules.devorgid,ellanocmn_devorgs.devorgname,ellanocmn_modules.statusid,ellanocmn_modules.versionguid,ellanocmn_modules.createddate,ellanocmn_modules.createdby,ellanocmn_modules.lastupdateddate,ellanocmn_modules.lastupdatedby, ellanocmn_modules.latid,ellanocmn_modules.lngid, ellanocmn_modules.sourceid,ellanocmn_modules.ownerid, ellanocmn_modules.remoteid,ellanocmn_modules.tenantid,ellanocmn_modules.ipaddress,ellanocmn_modules.deviceid FROM ellanocmn_modules LEFT JOIN ellanocmn_moduletypes ON ellanocmn_modules.moduletypeid = ellanocmn_moduletypes.moduletypeid LEFT JOIN ellanocmn_devorgs ON ellanocmn_modules.devorgid = ellanocmn_devorgs.devorgid";
        public QueryType QueryType => QueryType.Generated;
        /// <summary>
        /// Taken from the DevOrgs resource lists, as the dev org provider's key is, rather than
        /// from the Apps resources.
        /// </summary>
        public UniqueKey UniqueKey => DevOrgs.Resources.DataLists.Modules;
        public DataListType DataListType => DataListType.Lookup;
        /// <summary>
        /// nameof gives "ModuleName" here and "ModuleId" for SortBy, so renaming either Module
        /// property changes the search or sort column with it.
        /// </summary>
        public string SearchColumns => nameof(Module.ModuleName);
        public string ContactColumns => "CreatedBy";
        public string SortBy => nameof(Module.ModuleId);
        public string Parameters => null;
        public bool IsStoredProcedure => false;
        /// <summary>
        /// An explicit interface implementation, so the list is read through an IDataListProvider
        /// reference; it is built anew on each read, in the order the entries are added.
        /// </summary>
        List<DataListColumn> IDataListProvider.DataListColumns
        {
            get
            {
                var dataListColumns = new List<DataListColumn>();
                // The entries use the query's lowercase output names with empty aliases;
                // devorgname and moduletypename come from the joined tables.
                dataListColumns.Add(new DataListColumn { ColumnName = "moduleid", AliasName = "", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "modulename", AliasName = "", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "description", AliasName = "", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "shortcode", AliasName = "", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "devorgid", AliasName = "", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "iconurl", AliasName = "", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "moduletypeid", AliasName = "", DataTypeId = 3 });
                dataListColumns.Add(new DataListColumn { ColumnName = "moduletypename", AliasName = "", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "devorgname", AliasName = "", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "statusid", AliasName = "", DataTypeId = 3 });
                dataListColumns.Add(new DataListColumn { ColumnName = "versionguid", AliasName = "", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "createdby", AliasName = "", DataTypeId = 4 });
                return dataListColumns;
            }
        }
    }
}
