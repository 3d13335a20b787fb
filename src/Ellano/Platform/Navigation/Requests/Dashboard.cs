/*
 * Request model for one dashboard: its id, display position, owning app and group, mandatory and
 * trackable flags, and role targeting.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;
using static Ellano.Core.A;

namespace Ellano.Platform.Navigation.Requests
{
    public class Dashboard : BaseRequest
    {
        public long DashboardId { get; set; }
        public int DashboardIndex { get; set; }
        public string Roles { get; set; }
        public string DashboardName { get; set; }
        public long InstalledAppId { get; set; }
        public bool IsMandatory { get; set; }
        public long DashboardGroupId { get; set; }
        public bool IsTrackable { get; set; }
        public string Lobs { get; set; }
        /// <summary>
        /// ViewRoles and ExcludeRoles hold role ids as lists of longs, while Roles and Lobs are
        /// single strings; this class does not relate the two forms.
        /// </summary>
        public List<long> ViewRoles { get; set; }
        public List<long> ExcludeRoles { get; set; }
    }
}
