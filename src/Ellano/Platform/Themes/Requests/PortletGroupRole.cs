namespace Ellano.Platform.Themes.Requests
{
    using System.Linq.Expressions;
    using Ellano.Platform.Analytics.Providers;
    using Ellano.Platform.Data;
    using Ellano.Platform.Data.Enums;

    /// <summary>
    /// PortletGroupRole class
    /// </summary>
    public class PortletGroupRole : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets PortletGroupRoleId
        /// </summary>
        public long PortletGroupRoleId { get; set; }

        /// <summary>
        /// Gets or sets RoleId
        /// </summary>
        public long RoleId { get; set; }

        /// <summary>
        /// Gets or sets PortletGroupId
        /// </summary>
        public long PortletGroupId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsExclude
        /// </summary>
        public bool IsExclude { get; set; }
    }
}
