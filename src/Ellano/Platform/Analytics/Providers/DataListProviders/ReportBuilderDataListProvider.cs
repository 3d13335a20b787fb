/*
 * Supplies the fixed metadata for the database-backed report list: a custom select over
 * ellanoanalytics_reports with left joins to report groups, data lists and installed apps, plus
 * the ReportList key, ReportName for search and sort, CreatedBy as the contact column, and a typed
 * column list. All getters return constants or newly built objects, and nothing is kept between
 * calls. The column list repeats the prefixed expressions and aliases of fifteen of the seventeen
 * selected fields, so adding or renaming a selected field means editing both QueryString and
 * DataListColumns.
 */
using System;
using DataTypes = Ellano.Platform.Data.Enums.DataTypes;
using System.Collections.Generic;
using System.Linq;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.Analytics.Resources;
using Ellano.Platform.Analytics.Requests;

namespace Ellano.Platform.Analytics.Providers.DataListProviders
{
    /// <summary>
    /// Describes the report list: each report with its group, data list and installed app names,
    /// plus flags and settings, read from ellanoanalytics_reports.
    /// </summary>
    public class ReportBuilderDataListProvider : BaseDataListProvider, IDataListProvider
    {
        /// <summary>
        /// The string repeats this class's full name and assembly name, so a rename or move of the
        /// class needs the same edit here. A new Package is built on each read.
        /// </summary>
        public Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Analytics.Providers.DataListProviders.ReportBuilderDataListProvider, Ellano.Platform.Analytics");
            }
        }

        public string DataListName
        {
            get
            {
                return "ReportBuilder";
            }
        }
        public string QueryString
        {
            get
            {
                // All three joins are left joins, so a report still appears when its group, data
                // list or app row is missing; the joined name then comes back NULL. The select
                // carries createdby and createddate, which the column list below leaves out.
                return "select r.reportid as reportid,r.reportname as reportname,r.displayname as displayname,rg.groupname as groupname,d.datalistname as datalistname,r.reporttypeid as reporttypeid,r.onclick as onclick,r.parameters,r.searchcolumns as searchcolumns,r.isnotification as isnotification,r.isinternalreport as isinternalreport,r.staticfilter as staticfilter,i.apptitle as apptitle,r.toprecords as toprecords,r.createdby as createdby,r.statusid,r.createddate as  createddate from ellanoanalytics_reports r left join ellanoanalytics_reportgroups rg on r.reportgroupid = rg.reportgroupid left join ellanodatasources_datalists d on r.datalistid=d.datalistid left join ellano_installedapps i on i.installedappid = r.installedappid";
            }
        }

        public QueryType QueryType
        {
            get
            {
                return QueryType.Custom;
            }
        }

        /// <summary>
        /// The key member is ReportList while DataListName returns ReportBuilder, so the key and
        /// the name do not share a word.
        /// </summary>
        public UniqueKey UniqueKey
        {
            get
            {
                return DataLists.ReportList;
            }
        }

        public DataListType DataListType
        {
            get
            {
                return DataListType.Database;
            }
        }

        public string SearchColumns
        {
            get
            {
                // Search and sort are given in mixed case as ReportName while the query alias is
                // reportname; matching relies on how the database treats identifier case.
                return "ReportName";
            }
        }

        public string ContactColumns
        {
            get
            {
                // CreatedBy names the contact column, matched to the createdby alias in the query.
                return "CreatedBy";
            }
        }

        /// <summary>
        /// SortBy repeats the value of SearchColumns but is a separate getter, so changing one
        /// leaves the other as it was.
        /// </summary>
        public string SortBy
        {
            get
            {
                return "ReportName";
            }
        }

        /// <summary>
        /// The select has no parameter placeholders, so null is returned. The r.parameters field in
        /// the query is a stored report column, not a bound parameter.
        /// </summary>
        public string Parameters
        {
            get
            {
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

        /// <summary>
        /// Returns a new fifteen-entry list on every get. Its order differs from the select:
        /// apptitle comes right after parameters here but after staticfilter in the query. An
        /// entry's position here therefore does not match its position in the result set.
        /// </summary>
        public List<DataListColumn> DataListColumns
        {
            get
            {
                List<DataListColumn> columns = new List<DataListColumn>();


                // Every column keeps its table prefix because reports, groups, data lists and apps
                // are joined and could share column names.
                columns.Add(new DataListColumn()
                {
                    ColumnName = "r.reportid",
                    AliasName = "reportid",
                    DataTypeId = DataTypes.Integer
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "r.reportname",
                    AliasName = "reportname",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "r.displayname",
                    AliasName = "displayname",
                    DataTypeId = DataTypes.Text
                }
                );
                // groupname comes from the left-joined rg table. Any filter comparing it to a
                // value excludes reports without a group, because their groupname is NULL and NULL
                // matches no comparison.
                columns.Add(new DataListColumn()
                {
                    ColumnName = "rg.groupname",
                    AliasName = "groupname",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "d.datalistname",
                    AliasName = "datalistname",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "r.reporttypeid",
                    AliasName = "reporttypeid",
                    DataTypeId = DataTypes.LookUp
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "r.onclick",
                    AliasName = "onclick",
                    DataTypeId = DataTypes.Text
                }
                );

                // r.parameters has no as clause in the select, so its result name is the bare
                // column name parameters, which this alias matches. r.statusid below is resolved
                // the same way.
                columns.Add(new DataListColumn()
                {
                    ColumnName = "r.parameters",
                    AliasName = "parameters",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "i.apptitle",
                    AliasName = "apptitle",
                    DataTypeId = DataTypes.Text
                }
                );

                // r.searchcolumns is a field stored on each report row. It is separate from this
                // provider's own SearchColumns property, which returns ReportName.
                columns.Add(new DataListColumn()
                {
                    ColumnName = "r.searchcolumns",
                    AliasName = "searchcolumns",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "r.isnotification",
                    AliasName = "isnotification",
                    DataTypeId = DataTypes.Boolean
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "r.isinternalreport",
                    AliasName = "isinternalreport",
                    DataTypeId = DataTypes.Boolean
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "r.staticfilter",
                    AliasName = "staticfilter",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "r.toprecords",
                    AliasName = "toprecords",
                    DataTypeId = DataTypes.LookUp
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "r.statusid",
                    AliasName = "statusid",
                    DataTypeId = DataTypes.LookUp
                }
                );



                // Nothing caches the list, so each read rebuilds all fifteen entries.
                return columns;
            }
        }
    }

}
