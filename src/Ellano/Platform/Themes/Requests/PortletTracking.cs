namespace Ellano.Platform.Themes.Requests
{
    using System.Linq.Expressions;
    using Ellano.Platform.Analytics.Providers;
    using Ellano.Platform.Data;
    using Ellano.Platform.Data.Enums;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// PortletTracking class
    /// </summary>
    [Serializable]
    public class PortletTracking : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets PortletId
        /// </summary>
        public long PortletId { get; set; }

        /// <summary>
        /// Gets or sets PortletName
        /// </summary>
        public string PortletName { get; set; }

        /// <summary>
        /// Gets or sets TrackTime
        /// </summary>
        public DateTime TrackTime { get; set; }

        /// <summary>
        /// Gets or sets ContactId
        /// </summary>
        public long ContactId { get; set; }
    }
}
