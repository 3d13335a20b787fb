/*
 * Maps one data list definition, a row of ellanodatasources_datalists keyed by a long DataListId,
 * to typed properties. It holds the query text as QueryString, ReplaceQueryString and
 * DynamicQuery, along with the column, search, sort and contact strings. It also holds switches
 * such as IsStoredProcedure, IsFlatTable with FlatTableName, and IsGroupBy, plus the starting
 * date, next run date and tenure values.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    [Audit(false)]
    internal class DataListEntity : BaseEntity, IEntity<long>
    {
        #region Entity Properties

        public long __Id { get; set; }
        public string ColumnString { get; set; }
        public string SearchColumns { get; set; }
        public string SortBy { get; set; }
        public bool IsStoredProcedure { get; set; }
        public string ContactColumns { get; set; }
        public string CustomFilters { get; set; }
        public string DataListName { get; set; }
        public int DataListTypeId { get; set; }
        public long DataSourceId { get; set; }
        public string DynamicQuery { get; set; }
        public bool EnableInsideWhere { get; set; }
        public string FlatTableName { get; set; }
        public bool HasIdentityFilter { get; set; }
        public long InstalledAppId { get; set; }
        public bool IsAutoData { get; set; }
        public bool IsCommon { get; set; }
        public bool IsFlatTable { get; set; }
        public bool IsGroupBy { get; set; }
        public bool IsInternalDataList { get; set; }
        public bool IsWhere { get; set; }
        /// <summary>
        /// NextRunDate is nullable, but StartingDate is a plain DateTime, so an entity that never
        /// sets it holds DateTime.MinValue.
        /// </summary>
        public DateTime? NextRunDate { get; set; }
        public string Parameters { get; set; }
        public string ProviderClass { get; set; }
        public string QueryString { get; set; }
        public int QueryTypeId { get; set; }
        public string ReplaceQueryString { get; set; }
        public DateTime StartingDate { get; set; }
        public int TableTypeId { get; set; }
        /// <summary>
        /// TenureType is text stored beside its own TenureTypeId, with TenureValue as a separate
        /// int.
        /// </summary>
        public string TenureType { get; set; }
        public int TenureTypeId { get; set; }
        public int TenureValue { get; set; }
        public string UniqueId { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_datalists"; }
        }

        public string __PkColumn
        {
            get { return "DataListId"; }
        }

        #endregion
    }
}
