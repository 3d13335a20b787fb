/*
 * Declares asynchronous operations for integration providers and their services: reading, saving,
 * exporting and importing providers, looking up services, reading settings and responses, and
 * building or executing service requests. Most reads return a SelectResponse and most writes an
 * ActionResponse, each taking the matching request object first.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Data;
using System.Dynamic;
using Ellano.Platform.Managers;
using RestSharp.Authenticators;
using Ellano.Platform.Membership.Infos;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Apps.Infos;

namespace Ellano.Platform.Integrations.Managers
{
    public interface IProviderManager : IManager
    {
        //Provider -- CRUD
        public Task<SelectResponse<Provider>> GetProviderAsync(SelectRequest request, long ProviderId);
        public Task<SelectResponse<List<Provider>>> GetProvidersAsync(SelectRequest request);
        public Task<ActionResponse<Provider>> SaveProviderAsync(ActionRequest request, Requests.Provider obj);
        public Task<SelectResponse<List<Infos.ProviderSetting>>> GetProviderSettingsAsync(SelectRequest request, long ProviderId);
        public Task<ActionResponse> UpdateProviderStatusAsync(ActionRequest request, long providerid, RowStatus installedstatusid);
        /// <summary>
        /// ImportAsync takes the Integrations.Providers.Provider type, not the Requests.Provider
        /// that SaveProviderAsync accepts, and it and ExportAsync both carry an IsDuplicate flag.
        /// </summary>
        public Task<dynamic> ExportAsync(SelectRequest request, long ProviderId, bool IsDuplicate);
        public Task<ActionResponse> ImportAsync(ActionRequest request, bool IsDuplicate, Integrations.Providers.Provider obj);
        public Task<ActionResponse<string>> ImportProviderAsync(ActionRequest request, Core.Helpers.Files.Infos.File FilePath);

        //Service -- CRUD
        public Task<SelectResponse<List<Service>>> GetServicesAsync(SelectRequest request);
        public Task<ActionResponse<Service>> SaveServiceAsync(ActionRequest request, Requests.Service sObj);
        public Task<SelectResponse<Service>> GetServiceAsync(SelectRequest request, long Id);
        /// <summary>
        /// A long argument selects the Id overload and a string the UniqueId one, so
        /// GetServiceAsync(r, 5) and GetServiceAsync(r, "5") reach different lookups.
        /// </summary>
        public Task<SelectResponse<Service>> GetServiceAsync(SelectRequest request, string UniqueId);
        public Task<SelectResponse<List<Service>>> GetServicesByProviderIdAsync(SelectRequest request, long ProviderId);
        public Task<SelectResponse<Service>> GetServiceByDataApiIdAsync(SelectRequest request, long DataApiId);
        public Task<SelectResponse<Provider>> GetProviderByDataApiIdAsync(SelectRequest request, long DataApiId);
        /// <summary>
        /// Takes no request object: the target, local path, credentials and EnableSSL flag all come
        /// as arguments, and the Task carries no result.
        /// </summary>
        public Task _uploadFile(string ftpUrl, string localFilePath, string username, string password, bool EnableSSL);

        //Service Settings -- CRUD
        public Task<SelectResponse<List<ServiceSetting>>> GetServiceSettingsAsync(SelectRequest request);
        public Task<SelectResponse<List<ServiceSetting>>> GetServiceSettingsAsync(SelectRequest request, long ServiceId);
        /// <summary>
        /// The three overloads read all settings, one service's settings, or a single setting
        /// picked by ServiceId, SettingName and IsInput together.
        /// </summary>
        public Task<SelectResponse<ServiceSetting>> GetServiceSettingsAsync(SelectRequest request, long ServiceId, string SettingName, bool IsInput);

        public Task<SelectResponse<List<ServiceResponse>>> GetServiceResponsesAsync(SelectRequest request, long ServiceId);

        public Task<ActionResponse> BuildServiceRequestAsync(ActionRequest request, Requests.ExecuteService obj);
        public Task<ActionResponse> ExecuteFTPRequestAsync(ActionRequest request, Requests.ExecuteService obj);
        public Task<dynamic> ExecuteOfflineServiceAsync(ActionRequest request, Requests.ExecuteService req);

        /// <summary>
        /// Synchronous, unlike the other members: it takes a response dictionary and two custom
        /// dictionaries and returns an ActionResponse directly rather than a Task.
        /// </summary>
        public ActionResponse CompareJson(IDictionary<string, dynamic> responseObject, IDictionary<string, dynamic> customObject, IDictionary<string, dynamic> customObject_Dup);

        public Task<SelectResponse<IntegrationProvider>> GetIntegrationProviderAsync(SelectRequest request, string UniqueId);


    }
}
