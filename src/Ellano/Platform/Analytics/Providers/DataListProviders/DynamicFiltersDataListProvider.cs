/*
 * Supplies the fixed metadata for a database-backed list of report dynamic filters: a custom
 * select over ellanoanalytics_dynamicfilters, left-joined to ellanodatasources_datalists, plus the
 * key it is registered under, the column used for search and sort, and a typed entry for each
 * selected field. Every getter returns a constant or a newly built object, and nothing is stored
 * between calls, so the properties can be read in any order. Each ColumnName in the column list
 * repeats an expression from QueryString, and each AliasName repeats that expression's alias. An
 * edit to the select must therefore be mirrored in DataListColumns.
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
    /// Describes the dynamic filters set on reports, joined to the data list each filter draws its
    /// values from.
    /// </summary>
    public class DynamicFiltersDataListProvider : BaseDataListProvider, IDataListProvider
    {

        /// <summary>
        /// A new Package is built on each read. Its string repeats this class's full name and
        /// assembly name, so renaming or moving the class needs the same change here.
        /// </summary>
        public Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Analytics.Providers.DataListProviders.DynamicFiltersDataListProvider, Ellano.Platform.Analytics");
            }
        }

        public string DataListName
        {
            get
            {
                return "DynamicFilters";
            }
        }
        public string QueryString
        {
            get
            {
                // The left join keeps filters whose datalistid has no matching data list; for
                // those rows datalistname is NULL. The CASE gives 'AutoComplete' for 0, 'TextBox'
                // for 1 and NULL otherwise.
                return "select reportid,d.datalistname as datalistname,displayname,valuecolumn,textcolumn,isfilterablecolumn,index,case when controltypeid=0 then 'AutoComplete' when controltypeid=1 then 'TextBox' end as controltype,ispartition from ellanoanalytics_dynamicfilters df left join ellanodatasources_datalists d on df.datalistid = d.datalistid";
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
                return DataLists.DynamicFilters;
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
                // Search and sort use displayname, the label shown for a filter.
                return "displayname";
            }
        }

        /// <summary>
        /// No selected field holds a contact, so this returns an empty string. Parameters below
        /// returns null instead, so the two "nothing" values are not written the same way.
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
                return "displayname";
            }
        }

        /// <summary>
        /// The select text has no parameter placeholders, so there is nothing to list here.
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
        /// Builds a new nine-entry list on every get, in the same order as the select. Changes a
        /// caller makes to a returned list do not reach later reads.
        /// </summary>
        public List<DataListColumn> DataListColumns
        {
            get
            {
                List<DataListColumn> columns = new List<DataListColumn>();


                
                // Bare names such as reportid resolve only while ellanodatasources_datalists has
                // no column of the same name. If it gains one, the database reports the name as
                // ambiguous in both the select and any filter built from this entry.
                columns.Add(new DataListColumn()
                {
                    ColumnName = "reportid",
                    AliasName = "reportid",
                    DataTypeId = DataTypes.Integer
                }
                );

   
                // Keeps the d. prefix because the query joins two tables; the alias matches the
                // one in the select.
                columns.Add(new DataListColumn()
                {
                    ColumnName = "d.datalistname",
                    AliasName = "datalistname",
                    DataTypeId = DataTypes.Text
                }
                );
           

                columns.Add(new DataListColumn()
                {
                    ColumnName = "displayname",
                    AliasName = "displayname",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "valuecolumn",
                    AliasName = "valuecolumn",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "textcolumn",
                    AliasName = "textcolumn",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "isfilterablecolumn",
                    AliasName = "isfilterablecolumn",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "index",
                    AliasName = "index",
                    DataTypeId = DataTypes.LookUp
                }
                );

                // Filtering on controltype compares against the mapped label rather than
                // controltypeid.
                columns.Add(new DataListColumn()
                {
                    ColumnName = "case when controltypeid=0 then 'AutoComplete' when controltypeid=1 then 'TextBox' end",
                    AliasName = "controltype",
                    DataTypeId = DataTypes.Text
                }
                );

                columns.Add(new DataListColumn()
                {
                    ColumnName = "ispartition",
                    AliasName = "ispartition",
                    DataTypeId = DataTypes.Boolean
                }
                );

                // The list is not cached, so each read allocates the list and all nine entries
                // again.
                return columns;
            }
        }
    }

}
