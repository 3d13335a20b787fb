/*
 * Declares the IAppManager operations for app versions, dependents, linked apps and app import and
 * export. Providers.App is the shared shape: BuildAppRequestAsync produces one for an installed
 * app, and BuildImportAppAsync and the list overload of ImportAppAsync take it together with an
 * IsDuplicate flag. The other ImportAppAsync overload starts from a File instead. Both
 * ImportAppAsync overloads return a list of strings.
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
		
		
        Task<ActionResponse<AppVersion>> SaveVersionAsync(ActionRequest request,Requests.AppVersion obj);
        Task<SelectResponse<AppVersion>> GetVersionAsync(SelectRequest request,long VersionId);
        Task<SelectResponse<List<AppVersion>>> GetVersionsAsync(SelectRequest request);
        Task<SelectResponse<List<AppVersion>>> GetVersionsAsync(SelectRequest request,long InstalledAppId);
        Task<SelectResponse<AppVersion>> GetUniqueIdAsync(SelectRequest srequest,string uniqueid);
        /// <summary>
        /// This overload takes a version id, while the GetVersionQueriesAsync overload below takes
        /// only the request.
        /// </summary>
        Task<SelectResponse<List<AppVersionQuery>>> GetVersionQueriesAsync(SelectRequest request,long VersionId);
        Task<ActionResponse> ForceUpdateAppVersionAsync(ActionRequest request,Requests.AppVersionsForceUpdate obj);
        Task<SelectResponse<List<AppVersionQuery>>> GetVersionQueriesAsync(SelectRequest request);
        Task<SelectResponse<marketplace>> GetmarketAsync(SelectRequest request,long itemid);
        /// <summary>
        /// The payload is typed object, so the compiler cannot check it against the DependentType
        /// passed with it.
        /// </summary>
        Task<ActionResponse<string>> SaveDefaultVersionWithFileAsync(ActionRequest request, object obj, Apps.Enums.DependentType typeid);
        Task<SelectResponse<AppVersion>> GetCurrentVersionAsync(SelectRequest srequest,long InstalledAppId);		
        Task<SelectResponse<List<AppVersion>>> GetisnewAsync(SelectRequest srequest);		
        Task<ActionResponse> ImportAllChildTenantsAsync(ActionRequest request,Requests.AppVersionsForceUpdate obj); 		
        Task<SelectResponse<List<AppVersion>>> GetupdateAsync(SelectRequest srequest);		

        Task<SelectResponse<List<AppDependent>>> GetAppsbyDependentidAsync(SelectRequest request,long dependentid);
        Task<ActionResponse<List<AppDependent>>> SaveAppDependentAsync(ActionRequest request,Requests.AppDependent obj);

        Task<SelectResponse<List<LinkedApp>>> GetLinkedAppsAsync(SelectRequest request, string connectedAppUniqueId);
        Task<SelectResponse<LinkedApp>> GetLinkedAppAsync(SelectRequest request, string ConnectedAppUniqueId, string AppProviderUniqueId);
        /// <summary>
        /// Told apart from the overload above only by whether the provider is given as a string
        /// unique id or a long id.
        /// </summary>
        Task<SelectResponse<LinkedApp>> GetLinkedAppAsync(SelectRequest request, string ConnectedAppUniqueId, long AppProviderId);

        Task<ActionResponse<string>> BuildImportAppAsync(ActionRequest request,bool IsDuplicate,Providers.App obj);
        /// <summary>
        /// Returns a non-generic SelectResponse, so no typed export payload comes back through this
        /// signature.
        /// </summary>
        Task<SelectResponse> ExportAppAsync(SelectRequest srequest,long InstalledAppId);
        /// <summary>
        /// Exports the user-made (External) apps, or the system (all other) apps, as ExportAllAppsAsync does.
        /// </summary>
        Task<ActionResponse> ExportExternalAppsAsync(ActionRequest request);
        /// <summary>
        /// Takes only the request, like ExportExternalAppsAsync, so the implementation decides
        /// which apps are exported.
        /// </summary>
        Task<ActionResponse> ExportInternalAppsAsync(ActionRequest request);
        Task<SelectResponse<Providers.App>> BuildAppRequestAsync(SelectRequest srequest, long InstalledAppId,bool IsDuplicate, int appindex);
        Task<ActionResponse<List<string>>> ImportAppAsync(ActionRequest request,File file);
        Task<ActionResponse> FormRoleUpdateProcedureAsync(ActionRequest request);
        /// <summary>
        /// Takes already-built Providers.App values, so it can import what BuildAppRequestAsync
        /// returned without going through a file.
        /// </summary>
        Task<ActionResponse<List<string>>> ImportAppAsync(ActionRequest request,bool IsDuplicate,List<Providers.App> obj);


        Task<SelectResponse<List<Infos.ManipulationSettings>>> GetManipulationSettingsAsync(SelectRequest srequest,long installedAppId);
        Task<SelectResponse<AppSyncSettings>> GetSyncDocTypeDataAsync(SelectRequest srequest, long docTypeId, long installedAppId);

        /// <summary>
        /// Returns a Data.Enums.PermissionLevel for one installed app rather than a permission
        /// entity.
        /// </summary>
        Task<SelectResponse<Data.Enums.PermissionLevel>> CheckAppPermissionAsync(SelectRequest srequest,long InstalledAppId);

    }
}
