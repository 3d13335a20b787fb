namespace Ellano.Platform.Themes.Requests
{
    using System.Collections.Generic;
    using Ellano.Core.Helpers.Files.Infos;
    using Ellano.Platform.Analytics.Requests;
    using Ellano.Platform.Data;

    /// <summary>
    /// KPI Class
    /// </summary>
    public class KPI : BaseRequest
    {
        /// <summary>
        /// Gets or sets KPIWidgetId
        /// </summary>
        public long KPIWidgetId { get; set; }

        /// <summary>
        /// Gets or sets WidgetId
        /// </summary>
        public long WidgetId { get; set; }

        /// <summary>
        /// Gets or sets InstalledAppId
        /// </summary>
        public long InstalledAppId { get; set; }

        /// <summary>
        /// Gets or sets WidgetLayoutId
        /// </summary>
        public long WidgetLayoutId { get; set; }

        /// <summary>
        /// Gets or sets WidgetDesignId
        /// </summary>
        public long WidgetDesignId { get; set; }

        /// <summary>
        /// Gets or sets ReportId
        /// </summary>
        public long ReportId { get; set; }

        /// <summary>
        /// Gets or sets Parameters
        /// </summary>
        public string Parameters { get; set; }

        /// <summary>
        /// Gets or sets Title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets Color
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// Gets or sets Icon
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// Gets or sets File
        /// </summary>
        public File File { get; set; }

        /// <summary>
        /// Gets or sets LinkUrl
        /// </summary>
        public string LinkUrl { get; set; }

        /// <summary>
        /// Gets or sets SelectedColumns
        /// </summary>
        public string Selected_Columns { get; set; }

        /// <summary>
        /// Gets or sets UniqueId
        /// </summary>
        public string UniqueId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsMaximize or not
        /// </summary>
        public bool IsMaximize { get; set; }

        /// <summary>
        /// Gets or sets LinkReportId
        /// </summary>
        public long LinkReportId { get; set; }

        /// <summary>
        /// Gets or sets LinkReportUniqueId
        /// </summary>
        public string LinkReportUniqueId { get; set; }

        /// <summary>
        /// Gets or sets Selected_Columns_Labels
        /// </summary>
        public string Selected_Columns_Labels { get; set; }

        /// <summary>
        /// Gets or sets KpiHeight
        /// </summary>
        public string KpiHeight { get; set; }

        /// <summary>
        /// Gets or sets KpiSetting
        /// </summary>
        public string KpiSetting { get; set; }

        /// <summary>
        /// Gets or sets css property
        /// </summary>
        public string CssProperty { get; set; }

        /// <summary>
        /// Gets or sets FromDate
        /// </summary>
        public string FromDate { get; set; }

        /// <summary>
        /// Gets or sets ToDate
        /// </summary>
        public string ToDate { get; set; }

        /// <summary>
        /// Gets or sets PortletWidgetId
        /// </summary>
        public long PortletWidgetId { get; set; }

        /// <summary>
        /// Gets or sets InputParameters
        /// </summary>
        public List<Ellano.Platform.Analytics.Requests.HiddenParameters> InputParameters { get; set; }

        /// <summary>
        /// Gets or sets DynamicFilters
        /// </summary>
        public List<DynamicFilters> DynamicFilters { get; set; }
    }
}
