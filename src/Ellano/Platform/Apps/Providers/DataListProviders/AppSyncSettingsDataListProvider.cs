/*
 * Defines the app sync settings lookup list. The query pairs each sync setting with the name of
 * its source document type and turns the numeric applyfor code into a label. All eight selected
 * columns are declared, each with an alias equal to its column name, and members return constants
 * or newly built objects.
 */
using Ellano.Platform.DevOrgs.Resources;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Apps.Providers.DataListProviders
{
    public class AppSyncSettingsDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public Package ClassPackage => new Package("Ellano.Platform.Apps.Providers.DataListProviders.AppSyncSettingsDataListProvider, Ellano.Platform.Apps.Providers");
        public string DataListName => "AppSyncSettings";
        /// <summary>
        /// The inner join on fromdoctypeid drops any setting whose source document type has no row
        /// in ellanoforms_doctypes. An applyfor of 1 becomes 'LOB', 2 becomes 'BRANCH', and
        /// anything else, NULL included, becomes an empty string, so the column comes back as text
        /// rather than a number.
        /// </summary>
        public string QueryString => "select ellanosync_appsyncsettings.syncsettingid,ellanosync_appsyncsettings.appid,ellanosync_appsyncsettings.applyfordoctypeid,ellanosync_appsyncsettings.syncquery,ellanosync_appsyncsettings.applyforpropertyid,case when ellanosync_appsyncsettings.applyfor = 1 then Upper('lob') when ellanosync_appsyncsettings.applyfor = 2 then Upper('branch') else '' end as applyfor,ellanosync_appsyncsettings.fromdoctypeid,ellanoforms_doctypes.doctypename as fromdoctypename from ellanosync_appsyncsettings inner join ellanoforms_doctypes on ellanosync_appsyncsettings.fromdoctypeid = ellanoforms_doctypes.doctypeid";
        public QueryType QueryType => QueryType.Generated;
        public UniqueKey UniqueKey => Apps.Resources.DataLists.AppSyncSettings;
        public DataListType DataListType => DataListType.Lookup;
        public string SearchColumns => "";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "";
        public string Parameters => null;
        public bool IsStoredProcedure => false;
        public List<DataListColumn> DataListColumns
        {
            get
            {
                // Rebuilt on each read. applyfor carries the same type id as the other text
                // columns because the query replaces its number with a label; changing the CASE to
                // return a number would need this entry changed too.
                var dataListColumns = new List<DataListColumn>();
                dataListColumns.Add(new DataListColumn { ColumnName = "syncsettingid", AliasName = "syncsettingid", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "appid", AliasName = "appid", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "applyfordoctypeid", AliasName = "applyfordoctypeid", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "syncquery", AliasName = "syncquery", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "applyforpropertyid", AliasName = "applyforpropertyid", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "applyfor", AliasName = "applyfor", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "fromdoctypeid", AliasName = "fromdoctypeid", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "fromdoctypename", AliasName = "fromdoctypename", DataTypeId = 1 });
                return dataListColumns;
            }
        }
    }
}
