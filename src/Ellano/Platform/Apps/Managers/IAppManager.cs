/*
 * Declares the core IAppManager lookups and updates for installed apps. These include fetches by
 * id, unique id or title, list fetches by unique id, group or status, child-app lists, and status,
 * wish-list and refresh actions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Infos;


namespace Ellano.Platform.Apps.Managers
{
    public partial interface IAppManager : IManager
    {

        Task<SelectResponse<InstalledApp>> GetInstalledAppAsync(SelectRequest request,long InstalledAppId);
        Task<SelectResponse<InstalledApp>> GetInstalledAppAsync(SelectRequest request,string UniqueId);

        Task<SelectResponse<InstalledApp>> GetInstalledAppByAppTitleAsync(SelectRequest request,string AppTitle);
        Task<SelectResponse<List<InstalledApp>>> GetInstalledAppsAsync(SelectRequest request,string UniqueId);
        /// <summary>
        /// The three GetInstalledAppsAsync overloads are picked by argument type. An int literal
        /// such as 5 converts to long, so it selects the AppGroupId overload, not the UniqueId one.
        /// </summary>
        Task<SelectResponse<List<InstalledApp>>> GetInstalledAppsAsync(SelectRequest request);       
		
        Task<SelectResponse<List<InstalledApp>>> GetInstalledAppsAsync(SelectRequest request,long AppGroupId);
	
        Task<SelectResponse<List<InstalledApp>>> GetInstalledAppsByStatusIdAsync(SelectRequest request,int StatusId);
        /// <summary>
        /// Status is a RowStatus here, while GetInstalledAppsByStatusIdAsync takes a plain int.
        /// </summary>
        Task<ActionResponse> UpdateAppStatusAsync(ActionRequest request,long installedappid, RowStatus statusid);
        Task<ActionResponse> UpdateWishListAsync(ActionRequest request,long installedappid,bool status);
        Task<SelectResponse<List<InstalledApp>>> GetchildsAsync(SelectRequest request, long parentappid);
        Task<SelectResponse<List<InstalledApp>>> GetChildAppsAsync(SelectRequest request,long ParentId);
        Task<ActionResponse<InstalledApp>> RefreshAppProvidersAsync(ActionRequest request);
        Task<ActionResponse> RefreshAppsAsync(ActionRequest request);

    }
}
