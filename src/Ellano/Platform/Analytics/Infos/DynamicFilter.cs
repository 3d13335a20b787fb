/*
 * Describes a filter attached to a report: the data list it draws values from, its value and text
 * columns, its control and data type, its display and requirement flags, and its date range
 * settings. GetQuery reads the filter table and adds the data list name through a left outer join,
 * listing each column by hand. GetDefaultSort orders by DynamicFilterId. __TableName names a view
 * rather than that table.
 */
namespace Ellano.Platform.Analytics.Infos
{
    using System;
    using Ellano.Data.Enums;
    using Ellano.Data.Expressions;
    using Ellano.Data.Sorting;
    using Ellano.Platform.Data;

    [Serializable]
    public class DynamicFilter : BaseInfo,IInfo
    {
        #region Get Properties

        public long DatalistId { get; set; }
        public long ReportId { get; set; }
        public string ValueColumn { get; set; }
        public string MappedColumn { get; set; }
        public string TextColumn { get; set; }
        public string IsFilterableColumn { get; set; }
        public long DynamicFilterId { get; set; }
        public int Index { get; set; }
        public long PortletId { get; set; }
        public string DynamicFilterName { get; set; }
        public long PortletWidgetId { get; set; }
        public string DataListName { get; set; }
        public int ControlTypeId { get; set; }
        public int DataType { get; set; }
        public string DisplayName { get; set; }
        public bool IsPartition { get; set; }
        public bool IsDefault { get; set; }
        public int FontCaseTypeId { get; set; }
        public bool IsUnLimited { get; set; }
        public bool IsRequired { get; set; }
        public string ParentColumn { get; set; }
        public string ApplyFor {get;set;}
        public bool IsCustomFilter {get;set;}
        public int DateRangeTypeId {get;set;}
        public bool ReplaceExistingDates {get;set;}
        public string ReportUniqueId {get;set;}

        #endregion
        
        /// <summary>
        /// This differs from the ellanoanalytics_dynamicfilters table that GetQuery reads. Code
        /// working from __TableName and code working from GetQuery therefore do not read the same
        /// source.
        /// </summary>
        public string __TableName => "vw_ellanoanalytics_dynamicfilters";

        public enum Property
        {
            DynamicFilterId,
            DynamicFilterName,
            ReportId,
            IsFilterableColumn,
            DatalistId,
            TextColumn,
            ValueColumn,
            IsDefault,
            DataType,
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            #region Columns
            // MappedColumn, PortletId, DynamicFilterName, PortletWidgetId and ReportUniqueId are
            // not selected here, so this query supplies no value for them. Adding a property that
            // this query should fill means adding its column to this array as well.
            string[] columns = new[]
            {
                "ellanoanalytics_dynamicfilters.dynamicfilterid",
                "ellanoanalytics_dynamicfilters.isfilterablecolumn",
                "ellanoanalytics_dynamicfilters.reportid",
                "ellanoanalytics_dynamicfilters.datalistid",
                "ellanoanalytics_dynamicfilters.valuecolumn",
                "ellanoanalytics_dynamicfilters.textcolumn",
                "ellanoanalytics_dynamicfilters.index",
                "ellanoanalytics_dynamicfilters.controltypeid",
                "ellanoanalytics_dynamicfilters.fontcasetypeid",
                "ellanoanalytics_dynamicfilters.datatype",
                "ellanoanalytics_dynamicfilters.displayname",
                "ellanoanalytics_dynamicfilters.ispartition",
                "ellanoanalytics_dynamicfilters.isdefault",
                "ellanoanalytics_dynamicfilters.isunlimited",
                "ellanodatasources_datalists.datalistname",
                "ellanoanalytics_dynamicfilters.isrequired",
                "ellanoanalytics_dynamicfilters.parentcolumn",
                "ellanoanalytics_dynamicfilters.applyfor",
                "ellanoanalytics_dynamicfilters.iscustomfilter",
                "ellanoanalytics_dynamicfilters.daterangetypeid",
                "ellanoanalytics_dynamicfilters.replaceexistingdates",
            };
            #endregion

            // Because of the left outer join, a filter whose datalistid has no matching data list
            // still comes back, with datalistname null.
            return new Ellano.Data.Sql.Select("ellanoanalytics_dynamicfilters")
                .Columns(columns)
                .LeftOuterJoin("ellanodatasources_datalists", Exp.EqColumns("ellanodatasources_datalists.datalistid", "ellanoanalytics_dynamicfilters.datalistid"))
                ;
        }
		/// <summary>
		/// Builds a new list on DynamicFilterId for each call.
		/// </summary>
		public SortList GetDefaultSort() 
        {
			var defaultSortInfo = new SortList();
			defaultSortInfo.Add(new Sort("DynamicFilterId", SortOrder.None));

            return defaultSortInfo;
		}
    }
}
