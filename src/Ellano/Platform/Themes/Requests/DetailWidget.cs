namespace Ellano.Platform.Themes.Requests
{
    using System.Collections.Generic;
    using Ellano.Platform.Analytics.Requests;
    using Ellano.Platform.Data;

    /// <summary>
    /// DetailWidget Class
    /// </summary>
    public class DetailWidget : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets DetailWidgetId
        /// </summary>
        public long DetailWidgetId { get; set; }

        /// <summary>
        /// Gets or sets DesignUniqueId
        /// </summary>
        public string DesignUniqueId { get; set; }

        /// <summary>
        /// Gets or sets DetailWidgetUniqueId
        /// </summary>
        public string UniqueId { get; set; }

        /// <summary>
        /// Gets or sets LayoutUniqueId
        /// </summary>
        public string LayoutUniqueId { get; set; }

        /// <summary>
        /// Gets or sets WidgetLayoutId
        /// </summary>
        public long WidgetLayoutId { get; set; }

        /// <summary>
        /// Gets or sets WidgetDesignId
        /// </summary>
        public long WidgetDesignId { get; set; }

        /// <summary>
        /// Gets or sets ApiMethod
        /// </summary>
        public string ApiMethod { get; set; }

        /// <summary>
        /// Gets or sets HTML
        /// </summary>
        public string HTML { get; set; }

        /// <summary>
        /// Gets or sets WidgetId
        /// </summary>
        public long WidgetId { get; set; }

        /// <summary>
        /// Gets or sets WidgetName
        /// </summary>
        public string WidgetName { get; set; }

        /// <summary>
        /// Gets or sets ConfigPageUrl
        /// </summary>
        public string ConfigPageUrl { get; set; }

        /// <summary>
        /// Gets or sets WidgetUrl
        /// </summary>
        public string WidgetUrl { get; set; }

        /// <summary>
        /// Gets or sets Icon
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// Gets or sets InstalledAppId
        /// </summary>
        public long InstalledAppId { get; set; }

        /// <summary>
        /// Gets or sets DataListId
        /// </summary>
        public long DataListId { get; set; }

        /// <summary>
        /// Gets or sets Parameters
        /// </summary>
        public string Parameters { get; set; }

        /// <summary>
        /// Gets or sets Title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets LinkUrl
        /// </summary>
        public string LinkUrl { get; set; }

        /// <summary>
        /// Gets or sets ReportId
        /// </summary>
        public long ReportId { get; set; }

        /// <summary>
        /// Gets or sets InputParameters
        /// </summary>
        public List<Ellano.Platform.Analytics.Requests.HiddenParameters> InputParameters { get; set; }

        /// <summary>
        /// Gets or sets DetailWidgetData
        /// </summary>
        public List<DetailsWidgetProperty> DetailWidgetData { get; set; }

        /// <summary>
        /// Gets or sets Data
        /// </summary>
        public List<dynamic> Data { get; set; }
    }
}
