namespace Ellano.Platform.Themes.Requests
{
    using System;
    using Ellano.Platform.Data;

    /// <summary>
    /// Widget Layout class
    /// </summary>
    [Serializable]
    public class WidgetLayout : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets WidgetLayoutId
        /// </summary>
        public long WidgetLayoutId { get; set; }

        /// <summary>
        /// Gets or sets WidgetLayoutName
        /// </summary>
        public string WidgetLayoutName { get; set; }

        /// <summary>
        /// Gets or sets ConfigPageUrl
        /// </summary>
        public string ConfigPageUrl { get; set; }

        /// <summary>
        /// Gets or sets UniqueName
        /// </summary>
        public string UniqueName { get; set; }

        /// <summary>
        /// Gets or sets ImageUrl
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Gets or sets PortletId
        /// </summary>
        public long PortletId { get; set; }

        /// <summary>
        /// Gets or sets Index
        /// </summary>
        public long Index { get; set; }
    }
}
