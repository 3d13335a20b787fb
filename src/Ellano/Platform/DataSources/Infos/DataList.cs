/*
 * Maps one data list definition: its source and provider, query text or stored procedure, search,
 * sort, group and order settings, scheduling fields, flat-table options and the columns it
 * exposes. GetQuery reads the whole ellanodatasources_datalists table, and GetDefaultSort puts the
 * most recently created lists first. The two column lists look alike but hold different types.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Requests;
using System;
using System.Collections.Generic;

namespace Ellano.Platform.DataSources.Infos
{
    [Serializable]
    public class DataList : BaseInfo, IInfo
    {
        public long DataListId { get; set; }
        public string DataListName { get; set; }
        public int DataListTypeId { get; set; }
        public int DataBaseTypeId { get; set; }
        public int DataListModeId { get; set; }
        public string UniqueId { get; set; }
        public long DataSourceId { get; set; }
        public bool IsStoredProcedure { get; set; }
        public long DataProviderId { get; set; }
        public string QueryString { get; set; }
        public string JsFilePath { get; set; }
        public string Js { get; set; }
        public string SearchColumns { get; set; }
        public string ContactColumns { get; set; }
        public string SortBy { get; set; }
        public string Parameters { get; set; }
        /// <summary>
        /// LatId and LngId are decimal, so coordinates keep their exact stored digits without
        /// binary floating-point rounding.
        /// </summary>
        public decimal LatId { get; set; }
        public decimal LngId { get; set; }
        public int SourceId { get; set; }
        public int OwnerId { get; set; }
        public string StageUpdateTable { get; set; }
        public string ProviderClass { get; set; }
        public string ObjectName { get; set; }
        /// <summary>
        /// StartingDate, NextRunDate and the tenure fields are non-nullable DateTime and int
        /// values. A record without them therefore holds DateTime.MinValue or zero, not null.
        /// </summary>
        public DateTime StartingDate { get; set; }
        public string TenureType { get; set; }
        public int TenureTypeId { get; set; }
        public int TenureValue { get; set; }
        public DateTime NextRunDate { get; set; }
        public string StoredProcedureName { get; set; }
        public string FlatTableName { get; set; }
        public bool IsFlatTable { get; set; }
        public bool Scheduler { get; set; }
        public bool OnEvent { get; set; }
        public long QueryTypeId { get; set; }
        public string GroupBy { get; set; }
        public string OrderBy { get; set; }
        public string ColumnString { get; set; }
        public string ReplaceQueryString { get; set; }

        /// <summary>
        /// The unqualified DataListColumn resolves to
        /// Ellano.Platform.DataSources.Infos.DataListColumn, because types in the enclosing
        /// namespace are found before those brought in by using directives. DataListColumns below
        /// names the Requests type explicitly, so the two lists are not interchangeable.
        /// </summary>
        public List<DataListColumn> DefaultColumns { get; set; }

        public List<Ellano.Platform.DataSources.Requests.DataListColumn> DataListColumns { get; set; }
        public bool IsWhere { get; set; }

        public bool IsInternalDataList { get; set; }

        public bool HasIdentityFilter { get; set; }
        public int TableTypeId { get; set; }
        public bool IsCommon { get; set; }
        public string DynamicQuery { get; set; }
        public string CustomFilters { get; set; }

        public bool IsAutoData { get; set; }

        public long InstalledAppId { get; set; }

        public bool IsGroupBy { get; set; }
        public bool EnableInsideWhere { get; set; }

        public enum Property
        {
            DataListId
            ,UniqueId
            ,DataListName
            ,DataListModeId
            ,DataSourceId
            ,DataListTypeId
            , IsInternalDataList
        }

        public string __TableName
        {
            get
            {
                return "ellanodatasources_datalists";
            }
        }

        public override Select GetQuery()
        {
            return new Select("ellanodatasources_datalists");
        }

        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            // Descending on createddate lists the newest data list first.
            sortList.Add(new Sort("createddate", SortOrder.Descending));
            return sortList;
        }
    }

}
