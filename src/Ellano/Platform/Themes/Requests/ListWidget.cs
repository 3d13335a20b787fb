namespace Ellano.Platform.Themes.Requests
{
    using System.Collections.Generic;
    using Ellano.Platform.Analytics.Requests;
    using Ellano.Platform.Data;

    /// <summary>
    /// ListWidget Class
    /// </summary>
    public class ListWidget : BaseRequest
    {
        /// <summary>
        /// Gets or sets ListWidgetId
        /// </summary>
        public long ListWidgetId { get; set; }

        /// <summary>
        /// Gets or sets WidgetId
        /// </summary>
        public long WidgetId { get; set; }

        /// <summary>
        /// Gets or sets InstalledAppId
        /// </summary>
        public long InstalledAppId { get; set; }

        /// <summary>
        /// Gets or sets page
        /// </summary>
        public int page { get; set; }

        /// <summary>
        /// Gets or sets RowsCount
        /// </summary>
        public int rows { get; set; }

        /// <summary>
        /// Gets or sets WidgetLayoutId
        /// </summary>
        public long WidgetLayoutId { get; set; }

        /// <summary>
        /// Gets or sets WidgetDesignId
        /// </summary>
        public long WidgetDesignId { get; set; }

        /// <summary>
        /// Gets or sets FromDate
        /// </summary>
        public string FromDate { get; set; }

        /// <summary>
        /// Gets or sets ToDate
        /// </summary>
        public string ToDate { get; set; }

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
        /// Gets or sets searchtext
        /// </summary>
        public string searchtext { get; set; }

        /// <summary>
        /// Gets or sets IsSearchable
        /// </summary>
        public bool IsSearchable { get; set; }

        /// <summary>
        /// Gets or sets IsPagination
        /// </summary>
        public bool IsPagination { get; set; }

        /// <summary>
        /// Gets or sets IsSortable
        /// </summary>
        public bool IsSortable { get; set; }

        /// <summary>
        /// Gets or sets HeaderText
        /// </summary>
        public string HeaderText { get; set; }

        /// <summary>
        /// Gets or sets TemplateText
        /// </summary>
        public string TemplateText { get; set; }

        /// <summary>
        /// Gets or sets JS
        /// </summary>
        public string JS { get; set; }

        /// <summary>
        /// Gets or sets Icon
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// Gets or sets LinkUrl
        /// </summary>
        public string LinkUrl { get; set; }

        /// <summary>
        /// Gets or sets UniqueId
        /// </summary>
        public string UniqueId { get; set; }

        /// <summary>
        /// Gets or sets InputParameters
        /// </summary>
        public List<HiddenParameters> InputParameters { get; set; }
    }
}
