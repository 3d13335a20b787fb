using Ellano.Platform.Data;
using LobPortlet = Ellano.Platform.Navigation.Infos.LobPortlet;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Requests;
using Ellano.Core.Helpers.Files.Infos;
using Portlet = Ellano.Platform.Themes.Infos.Portlet;
using UserPortlet = Ellano.Platform.Themes.Infos.UserPortlet;
using PortletGroup = Ellano.Platform.Themes.Infos.PortletGroup;
using PortletStage = Ellano.Platform.Themes.Infos.PortletStage;
using PortletRole = Ellano.Platform.Themes.Infos.PortletRole;
using PortletTracking = Ellano.Platform.Themes.Infos.PortletTracking;
using PortletGroupRole = Ellano.Platform.Themes.Infos.PortletGroupRole;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// interface for portlet operations
    /// </summary>
    public interface IPortletManager : Ellano.Platform.Managers.IManager
    {

        /// <summary>
        /// method to get portlet groups list async
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<SelectResponse<List<PortletGroup>>> GetGroupsAsync(SelectRequest request);

        /// <summary>
        /// method to rename portlet group async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="Obj"></param>
        /// <returns></returns>
        Task<ActionResponse<PortletGroup>> RenameGroupAsync(ActionRequest request, Requests.PortletGroup Obj);

        /// <summary>
        /// method to get group by grouname async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="GroupName"></param>
        /// <returns></returns>
        Task<SelectResponse<PortletGroup>> GetGroupAsync(SelectRequest request, string GroupName);

        /// <summary>
        /// method to get group by groupid async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="GroupId"></param>
        /// <returns></returns>
        Task<SelectResponse<PortletGroup>> GetGroupAsync(SelectRequest request, long GroupId);

        /// <summary>
        /// method to delete group async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="GroupId"></param>
        /// <returns></returns>
        Task<ActionResponse> DeleteGroupAsync(ActionRequest request, long GroupId,string GroupItems);

        /// <summary>
        /// method to remove group id from portlet async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="GroupId"></param>
        /// <returns></returns>
        Task<ActionResponse<PortletGroup>> RemoveGroupAsync(ActionRequest request, long GroupId);

        /// <summary>
        /// method to delete portlet group async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="portletgroupid"></param>
        /// <returns></returns>
        Task<ActionResponse> DeletePortletGroupAsync(ActionRequest request, long portletgroupid);   
        
        /// <summary>
        /// method to change group async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse> ChangeGroupAsync(ActionRequest request, Requests.Portlet obj);
        
        /// <summary>
        /// method to create and save portlet group async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse<PortletGroup>> SaveGroupAsync(ActionRequest request, Requests.PortletGroup obj);

        /// <summary>
        /// method to get portlet async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletName"></param>
        /// <param name="portletgroupname"></param>
        /// <returns></returns>
        Task<SelectResponse<Portlet>> GetPortletByGroupAsync(SelectRequest request, string PortletName, string portletgroupname);

        /// <summary>
        /// method to get portlet group role mapping async
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<SelectResponse<List<PortletGroupRole>>> GetGroupRolesAsync(SelectRequest request, long PortletGroupRole);

        /// <summary>
        /// method to save Portlet group role mapping async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse<PortletGroupRole>> SaveGroupRoleAsync(ActionRequest request, Requests.PortletGroupRole obj);

        /// <summary>
        /// method to delete portlet group role mapping async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletGroupId"></param>
        /// <param name="RoleId"></param>
        /// <returns></returns>
        Task<ActionResponse> DeleteGroupRoleAsync(ActionRequest request, long PortletGroupId, long RoleId);

        /// <summary>
        /// method to update isviewall in portlet group role mapping async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletId"></param>
        /// <param name="ViewAll"></param>
        /// <returns></returns>
        Task<ActionResponse> SetGroupAsViewableAsync(ActionRequest request, long PortletId, bool ViewAll);

        /// <summary>
        /// method to Regroup user portlet async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse<UserPortlet>> ReGroupUserPortletAsync(ActionRequest request, Requests.UserPortlet obj);

        /// <summary>
        /// method to ungroup user portlet async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse<UserPortlet>> UnGroupUserPortletAsync(ActionRequest request, Requests.UserPortlet obj);

        /// <summary>
        /// method to get assigned user portlet group async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        Task<SelectResponse<List<UserPortlet>>> GetAssignedUserPortletsAsync(SelectRequest request, long UserId);
        
        /// <summary>
        /// method to get unassigned user portlet group async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        Task<SelectResponse<List<UserPortlet>>> GetUserPortletsAsync(SelectRequest request, long UserId);
        
        /// <summary>
        /// method to create and save new user portlet group async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse<UserPortlet>> SaveUserPortletAsync(ActionRequest request, Requests.UserPortlet obj);

        /// <summary>
        /// method to reorder portlets in portlet group mapping async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="portletList"></param>
        /// <returns></returns>
        Task<ActionResponse<UserPortlet>> ReorderUserPortletsAsync(ActionRequest request, List<Requests.UserPortlet> portletList);
        
        /// <summary>
        /// method to get user porltet async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletId"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        Task<SelectResponse<UserPortlet>> GetUserPortletAsync(SelectRequest request, long PortletId, long UserId);

        /// <summary>
        /// Import Portlet and its dependeable objects
        /// All import process will be in single transaction
        /// </summary>
        /// <param name="request"></param>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        Task<ActionResponse<List<string>>> ImportPortletAsync(ActionRequest request, File FilePath);
       
        /// <summary>
        /// Method to get all portlets as per given portletgroupid async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="GroupId"></param>
        /// <returns></returns>
        Task<SelectResponse<List<Portlet>>> GetPortletsByGroupAsync(SelectRequest request, long GroupId);      

        /// <summary>
        /// method to get portlets which group id is 0 async
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<SelectResponse<List<Portlet>>> GetUngroupedPortletsAsync(SelectRequest request);

        /// <summary>
        /// Delete portlet and its child records
        /// All deletions will happen as single transaction
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletId"></param>
        /// <returns></returns>
        Task<ActionResponse> DeletePortletAsync(ActionRequest request, long PortletId);

        /// <summary>
        /// Reorder portlet
        /// </summary>
        /// <param name="request"></param>
        /// <param name="portletList"></param>
        /// <returns></returns>
        Task<ActionResponse> ReOrderPortletsAsync(ActionRequest request, List<Requests.Portlet> portletList);

        /// <summary>
        /// Save/Modify portlet record
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse<Portlet>> SavePortletAsync(ActionRequest request, Requests.Portlet obj);

        /// <summary>
        /// Get portlet record as per portlet id
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletId"></param>
        /// <returns></returns>
        Task<SelectResponse<Portlet>> GetPortletAsync(SelectRequest request, long PortletId);

        /// <summary>
        /// Get portlet record as per portlet name
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletName"></param>
        /// <returns></returns>
        Task<SelectResponse<Portlet>> GetPortletAsync(SelectRequest request, string PortletName);

        /// <summary>
        /// Overload of the name lookup that also takes an installed app id, so the same portlet
        /// name can be resolved within one app.
        /// </summary>
        Task<SelectResponse<Portlet>> GetPortletAsync(SelectRequest request, string PortletName, long InstalledAppId);

        /// <summary>
        /// Get portlet record by portlet name and group
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletName"></param>
        /// <param name="portletgroupid"></param>
        /// <returns></returns>
        Task<SelectResponse<Portlet>> GetPortletByGroupAsync(SelectRequest request, string PortletName, long portletgroupid);

        /// <summary>
        /// Get all portlets and recent activities
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<SelectResponse<List<Portlet>>> GetPortletsAsync(SelectRequest request);

        /// <summary>
        /// Get all portlets and recent activities
        /// </summary>
        /// <param name="request"></param>
        /// <param name="InstalledAppId"></param>
        /// <returns></returns>
        Task<SelectResponse<List<Portlet>>> GetPortletsAsync(SelectRequest request,long InstalledAppId);

        /// <summary>
        /// Set portlet View All (available for all user)
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletId"></param>
        /// <param name="ViewAll"></param>
        /// <returns></returns>
        Task<ActionResponse> SetPortletAsViewableAsync(ActionRequest request, long PortletId, bool ViewAll);

        /// <summary>
        /// Creates a portlet layout from the request and returns a list of strings. IsDuplicate is
        /// passed through so the implementation can decide how an existing layout is handled.
        /// </summary>
        Task<ActionResponse<List<string>>> CreatePortletLayoutAsync(ActionRequest aRequest, Requests.PortletLayout  LayoutReq, bool IsDuplicate);

        /// <summary>
        /// Save portlet track
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse> SavePortletTrackAsync(ActionRequest request, Requests.PortletTracking obj);

        /// <summary>
        /// Set isTrackable property
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse> UpdateIsTrackableAsync(ActionRequest request, Requests.Portlet obj);

        /// <summary>
        /// Method to get portlets with stageid check async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="InstalledAppId"></param>
        /// <param name="StageId"></param>
        /// <returns></returns>
        Task<SelectResponse<List<Portlet>>> GetPortletsAsync(SelectRequest request, long InstalledAppId, long StageId);

        /// <summary>
        /// Method to get portlets via portlet and app checkboth
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletName"></param>
        /// <param name="AppUniqueId"></param>
        /// <returns></returns>
        Task<SelectResponse<Portlet>> GetPortletByNameAndAppAsync(SelectRequest request, string PortletName, string AppUniqueId);

        /// <summary>
        /// Method to get portlet by remoteid
        /// </summary>
        /// <param name="request"></param>
        /// <param name="RemoteId"></param>
        /// <returns></returns>
        Task<SelectResponse<Portlet>> GetPortletByRemoteId(SelectRequest request, string RemoteId);

        /// <summary>
        /// Returns list of LOB portlets as per portlet id
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="PortletId"></param>
        /// <returns></returns>
        Task<SelectResponse<List<LobPortlet>>> GetLobPortletsAsync(SelectRequest srequest, long PortletId);

        /// <summary>
        /// Returns the tracking list directly rather than a Task, so callers use the result without
        /// awaiting it. It filters by a date range, a contact id and a portlet name.
        /// </summary>
        SelectResponse<List<PortletTracking>> GetPortletTracksAsync(SelectRequest request, DateTime fromdate, DateTime todate, long contactid, string PortletName);
        /// <summary>
        /// Updates the status on a tracking record and returns the resulting record in the
        /// response.
        /// </summary>
        Task<ActionResponse<PortletTracking>> UpdateTrackingStatusAsync(ActionRequest request, Requests.PortletTracking obj);

        /// <summary>
        /// Returns list of PortletRole as portlet id
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletId"></param>
        /// <returns></returns>
        Task<SelectResponse<List<PortletRole>>> GetPortletRolesAsync(SelectRequest request, long PortletId);

        /// <summary>
        /// Looks up one portlet-role association by the role id and portlet id pair. Note that the
        /// role id comes first here, while the delete and list methods take the portlet id first.
        /// </summary>
        Task<SelectResponse<PortletRole>> GetPortletRoleAsync(SelectRequest request, long RoleId, long PortletId);

        /// <summary>
        /// Add PortletRole association
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse<PortletRole>> SavePortletRoleAsync(ActionRequest request, Requests.PortletRole obj);

        /// <summary>
        /// Delete PortletRole association
        /// </summary>
        /// <param name="request"></param>
        /// <param name="PortletId"></param>
        /// <param name="RoleId"></param>
        /// <returns></returns>
        Task<ActionResponse> DeletePortletRoleAsync(ActionRequest request, long PortletId, long RoleId, bool isexclude);

        /// <summary>
        /// Parameterless overload that returns portlet-role associations without a portlet id
        /// filter.
        /// </summary>
        Task<SelectResponse<List<PortletRole>>> GetPortletRolesAsync(SelectRequest request);

        /// <summary>
        /// Lists the stage associations for one portlet, the stage counterpart of
        /// GetPortletRolesAsync.
        /// </summary>
        Task<SelectResponse<List<PortletStage>>> GetPortletStagesAsync(SelectRequest request, long PortletId);

        /// <summary>
        /// Saves a portlet-stage association and returns the saved record.
        /// </summary>
        Task<ActionResponse<PortletStage>> SavePortletStageAsync(ActionRequest request, Requests.PortletStage obj);
        /// <summary>
        /// Deletes using the whole request object rather than id parameters, unlike
        /// DeletePortletRoleAsync.
        /// </summary>
        Task<ActionResponse> DeletePortletStageAsync(ActionRequest request, Requests.PortletStage obj);

        /// <summary>
        /// Looks up one portlet-stage association by portlet id and stage id.
        /// </summary>
        Task<SelectResponse<PortletStage>> GetPortletStageAsync(SelectRequest request, long PortletId, long stageid);

        /// <summary>
        /// Stage counterpart of SetPortletAsViewableAsync. The Viewall flag applies to one portlet
        /// across all stages.
        /// </summary>
        Task<ActionResponse> SetViewToAllStagesAsync(ActionRequest request, long PortletId, bool Viewall);
        /// <summary>
        /// Parameterless overload that returns stage associations without a portlet id filter.
        /// </summary>
        Task<SelectResponse<List<PortletStage>>> GetPortletStagesAsync(SelectRequest request);
        /// <summary>
        /// Exports every portlet of one installed app as provider-level portlet objects, not as
        /// Infos records.
        /// </summary>
        Task<SelectResponse<List<Ellano.Platform.Themes.Providers.Portlet>>> ExportAppPortletsAsync(SelectRequest request, long installedappid);
        /// <summary>
        /// Overload that imports an already-built provider portlet into the given group rather than
        /// reading a file. The other ImportPortletAsync overload takes a File instead. IsDuplicate
        /// is passed through to control how an existing portlet is handled.
        /// </summary>
        Task<ActionResponse<List<string>>> ImportPortletAsync(ActionRequest request, Providers.Portlet PortletObj, long portletgroupid, bool IsDuplicate);
        /// <summary>
        /// Dashboard-level import from a file. Like portlet import, it returns a list of strings.
        /// </summary>
        Task<ActionResponse<List<string>>> ImportDashboardAsync(ActionRequest request, File FilePath);

        /// <summary>
        /// Untyped export by id. The overload below takes an already-loaded portlet and returns a
        /// typed provider portlet.
        /// </summary>
        Task<SelectResponse> ExportPortletAsync(SelectRequest request, long PortletId);
        /// <summary>
        /// Takes the portlet record itself, so the caller must already have loaded it.
        /// </summary>
        Task<SelectResponse<Providers.Portlet>> ExportPortletAsync(SelectRequest request, Portlet portlet);
    }
}
