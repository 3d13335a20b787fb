namespace Ellano.Platform.Themes.Requests
{
    using System.Linq.Expressions;
    using Ellano.Platform.Analytics.Providers;
    using Ellano.Platform.Data;
    using Ellano.Platform.Data.Enums;

    /// <summary>
    /// PortletRole class
    /// </summary>
    public class PortletRole : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets PortletRoleId
        /// </summary>
        public long PortletRoleId { get; set; }

        /// <summary>
        /// Gets or sets RoleId
        /// </summary>
        public long RoleId { get; set; }

        /// <summary>
        /// Gets or sets PortletId
        /// </summary>
        public long PortletId { get; set; }

        /// <summary>
        /// Gets or sets PortletWidgeid
        /// </summary>
        public long PortletWidgetId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsExclude
        /// </summary>
        public bool IsExclude { get; set; }

        /// <summary>
        /// Gets or sets RoleName
        /// </summary>
        public string RoleName { get; set; }
    }
}
