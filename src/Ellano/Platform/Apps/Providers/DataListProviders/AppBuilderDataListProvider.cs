/*
 * Describes the app-builder list of installed apps to the data-list layer. It runs a fixed SQL
 * select over the installed-apps table, left-joined through modules to developer organisations, so
 * each row also carries the organisation name as companyname. The properties are plain constants
 * read through IDataListProvider and the base class's column override. Nothing ties them together
 * in code, so the query's select list, the search and sort columns and the declared columns must
 * be kept in step by hand.
 */
using System.Collections.Generic;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using System.Linq;
using Ellano.Platform.Analytics.Requests;
using Ellano.Core;


// Database : ellano_installedapps

namespace Ellano.Platform.Apps.Providers.DataListProviders
{
    public class AppBuilderDataListProvider : BaseDataListProvider, IDataListProvider
    {

        public Package ClassPackage
        {
            get
            {
                // The package string is an assembly-qualified type name, with the type first and
                // the assembly after the comma. It must be updated if this class is renamed or
                // moved to another assembly.
                return new Package("Ellano.Platform.Apps.Providers.DataListProviders.AppBuilderDataListProvider, Ellano.Platform.Apps.Providers");
            }
        }

        public string DataListName
        {
            get
            {
                return "AppBuilder";
            }
        }

        public string QueryString
        {
            get
            {
                // Both joins are left joins. An app with no matching module, or whose module has
                // no developer organisation, is still listed, with companyname null instead of the
                // row being dropped.
                return "select app.apptitle,app.iconname,app.uniqueid,app.imageurl,app.appindex,app.statusid,app.appcolor,app.description,app.createdby,app.lastupdatedby,app.createddate,app.lastupdateddate,app.tenantid,app.statusid,app.isdynamic,app.installedappid,app.versionguid,dev.devorgname as companyname from ellano_installedapps app left join ellanocmn_modules md on app.moduleid=md.moduleid left join ellanocmn_devorgs dev on md.devorgid=dev.devorgid";
            }
        }
        /// <summary>
        /// QueryType.Sql, together with IsStoredProcedure returning false, presents QueryString as
        /// inline SQL text rather than a procedure name.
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
            // Report providers point at a data list through a key of this kind in their
            // DataListUniqueKey, so changing this key breaks any consumer bound to it.
            get { return Resources.DataLists.AppBuilder; }
        }

        public DataListType DataListType
        {
            get { return DataListType.Default; }
        }

        /// <summary>
        /// Search and sort both use apptitle, which the select returns under that name without an
        /// alias.
        /// </summary>
        public string SearchColumns
        {
            get
            {
                return "apptitle";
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
                return "apptitle";
            }
        }
        public string Parameters
        {
            get
            {
                // Null parameters fit the query text, which has no placeholders to bind.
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
                // The companyname entry matches the alias given in the select list. Each entry's
                // ColumnTypeEnum should match the value the database returns, for example
                // installedappid as Int and isdynamic as Bool.
                var dataListColumns = new List<DataListColumn>() {
                    new DataListColumn() { ColumnName = "installedappid", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Int},
                    new DataListColumn() { ColumnName = "apptitle", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Text},
                    new DataListColumn() { ColumnName = "description", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Text},
                    new DataListColumn() { ColumnName = "iconname", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Text},
                    new DataListColumn() { ColumnName = "imageurl", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Text},
                    new DataListColumn() { ColumnName = "isdynamic", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Bool},
                    new DataListColumn() { ColumnName = "uniqueid", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Text},
                    new DataListColumn() { ColumnName = "enablestage", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Bool},
                    new DataListColumn() { ColumnName = "companyname", AliasName = "", DataTypeId = DataSources.Enums.ColumnTypeEnum.Text}
                };
                return dataListColumns;
            }
        }
    }
}
