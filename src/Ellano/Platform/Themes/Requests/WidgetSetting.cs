namespace Ellano.Platform.Themes.Requests
{
    using System;
    using Ellano.Platform.Data;
    using System.Linq.Expressions;

    /// <summary>
    /// WidgetSetting class
    /// </summary>
    [Serializable]
    public class WidgetSetting : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets PortletWidgetSettingId
        /// </summary>
        public long PortletWidgetSettingId { get; set; }

        /// <summary>
        /// Gets or sets PortletWidgetId
        /// </summary>
        public long PortletWidgetId { get; set; }

        /// <summary>
        /// Gets or sets WidgetId
        /// </summary>
        public long WidgetId { get; set; }

        /// <summary>
        /// Gets or sets SettingName
        /// </summary>
        public string SettingName { get; set; }

        /// <summary>
        /// Gets or sets SettingValue
        /// </summary>
        public string SettingValue { get; set; }

        /// <summary>
        /// Gets or sets LobId
        /// </summary>
        public long LobId { get; set; }

        /// <summary>
        /// Gets or sets PortalId
        /// </summary>
        public long PortalId { get; set; }

        /// <summary>
        /// Gets or sets WidgetSettingId
        /// </summary>
        public long WidgetSettingId { get; set; }
    }
}
