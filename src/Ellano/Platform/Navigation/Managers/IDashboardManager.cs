/*
 * Contract for managing dashboards and the groups that hold them. Reads take a SelectRequest and
 * return a SelectResponse, while writes take an ActionRequest and return an ActionResponse, some
 * of them typed with the saved Infos object. Input types come from Requests and result types from
 * Infos. Names are written out with their namespace because both namespaces are imported and both
 * define DashboardGroup and Dashboard.
 */
using Ellano.Platform.Navigation.Records;
using Ellano.Platform.Navigation.Data;
using System.Collections.Generic;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Navigation.Infos;
using Ellano.Platform.Navigation.Requests;
namespace Ellano.Platform.Navigation.Managers
{
    public interface IDashboardManager : IManager
    {
        SelectResponse<List<Infos.DashboardGroup>> GetDashboardGroups(SelectRequest request);
        ActionResponse<Infos.DashboardGroup> RenameDashboardGroup(ActionRequest request, Requests.DashboardGroup Obj);
        /// <summary>
        /// Finds one group either by a GroupName string or by a numeric GroupId.
        /// </summary>
        SelectResponse<Infos.DashboardGroup> GetDashboardGroup(SelectRequest request, string GroupName);
        SelectResponse<Infos.DashboardGroup> GetDashboardGroup(SelectRequest request, long GroupId);
        /// <summary>
        /// A second overload, below, also takes a GroupItems string.
        /// </summary>
        ActionResponse DeleteGroup(ActionRequest request, long GroupId);
        ActionResponse<Infos.DashboardGroup> SaveGroup(ActionRequest request, Requests.DashboardGroup obj);
        ActionResponse DeleteGroup(ActionRequest request, long GroupId, string GroupItems);
        /// <summary>
        /// ViewAll is passed as a plain bool with the group id; SetDashboardAsViewable does the
        /// same for a single dashboard.
        /// </summary>
        ActionResponse SetDashboardGroupAsViewable(ActionRequest request, long DashboardGroupId, bool ViewAll);
        SelectResponse<List<Infos.DashboardGroupRole>> GetGroupRoles(SelectRequest request, long DashboardGroupId);
        ActionResponse ChangeGroup(ActionRequest request, Requests.Dashboard obj);
        SelectResponse<List<Infos.Dashboard>> GetUngroupedDashboards(SelectRequest request);
        SelectResponse<List<Infos.Dashboard>> GetDashboardsByGroup(SelectRequest request, long GroupId);
        ActionResponse<Infos.Dashboard> SaveDashboard(ActionRequest request, Requests.Dashboard obj); 
        ActionResponse DeleteDashboard(ActionRequest request, long DashboardId);
        /// <summary>
        /// Receives the whole list of Requests.Dashboard objects in one call.
        /// </summary>
        ActionResponse ReOrderDashboards(ActionRequest request, List<Requests.Dashboard> DashboardList);
        SelectResponse<Infos.Dashboard> GetDashboard(SelectRequest request, long DashboardId);
        /// <summary>
        /// Finds a dashboard by name within a given group id, or by DashboardId using the overload
        /// above.
        /// </summary>
        SelectResponse<Infos.Dashboard> GetDashboard(SelectRequest request,long GroupId, string DashboardName);   
        /// <summary>
        /// The overload below also takes an InstalledAppId.
        /// </summary>
        SelectResponse<List<Infos.Dashboard>> GetDashboards(SelectRequest request);
        ActionResponse SetDashboardAsViewable(ActionRequest request, long DashboardId, bool ViewAll);
        SelectResponse<List<Infos.Dashboard>> GetDashboards(SelectRequest request,long InstalledAppId);
        ActionResponse DeleteDashboardRole(ActionRequest request, long DashboardId, long RoleId);     
        ActionResponse<Infos.DashboardRole> SaveDashboardRole(ActionRequest request, Requests.DashboardRole obj);
        /// <summary>
        /// Settings arrive as Infos.DashboardSettings rather than as a Requests type like the other
        /// save calls.
        /// </summary>
        ActionResponse SaveDashboardSettings(ActionRequest request, List<Infos.DashboardSettings> dashboardSettings);  
    }
    
}
