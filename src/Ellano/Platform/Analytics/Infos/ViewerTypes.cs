using System;
using System.Linq.Expressions;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Infos
{
    /// <summary>
    /// Define Viewer Type Infos
    /// </summary>
    public class ViewerTypes : BaseInfo, IInfo
    {
        #region Properties

        /// <summary>
        /// Gets and sets the ViewerId
        /// </summary>
        public long ViewerId { get; set; }

        /// <summary>
        /// Gets and sets the ViewerName
        /// </summary>
        public string ViewerName { get; set; }

        /// <summary>
        /// Gets and sets the DisplayName
        /// </summary>
        public string DisplayName { get; set; }
       
        /// <summary>
        /// Gets and sets the ReportId
        /// </summary>
        public long ReportId { get; set; }
        /// <summary>
        /// Gets and sets the ViewerType
        /// </summary>
        public string ViewerType { get; set; }

        /// <summary>
        /// Gets and sets the ViewerTypeId
        /// </summary>
        public int ViewerTypeId { get; set; }

        /// <summary>
        /// Gets and sets the DisplayModeTypeId
        /// </summary>
        public int DisplayModeTypeId { get; set; }

        /// <summary>
        /// Gets and sets the ViewAll
        /// </summary>
        public bool ViewAll { get; set; }

        #endregion

        #region Private Members

        /// <summary>
        /// Defines the Property
        /// </summary>
        public enum Property
        {
            /// <summary>
            /// Defines the ViewerId
            /// </summary>
            ViewerId = 0,
            /// <summary>
            /// Defines the ViewerName
            /// </summary>
            ViewerName = 1,
            /// <summary>
            /// Defines the ReportId
            /// </summary>
            ReportId = 2,
            /// <summary>
            /// Defines the ViewerType
            /// </summary>
            ViewerType = 3,
            /// <summary>
            /// Defines the ViewerTypeId
            /// </summary>
            ViewerTypeId = 4,
            /// <summary>
            /// Defines the StatusId
            /// </summary>
            StatusId = 5,
            /// <summary>
            /// Defines the ViewAll
            /// </summary>
            ViewAll = 6,
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the TableName of the Info
        /// </summary>
        public string __TableName => "vw_ellanoanalytics_viewertypesinfo";

        /// <summary>
        /// Returns Select query of the info
        /// </summary>
        /// <returns></returns>
        public override Select GetQuery()
        {
            // Combines the template, calendar, map and card view tables into one viewer list.
            // Every branch must give the same nine columns in the same order and with the same
            // aliases, or the union fails.
            return new Select("ellanoanalytics_templateview").Columns(
            "ellanoanalytics_templateview.templateviewid AS viewerid",
            "btrim(ellanoanalytics_templateview.templatename::text) AS viewername",
            "btrim(ellanoanalytics_templateview.displayname::text) AS displayname",
            "ellanoanalytics_templateview.reportid",
            "ellanoanalytics_templateview.displaymodetypeid",
            "'template'::text AS viewertype",
            "2 AS viewertypeid",
            "ellanoanalytics_templateview.statusid",
            "ellanoanalytics_templateview.viewall"
            ).Union(new Select("ellanoanalytics_calendarview").Columns(
            "ellanoanalytics_calendarview.calendarviewid AS viewerid",
            "btrim(ellanoanalytics_calendarview.calendarname::text) AS viewername",
            "btrim(ellanoanalytics_calendarview.displayname::text) AS displayname",
            "ellanoanalytics_calendarview.reportid",
            "ellanoanalytics_calendarview.displaymodetypeid",
            "'calendar'::text AS viewertype",
            "3 AS viewertypeid",
            "ellanoanalytics_calendarview.statusid",
            "ellanoanalytics_calendarview.viewall"
                )).Union(new Select("ellanoanalytics_mapview").Columns(
            "ellanoanalytics_mapview.mapviewid AS viewerid",
            "btrim(ellanoanalytics_mapview.mapname::text) AS viewername",
            "btrim(ellanoanalytics_mapview.displayname::text) AS displayname",
            "ellanoanalytics_mapview.reportid",
            "ellanoanalytics_mapview.displaymodetypeid",
            "'map'::text AS viewertype",
            "4 AS viewertypeid",
            "ellanoanalytics_mapview.statusid",
            "ellanoanalytics_mapview.viewall"
                )).Union(new Select("ellanoanalytics_cardview").Columns(
            "ellanoanalytics_cardview.cardviewid AS viewerid",
            "btrim(ellanoanalytics_cardview.cardname::text) AS viewername",
            "btrim(ellanoanalytics_cardview.displayname::text) AS displayname",
            "ellanoanalytics_cardview.reportid",
            "ellanoanalytics_cardview.displaymodetypeid",
            "'card'::text AS viewertype",
            "5 AS viewertypeid",
            "ellanoanalytics_cardview.statusid",
            "ellanoanalytics_cardview.viewall"
                ));
        }

        /// <summary>
        /// Returns the Default Sort
        /// </summary>
        /// <returns></returns>
        public SortList GetDefaultSort()
        {
            // Results are sorted by ViewerName, which refers to the trimmed name alias.
            var sort = new SortList();

            sort.Add(new Sort("ViewerName", SortOrder.Asc));

            return sort;
        }
        #endregion
    }
}
