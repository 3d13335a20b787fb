/*
 * Supplies the app configuration settings list as a fixed SQL select over the configurations
 * table. It is left-joined to app permissions and from there to installed apps, so each setting
 * also carries the name of its linked permission setting (rolesetting) and the title of the app
 * owning that permission (rolesettingapptitle). The members are constants consumed through
 * IDataListProvider and the base class's column override.
 */
using System.Collections.Generic;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using System.Linq;
using Ellano.Platform.Analytics.Requests;
using Ellano.Core;


// Database : ellano_appconfigurations

namespace Ellano.Platform.Apps.Providers.DataListProviders
{
    public class AppConfigurationsDataListProvider : BaseDataListProvider, IDataListProvider
    {

        public Package ClassPackage
        {
            get
            {
                // Assembly-qualified type name with the type before the comma and the assembly
                // after it. It must follow the class if it is renamed or moved.
                return new Package("Ellano.Platform.Apps.Providers.DataListProviders.AppConfigurationsDataListProvider, Ellano.Platform.Apps.Providers");
            }
        }

        public string DataListName
        {
            get
            {
                return "AppConfigurations";
            }
        }

        public string QueryString
        {
            get
            {
                // The second join uses ap.installedappid, not ac.installedappid, so
                // rolesettingapptitle is the title of the app that owns the linked permission,
                // which can differ from the configuration's own app. A setting with no linked
                // permission keeps its row, with both rolesetting and rolesettingapptitle null.
                return "select ac.appconfigurationid,ac.settingname ,ac.installedappid,ac.permission,ac.settingurl,ac.widgetid,ac.statusid,ap.settingname as rolesetting,ia.apptitle as rolesettingapptitle from ellano_appconfigurations  ac left join ellanopermissions_apppermissions ap on ap.apppermissionid = ac.apppermissionid left join ellano_installedapps ia on ia.installedappid = ap.installedappid ";
            }
        }

        /// <summary>
        /// Marks QueryString as inline SQL, matching IsStoredProcedure returning false.
        /// </summary>
        public QueryType QueryType
        {
            get
            {
                return QueryType.Sql;

            }
        }

        public UniqueKey UniqueKey
        {
            // Consumers such as report providers find this list by this key, so it must stay
            // stable.
            get { return Resources.DataLists.AppConfigurations; }
        }

        public DataListType DataListType
        {
            get { return DataListType.Default; }
        }

        /// <summary>
        /// Search and sort both name settingname; any change must use a column the query actually
        /// returns.
        /// </summary>
        public string SearchColumns
        {
            get
            {
                return "settingname";
            }
        }

        public string ContactColumns
        {
            get
            {
                return "CreatedBy";
            }
        }
        public string SortBy
        {
            get
            {
                return "settingname";
            }
        }
        public string Parameters
        {
            get
            {
                // No parameters are needed, since the query text has no placeholders.
                return null;
            }
        }
        public bool IsStoredProcedure
        {
            get
            {
                return false;
            }
        }
        public override List<DataListColumn> DataListColumns
        {
            get
            {
                // Columns are added in display order. appconfigurationid and settingname match
                // names in the select list, and propertyindex is typed Long rather than Int.
                var dataListColumns = new List<DataListColumn>();
                dataListColumns.Add(new DataListColumn() { ColumnName = "appconfigurationid", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Int });
                dataListColumns.Add(new DataListColumn() { ColumnName = "settingname", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Text });
                dataListColumns.Add(new DataListColumn() { ColumnName = "propertyindex", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Long });
                dataListColumns.Add(new DataListColumn() { ColumnName = "icon", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Text });
                dataListColumns.Add(new DataListColumn() { ColumnName = "ungrouped", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Bool });
                return dataListColumns;
            }
        }
    }
}
