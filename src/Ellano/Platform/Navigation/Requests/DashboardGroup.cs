/*
 * Request model for a group of dashboards, with its name, icon, display position, member ids and
 * role targeting. It also declares its own list of property names.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;
using static Ellano.Core.A;

namespace Ellano.Platform.Navigation.Requests
{
    public class DashboardGroup : BaseRequest
    {
        public long DashboardGroupId { get; set; }
        public string DashboardGroupName { get; set; }
        public int DisplayIndex { get; set; }
        public bool ViewAll { get; set; }
        public string IconName { get; set; }
        /// <summary>
        /// Dashboards is a list of longs, not of Dashboard request objects.
        /// </summary>
        public List<long> Dashboards { get; set; }
        public List<long> ViewRoles { get; set; }
        public List<long> ExcludeRoles { get; set; }
        public long InstalledAppId { get; set; }


        /// <summary>
        /// The new modifier marks this enum as hiding any inherited member named Property. The list
        /// includes audit and tenant columns such as CreatedDate and TenantId, but not ViewAll,
        /// Dashboards, ViewRoles, ExcludeRoles or InstalledAppId.
        /// </summary>
        public new enum Property
        {
            DashboardGroupId,
            DashboardGroupName,
            IconName,
            DisplayIndex,
            CreatedDate,
            CreatedBy,
            StatusId,
            LastUpdatedBy,
            LastUpdatedDate,
            StatusName,
            TenantId,
            SourceId,
            LatId,
            LngId,
            OwnerId,
            VersionGuiId,
            RemoteId
        }

    }
}
