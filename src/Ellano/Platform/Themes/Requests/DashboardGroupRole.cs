namespace Ellano.Platform.Themes.Requests
{
    using System.Linq.Expressions;
    using Ellano.Platform.Analytics.Providers;
    using Ellano.Platform.Data;
    using Ellano.Platform.Data.Enums;

    /// <summary>
    /// DashboardGroupRole class
    /// </summary>
    public class DashboardGroupRole : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets DashboardGroupRoleId
        /// </summary>
        public long DashboardGroupRoleId { get; set; }

        /// <summary>
        /// Gets or sets RoleId
        /// </summary>
        public long RoleId { get; set; }

        /// <summary>
        /// Gets or sets DashboardGroupId
        /// </summary>
        public long DashboardGroupId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsExclude
        /// </summary>
        public bool IsExclude { get; set; }
    }
}
