using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// Groups can be looked up by name or by id, and many operations come as overloads that differ
    /// only in their key; pick the overload by the key you hold.
    /// </summary>
    public interface IDashboardManager : IManager
    {
        /// <summary>
        /// Returns all of the available groups
        /// </summary>
        /// <param name="request">Data fetch request information</param>
        /// <returns>Returns all dashboard groups</returns>
        Task<SelectResponse<List<Infos.DashboardGroup>>> GetDashboardGroupsAsync(SelectRequest request);


        /// <summary>
        /// Modify the dashboard group name
        /// </summary>
        /// <param name="request">Data information of the dashboard group which name want to modify</param>
        /// <param name="Obj">Renaming details</param>
        /// <returns>Returns the status of whether the dashboard group has renamed or not</returns>
        Task<ActionResponse<Infos.DashboardGroup>> RenameDashboardGroupAsync(ActionRequest request, Requests.DashboardGroup Obj);

        /// <summary>
        /// Returns the dashboard group information
        /// </summary>
        /// <param name="request">data information of the dashboard group required to fetch</param>
        /// <returns> Returns the dashboard group information</returns>
        Task<SelectResponse<Infos.DashboardGroup>> GetDashboardGroupAsync(SelectRequest request, string GroupName);
        /// <summary>
        /// Returns the dashboard group information
        /// </summary>
        /// <param name="request">data information of the dashboard group required to fetch</param>
        /// <returns> Returns the dashboard group information</returns>
        Task<SelectResponse<Infos.DashboardGroup>> GetDashboardGroupAsync(SelectRequest request, long GroupId);
        /// <summary>
        /// Deletes of the dashboard group information with the supplied group id
        /// </summary>
        /// <param name="request">Data information of the dashboard group to be deleted</param>
        /// <param name="GroupId">Id of the dashboard group to be deleted</param>
        /// <returns>Returns the status of whether the dashboard group has deleted or not</returns>
        Task<ActionResponse> DeleteGroupAsync(ActionRequest request, long GroupId);


        /// <summary>
        /// Saves the dashboard group information
        /// </summary>
        /// <param name="obj">Dashboard group details to save</param>
        /// <returns>Returns the saved dashboard group</returns>
        Task<ActionResponse<Infos.DashboardGroup>> SaveGroupAsync(ActionRequest request , Requests.DashboardGroup obj);

        /// <summary>
        /// Deletes of the dashboard group information with the supplied group id and group items
        /// </summary>
        /// <param name="request">Data information of the dashboard group to be deleted</param>
        /// <param name="GroupId">Id of the dashboard group to be deleted</param>
        /// <returns>Returns the status of whether the dashboard group has deleted or not</returns>
        Task<ActionResponse> DeleteGroupAsync(ActionRequest request, long GroupId, string GroupItems);


        /// <summary>
        /// To Set DashboardGroup As Viewable
        /// </summary>
        /// <returns>the status of Update operation</returns>
        Task<ActionResponse> SetDashboardGroupAsViewableAsync(ActionRequest request, long DashboardGroupId, bool ViewAll);
        /// <summary>
        /// Returns the roles of the supplied dashboard group
        /// </summary>
        /// <param name="DashboardGroupId">Id of the dashboard group</param>
        /// <returns>Returns the dashboard group roles</returns>
        Task<SelectResponse<List<Infos.DashboardGroupRole>>> GetGroupRolesAsync(SelectRequest request, long DashboardGroupId);

        /// <summary>
        /// To Move dashboard from one group to another
        /// </summary>
        /// <param name="obj">Dashboard details with the target group</param>
        /// <returns>the status of Update operation</returns>
        Task<ActionResponse> ChangeGroupAsync(ActionRequest request, Requests.Dashboard obj);

        /// <summary>
        /// Returns all dashboards those are not part of any group
        /// </summary>
        /// <param name="request">Data fetch request information</param>
        /// <returns>Returns all dashboards</returns>
        Task<SelectResponse<List<Infos.Dashboard>>> GetUngroupedDashboardsAsync(SelectRequest request);

        /// <summary>
        /// Returns all dashboards that are part of the supplied dashboard group Id
        /// </summary>
        /// <param name="request">Data fetch request information</param>
        /// <param name="GroupId">Id of the dashboard group for which dashboards needs to be returned</param>
        /// <returns>Returns all dashboards</returns>
        Task<SelectResponse<List<Infos.Dashboard>>> GetDashboardsByGroupAsync(SelectRequest request, long GroupId);

        /// <summary>
        /// Saves the dashboard information
        /// </summary>
        /// <param name="obj">Dashboard details to save</param>
        /// <returns>Returns the saved dashboard</returns>
        Task<ActionResponse<Infos.Dashboard>> SaveDashboardAsync(ActionRequest request , Requests.Dashboard obj);

        /// <summary>
        /// Deletes of the dashboard information with the supplied dashboard id
        /// </summary>
        /// <param name="request">Data information of the dashboard to be deleted</param>
        /// <param name="DashboardId">Id of the dashboard to be deleted</param>
        /// <returns>Returns the status of whether the dashboard group has deleted or not</returns>
        Task<ActionResponse> DeleteDashboardAsync(ActionRequest request, long DashboardId);



        /// <summary>
        /// Returns the dashboard information
        /// </summary>
        /// <param name="request">data information of the dashboard required to fetch</param>
        /// <param name="DashboardId">Id of the dashboard required</param>
        /// <returns> Returns the dashboard information</returns>
        Task<SelectResponse<Infos.Dashboard>> GetDashboardAsync(SelectRequest request, long DashboardId);

        
        /// <summary>
        /// Returns the dashboard information
        /// </summary>
        /// <param name="request">data information of the dashboard required to fetch</param>
        /// <param name="GroupId">Id of the dashboard group</param>
        /// <param name="DashboardName">Name of the dashboard required</param>
        /// <returns> Returns the dashboard information</returns>
        Task<SelectResponse<Infos.Dashboard>> GetDashboardAsync(SelectRequest request, long GroupId, string DashboardName);
       

        /// <summary>
        /// Returns all dashboards
        /// </summary>
        /// <param name="request">Data fetch request information</param>
        /// <returns> Returns the dashboards information</returns>
        Task<SelectResponse<List<Infos.Dashboard>>> GetDashboardsAsync(SelectRequest request);


        /// <summary>
        /// To Set Dashboard As Viewable
        /// </summary>
        /// <returns>the status of Update operation</returns>
        Task<ActionResponse> SetDashboardAsViewableAsync(ActionRequest request, long DashboardId, bool ViewAll);
        /// <summary>
        /// Returns the dashboards information
        /// </summary>
        /// <param name="request">data information of the dashboard required to fetch</param>
        /// <param name="InstalledAppId">Id of the installed app</param>
        /// <returns> Returns the dashboard information</returns>
        Task<SelectResponse<List<Infos.Dashboard>>> GetDashboardsAsync(SelectRequest request, long InstalledAppId);

        /// <summary>
        /// Removes the supplied role from the dashboard
        /// </summary>
        /// <returns>the status of Delete operation</returns>
        Task<ActionResponse> DeleteDashboardRoleAsync(ActionRequest request, long DashboardId, long RoleId);
        /// <summary>
        /// Adds a role to a dashboard; DeleteDashboardRoleAsync removes it again by dashboard id
        /// and role id.
        /// </summary>
        Task<ActionResponse<Infos.DashboardRole>> SaveDashboardRoleAsync(ActionRequest request, Requests.DashboardRole obj);
        /// <summary>
        /// Saves a whole list of dashboard settings in one call and returns only a status.
        /// </summary>
        Task<ActionResponse> SaveDashboardSettingsAsync(ActionRequest request, List<Infos.DashboardSettings> dashboardSettings);
    }
}
