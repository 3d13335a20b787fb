/*
 * Declares the IAppManager operations for a user's own apps and for app groups. The user-app reads
 * and GetUngroupedAppsAsync take only the request, so whatever scopes their results must come from
 * that request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Infos;
using Ellano.Core.Helpers.Files.Infos;


namespace Ellano.Platform.Apps.Managers
{
    public partial interface IAppManager : IManager
    {
		
 
        Task<SelectResponse<List<MyApp>>> GetMyAppsAsync(SelectRequest request);
        /// <summary>
        /// Takes a list of requests but returns a single UserApp in its response.
        /// </summary>
        Task<ActionResponse<UserApp>> SaveUserAppsAsync(ActionRequest request,List<Requests.UserApp> obj);
        Task<SelectResponse<List<MyApp>>> GetActiveUserAppsAsync(SelectRequest request);
        Task<SelectResponse<AppGroup>> GetAppGroupAsync(SelectRequest request,string AppGroupName);
        Task<SelectResponse<List<AppGroup>>> GetAppGroupsByUserIdAsync(SelectRequest request,long UserId);
        Task<SelectResponse<AppGroup>> GetAppGroupAsync(SelectRequest request,long AppGroupId);		
        Task<ActionResponse<AppGroup>> SaveAppGroupAsync(ActionRequest request,Requests.AppGroup obj);
        Task<ActionResponse<AppGroup>> DeleteAppGroupAsync(ActionRequest request,long AppGroupId);		
        Task<SelectResponse<List<InstalledApp>>> GetUngroupedAppsAsync(SelectRequest request);	
			
        /// <summary>
        /// Unlike most saves here, this returns a plain ActionResponse, so no saved entity comes
        /// back.
        /// </summary>
        Task<ActionResponse> SaveAppGroupSettingsAsync(ActionRequest request, List<AppSetting> appSettings);
        Task<ActionResponse> ChangeAppGroupAsync(ActionRequest request,Requests.InstalledApp obj);
    }
}
