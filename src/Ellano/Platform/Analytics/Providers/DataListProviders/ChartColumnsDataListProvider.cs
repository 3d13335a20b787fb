/*
 * Supplies the settings for a database-backed data list named ChartColumns: a fixed custom SQL
 * select over ellanoanalytics_chartcolumns, its search and sort column, and a typed description of
 * each column it returns. The query turns the stored aggregation and colour-target codes into text
 * labels with CASE expressions. The column list repeats those same expressions, pairing each
 * output alias with its source expression and data type.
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
    /// Describes the chart column list for a report: each row is one column of a chart with its
    /// axis, grouping, visibility and colour settings, read from ellanoanalytics_chartcolumns.
    /// </summary>
    public class ChartColumnsDataListProvider : BaseDataListProvider, IDataListProvider
    {

        /// <summary>
        /// The string is an assembly-qualified type name ("namespace.Type, Assembly"), so moving or
        /// renaming this class, its namespace or its assembly means changing this string to match.
        /// </summary>
        public Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Analytics.Providers.DataListProviders.ChartColumnsDataListProvider, Ellano.Platform.Analytics");
            }
        }

        public string DataListName
        {
            get
            {
                return "ChartColumns";
            }
        }
        /// <summary>
        /// Worked example for the aggregation CASE: aggregationvalue 2 reads as 'Avg', 8 as 'Day'
        /// and 7 as 'None'. Neither CASE has an ELSE, so a code with no branch, such as 9, comes
        /// back as SQL NULL. Likewise, colorappliedon 0 gives 'Column', 1 gives 'Row' and any other
        /// value gives NULL.
        /// </summary>
        public string QueryString
        {
            get
            {
                return "select reportid,name,aliasname,color,sortby,case when aggregationvalue= 7 then 'None' when aggregationvalue= 0 then 'Count' when aggregationvalue= 1 then 'Sum' when aggregationvalue= 2 then 'Avg' when aggregationvalue= 3 then 'Max' when aggregationvalue= 4 then 'Min' when aggregationvalue= 5 then 'Year' when aggregationvalue= 6 then 'Month' when aggregationvalue= 8 then 'Day' end as aggregation,isvisible,isxaxis,isyaxis,isgroupby,case when colorappliedon=0 then 'Column' when colorappliedon=1 then 'Row' end as colorappliedon from ellanoanalytics_chartcolumns";
            }
        }

        public QueryType QueryType
        {
            get
            {
                return QueryType.Custom;
            }
        }

        public UniqueKey UniqueKey
        {
            get
            {
                return DataLists.ChartColumns;
            }
        }

        public DataListType DataListType
        {
            get
            {
                return DataListType.Database;
            }
        }

        /// <summary>
        /// Searching and default sorting both use the plain name column, not any of the
        /// CASE-derived aliases.
        /// </summary>
        public string SearchColumns
        {
            get
            {
                return "name";
            }
        }

        /// <summary>
        /// No contact columns are declared; this is an empty string, whereas Parameters below
        /// returns null.
        /// </summary>
        public string ContactColumns
        {
            get
            {
                return "";
            }
        }

        public string SortBy
        {
            get
            {
                return "name";
            }
        }

        public string Parameters
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The query text above is run as given, with no parameters and not as a stored procedure.
        /// </summary>
        public bool IsStoredProcedure
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// A new list is built on every get, so each caller gets its own copy and changes to it do
        /// not carry over. The entries follow the query's select order, each pairing a source
        /// column or expression with the alias the query returns it under and its data type.
        /// </summary>
        public List<DataListColumn> DataListColumns
        {
            get
            {
                List<DataListColumn> columns = new List<DataListColumn>();


                columns.Add(new DataListColumn()
                {
                    ColumnName = "reportid",
                    AliasName = "reportid",
                    DataTypeId = DataTypes.Integer
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "name",
                    AliasName = "name",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "aliasname",
                    AliasName = "aliasname",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "color",
                    AliasName = "color",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "sortby",
                    AliasName = "sortby",
                    DataTypeId = DataTypes.Text
                }
                );

                // ColumnName holds the full CASE expression, word for word the one in QueryString,
                // and AliasName matches the query's "as aggregation". If the code-to-label mapping
                // is edited in one place but not the other, the two fall out of step.
                columns.Add(new DataListColumn()
                {
                    ColumnName = "case when aggregationvalue= 7 then 'None' when aggregationvalue= 0 then 'Count' when aggregationvalue= 1 then 'Sum' when aggregationvalue= 2 then 'Avg' when aggregationvalue= 3 then 'Max' when aggregationvalue= 4 then 'Min' when aggregationvalue= 5 then 'Year' when aggregationvalue= 6 then 'Month' when aggregationvalue= 8 then 'Day' end",
                    AliasName = "aggregation",
                    DataTypeId = DataTypes.Text
                }
                );

                // The four flag columns from here on are typed Boolean.
                columns.Add(new DataListColumn()
                {
                    ColumnName = "isvisible",
                    AliasName = "isvisible",
                    DataTypeId = DataTypes.Boolean
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "isxaxis",
                    AliasName = "isxaxis",
                    DataTypeId = DataTypes.Boolean
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "isyaxis",
                    AliasName = "isyaxis",
                    DataTypeId = DataTypes.Boolean
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "isgroupby",
                    AliasName = "isgroupby",
                    DataTypeId = DataTypes.Boolean
                }
                );

                // This follows the same pairing as the aggregation entry, here for the colour
                // target. Unlike that Text entry, this one is typed LookUp.
                columns.Add(new DataListColumn()
                {
                    ColumnName = "case when colorappliedon=0 then 'Column' when colorappliedon=1 then 'Row' end",
                    AliasName = "colorappliedon",
                    DataTypeId = DataTypes.LookUp
                }
                );

                return columns;
            }
        }
    }

}
