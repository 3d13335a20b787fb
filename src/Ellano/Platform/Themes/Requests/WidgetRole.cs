namespace Ellano.Platform.Themes.Requests
{
    using Ellano.Platform.Data;

    /// <summary>
    /// WigdetRole Class
    /// </summary>
    public class WidgetRole : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets WidgetRoleId
        /// </summary>
        public long WidgetRoleId { get; set; }

        /// <summary>
        /// Gets or sets RoleId
        /// </summary>
        public long RoleId { get; set; }

        /// <summary>
        /// Gets or sets PortletWidgetId
        /// </summary>
        public long PortletWidgetId { get; set; }

        /// <summary>
        /// Gets or sets RoleIds
        /// </summary>
        public string RoleIds { get; set; }

        /// <summary>
        /// Gets or sets RoleName
        /// </summary>
        public string RoleName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsExclude
        /// </summary>
        public bool IsExclude { get; set; }
    }
}
