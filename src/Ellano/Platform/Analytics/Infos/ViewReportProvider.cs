/*
 * Holds one report provider entry: the view and group it belongs to, the provider class name, a
 * report type, a filter URL, a unique id and group-by column details for a report. It is marked
 * Serializable, supplies a table name and a Property enum covering a subset of fields, and sorts
 * by view name by default.
 */
using System;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Core;

namespace Ellano.Platform.Analytics.Infos
{
    /// <summary>
    /// Info Class for the Entity ViewReportProviders
    /// </summary>
    [Serializable]
    public class ViewReportProvider : BaseInfo, IInfo
    {
        public long ReportProviderId { get; set; }
        public string ViewName { get; set; }
        public string GroupName { get; set; }
        public string ProviderClass { get; set; }
        public int ReportTypeId { get; set; }
        public string FilterUrl { get; set; }
        /// <summary>
        /// Unique Id
        /// </summary>
        public string UniqueId { get; set; }

        /// <summary>
        /// GroupById
        /// </summary>
        public long GroupByColumnId { get; set; }

        /// <summary>
        /// GroupBy ColumnName
        /// </summary>
        public string GroupByColumnName { get; set; }

        public int GroupByIndex { get; set; }

        public long ReportId { get; set; }

        public string aggregate { get; set; }

        #region ITable Members

        public string __TableName
        {
            get
            {
                return "EllanoReports_ViewReportProviders";
            }

        }

        #endregion


        #region Properties

        /// <summary>
        /// Names five of the declared properties plus TenantId, which is not declared in this
        /// class.
        /// </summary>
        public enum Property
        {
            ReportProviderId,
            UniqueId,
            ProviderClass,
            ReportTypeId,
            ViewName,
            TenantId
        }

        #endregion

      
        #region Default Sort

        /// <summary>
        /// Orders by ViewName ascending, so providers list alphabetically by view name.
        /// </summary>
        public SortList GetDefaultSort()
        {
            return new SortList()
            {
                { new Sort("ViewName", Ellano.Data.Enums.SortOrder.Ascending) }
            };
        }

        #endregion
    }
}
