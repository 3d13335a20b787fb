/*
 * Declares the app-permission operations of IAppManager: lookups by id, by setting name or by
 * system name, with or without an installed app id, plus save, delete and a file import that
 * returns a string in its response.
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
		
        Task<SelectResponse<List<AppPermission>>> GetAppPermissionsAsync(SelectRequest request,long InstalledAppId);
        Task<SelectResponse <AppPermission>> GetAppPermissionBySystemNameAsync(SelectRequest request,long installedappid, string systemname);
        /// <summary>
        /// Same name as the overload above but without the installed app id, so its arguments do
        /// not narrow the lookup to one app.
        /// </summary>
        Task<SelectResponse <AppPermission>> GetAppPermissionBySystemNameAsync(SelectRequest request,string systemname);
        Task<SelectResponse<AppPermission>> GetAppPermissionAsync(SelectRequest request,long installedappid,  string settingname);
		Task<SelectResponse<AppPermission>> GetAppPermissionAsync(SelectRequest request,long apppermissionid);	
		
        Task<ActionResponse<AppPermission>> SaveAppPermissionAsync(ActionRequest request,Requests.AppPermission obj);
        Task<ActionResponse<AppPermission>> DeleteAppPermissionAsync(ActionRequest request,long AppPermissionId);

        Task<SelectResponse<List<AppPermission>>> GetAppPermissionsAsync(SelectRequest sRequest);
        Task<ActionResponse<string>> ImportAppPermissionsAsync(ActionRequest request,File file);
    }
}
