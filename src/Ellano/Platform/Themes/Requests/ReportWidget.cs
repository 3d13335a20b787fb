namespace Ellano.Platform.Themes.Requests
{
    using Ellano.Platform.Data;

    /// <summary>
    /// ReportWidget class
    /// </summary>
    public class ReportWidget : BaseRequest
    {
        /// <summary>
        /// Gets or sets ReportWidgetId
        /// </summary>
        public long ReportWidgetId { get; set; }

        /// <summary>
        /// Gets or sets ReportId
        /// </summary>
        public long ReportId { get; set; }

        /// <summary>
        /// Gets or sets ReportName
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// Gets or sets ReportTypeId
        /// </summary>
        public int? ReportTypeId { get; set; }
        
        /// <summary>
        /// Gets or sets ReportGroupId
        /// </summary>
        public long ReportGroupId { get; set; }

        /// <summary>
        /// Gets or sets DatalistId
        /// </summary>
        public long DatalistId { get; set; }

        /// <summary>
        /// Gets or sets WidgetId
        /// </summary>
        public long WidgetId { get; set; }
    }
}
