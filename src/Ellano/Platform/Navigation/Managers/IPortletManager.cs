/*
 * Declares the manager contract for portlets, portlet groups, group and portlet roles, per-user
 * portlet arrangements, stages, usage tracking, and export and import by installed app. Reads take
 * a SelectRequest and return a SelectResponse wrapper. Writes take an ActionRequest plus a request
 * object, and return an ActionResponse that is sometimes typed with the saved entity. The
 * interface extends IManager.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Navigation.Infos;
using Portlet_Req = Ellano.Platform.Navigation.Requests.Portlet;
using PortletGroup_Req = Ellano.Platform.Navigation.Requests.PortletGroup;
using PortletGroupRole_Req = Ellano.Platform.Navigation.Requests.PortletGroupRole;
using PortletLayout_Req = Ellano.Platform.Navigation.Requests.PortletLayout;
using PortletRole_Req = Ellano.Platform.Navigation.Requests.PortletRole;
using PortletStage_Req = Ellano.Platform.Navigation.Requests.PortletStage;
using PortletTracking_Req = Ellano.Platform.Navigation.Requests.PortletTracking;
using UserPortlet_Req = Ellano.Platform.Navigation.Requests.UserPortlet;
using App_Portlet = Ellano.Platform.Navigation.Providers.Portlet;


namespace Ellano.Platform.Navigation.Managers
{
    /// <summary>
    /// IPortletManager interface to present the signatures
    /// </summary>
    public interface IPortletManager : IManager
    {

        #region Group

        SelectResponse<List<PortletGroup>> GetGroups(SelectRequest request);

        ActionResponse<PortletGroup> RenameGroup(ActionRequest request, PortletGroup_Req Obj);

        /// <summary>
        /// A group can be fetched by its name; the overload below fetches it by numeric id.
        /// </summary>
        SelectResponse<PortletGroup> GetGroup(SelectRequest request, string GroupName);

        SelectResponse<PortletGroup> GetGroup(SelectRequest request, long GroupId);

        /// <summary>
        /// DeleteGroup receives a GroupItems string alongside the id and returns an untyped
        /// response, while RemoveGroup below takes only the id and returns the group.
        /// </summary>
        ActionResponse DeleteGroup(ActionRequest request, long GroupId, string GroupItems);

        ActionResponse<PortletGroup> RemoveGroup(ActionRequest request, long GroupId);

        /// <summary>
        /// Takes a Portlet_Req rather than a PortletGroup_Req, so a group change is sent as a
        /// portlet request object.
        /// </summary>
        ActionResponse ChangeGroup(ActionRequest request, Portlet_Req obj);

        ActionResponse<PortletGroup> SaveGroup(ActionRequest request, PortletGroup_Req obj);

        #endregion

        #region Group Role

        /// <summary>
        /// The long parameter is named PortletGroupRole; callers pass a number there, not a
        /// PortletGroupRole object.
        /// </summary>
        SelectResponse<List<PortletGroupRole>> GetGroupRoles(SelectRequest request, long PortletGroupRole);

        ActionResponse<PortletGroupRole> SaveGroupRole(ActionRequest request, PortletGroupRole_Req obj);

        /// <summary>
        /// A group role is identified by the pair of group id and role id, as portlet roles are in
        /// DeletePortletRole.
        /// </summary>
        ActionResponse DeleteGroupRole(ActionRequest request, long PortletGroupId, long RoleId);

        ActionResponse SetGroupAsViewable(ActionRequest request, long PortletId, bool ViewAll);

        #endregion

        #region  UserPortlet

        ActionResponse<UserPortlet> ReGroupUserPortlet(ActionRequest request, UserPortlet_Req obj);

        ActionResponse<UserPortlet> UnGroupUserPortlet(ActionRequest request, UserPortlet_Req obj);

        SelectResponse<List<UserPortlet>> GetAssignedUserPortlets(SelectRequest request, long UserId);

        SelectResponse<List<UserPortlet>> GetUserPortlets(SelectRequest request, long UserId);

        ActionResponse<UserPortlet> SaveUserPortlet(ActionRequest request, UserPortlet_Req obj);

        /// <summary>
        /// Receives the whole list of user portlets in one call, but the response is typed with a
        /// single UserPortlet.
        /// </summary>
        ActionResponse<UserPortlet> ReorderUserPortlets(ActionRequest request, List<UserPortlet_Req> portletList);

        SelectResponse<UserPortlet> GetUserPortlet(SelectRequest request, long PortletId, long UserId);

        #endregion UserPortlet

        #region  Portlet

        SelectResponse<List<Portlet>> GetPortletsByGroup(SelectRequest request, long GroupId);

        SelectResponse<List<Portlet>> GetUngroupedPortlets(SelectRequest request);

        ActionResponse DeletePortlet(ActionRequest request, long PortletId);

        /// <summary>
        /// Unlike ReorderUserPortlets, this takes portlet requests and returns an untyped response.
        /// </summary>
        ActionResponse ReOrderPortlets(ActionRequest request, List<Portlet_Req> portletList);

        ActionResponse<Portlet> SavePortlet(ActionRequest request, Portlet_Req obj);

        SelectResponse<Portlet> GetPortlet(SelectRequest request, long PortletId);

        /// <summary>
        /// A lookup by portlet name also needs the installed app id to scope the name.
        /// </summary>
        SelectResponse<Portlet> GetPortlet(SelectRequest request, string PortletName, long InstalledAppId);


        SelectResponse<List<Portlet>> GetPortlets(SelectRequest request);

        SelectResponse<List<Portlet>> GetPortlets(SelectRequest request, long InstalledAppId);


        ActionResponse SetPortletAsViewable(ActionRequest request, long PortletId, bool ViewAll);

        /// <summary>
        /// Returns a list of strings rather than a layout entity; IsDuplicate is the same kind of
        /// flag that ImportAppPortlet takes.
        /// </summary>
        ActionResponse<List<string>> CreatePortletLayout(ActionRequest aRequest, PortletLayout_Req LayoutReq, bool IsDuplicate);

        ActionResponse SavePortletTrack(ActionRequest request, PortletTracking_Req obj);

        ActionResponse UpdateIsTrackable(ActionRequest request, Portlet_Req obj);

        SelectResponse<List<LobPortlet>> GetLobPortlets(SelectRequest srequest, long PortletId);


        /// <summary>
        /// Tracking records are filtered by a date range, a contact id and a portlet name together.
        /// </summary>
        SelectResponse<List<PortletTracking>> GetPortletTracks(SelectRequest request, System.DateTime fromdate, System.DateTime todate, long contactid, string PortletName);

        ActionResponse<PortletTracking> UpdateTrackingStatus(ActionRequest request, PortletTracking_Req obj);
        #endregion

        #region PortletRole

        SelectResponse<List<PortletRole>> GetPortletRoles(SelectRequest request, long PortletId);

        SelectResponse<PortletRole> GetPortletRole(SelectRequest request, long RoleId, long PortletId);

        ActionResponse<PortletRole> SavePortletRole(ActionRequest request, PortletRole_Req obj);

        ActionResponse DeletePortletRole(ActionRequest request, long PortletId, long RoleId);

        #endregion

        #region PortletStage

        SelectResponse<List<PortletStage>> GetPortletStages(SelectRequest request, long PortletId);

        ActionResponse<PortletStage> SavePortletStage(ActionRequest request, PortletStage_Req obj);

        ActionResponse DeletePortletStage(ActionRequest request, PortletStage_Req obj);

        #endregion

        #region  Export & Import

        /// <summary>
        /// Returns a bare list instead of a SelectResponse, and its items are the same App_Portlet
        /// type that ImportAppPortlet accepts.
        /// </summary>
        List<App_Portlet> ExportAppPortlets(SelectRequest request, long installedappid);

        /// <summary>
        /// Import places the portlet into the given portlet group and returns a list of strings
        /// instead of an ActionResponse.
        /// </summary>
        List<string> ImportAppPortlet(ActionRequest request, App_Portlet appportlet, long portletgroupid, bool IsDuplicate);
        #endregion

    }
}
