/*
 * Request model for one KPI widget instance. It links widget, layout, design and report ids and
 * carries a date range, styling strings, an optional file and analytics input parameters.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Helpers.FileHelper.Requests;
using Ellano.Platform.Analytics.Requests;
using static Ellano.Core.A;

namespace Ellano.Platform.Navigation.Requests
{
    public class KPI : BaseRequest
    {
        public long KPIWidgetId { get; set; }

        public long WidgetId { get; set; }
        /// <summary>
        ///     This property is used to get the app integration identification
        /// </summary>
        public long InstalledAppId { get; set; }

        public long WidgetLayoutId { get; set; }

        public long WidgetDesignId { get; set; }

        public long ReportId { get; set; }

        public string Parameters { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// FromDate and ToDate are non-nullable DateTime values, so an unset range reads as
        /// DateTime.MinValue; ListWidget holds its dates as strings instead.
        /// </summary>
        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public string Color { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// File is the type from the FileHelper requests namespace imported above.
        /// </summary>
        public File File { get; set; }

        public string LinkUrl { get; set; }
        /// <summary>
        /// Selected_Columns and Selected_Columns_Labels are single strings, and this class does not
        /// split them into columns.
        /// </summary>
        public string Selected_Columns { get; set; }

        /// <summary>
        ///     This property is used to get the Unique Id
        /// </summary>
        public string UniqueId { get; set; }
        public bool IsMaximize { get; set; }


        public long LinkReportId { get; set; }

        public string Selected_Columns_Labels { get; set; }
        /// <summary>
        /// KpiHeight and CssProperty are free-form strings with no unit or format enforced here.
        /// </summary>
        public string KpiHeight { get; set; }
        public string CssProperty { get; set; }
        /// <summary>
        /// The full name is required here, because the HiddenParameters type in this namespace
        /// would otherwise win over the imported Analytics one.
        /// </summary>
        public List<Ellano.Platform.Analytics.Requests.HiddenParameters> InputParameters { get; set; }
    }
}
