namespace Ellano.Platform.Themes.Requests
{
    using System.Linq.Expressions;
    using Ellano.Platform.Analytics.Providers;
    using Ellano.Platform.Data;
    using Ellano.Platform.Data.Enums;

    /// <summary>
    /// DashboardRole class
    /// </summary>
    public class DashboardRole : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets DashboardRoleId
        /// </summary>
        public long DashboardRoleId { get; set; }

        /// <summary>
        /// Gets or sets RoleId
        /// </summary>
        public long RoleId { get; set; }

        /// <summary>
        /// Gets or sets DashboardId
        /// </summary>
        public long DashboardId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsExclude
        /// </summary>
        public bool IsExclude { get; set; }
    }
}
