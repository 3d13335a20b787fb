using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Managers;
using ApiQueue = Ellano.Platform.DataSources.Requests.ApiQueue;

namespace Ellano.Platform.DataSources.Managers
{
    /// <summary>
    /// Specifies the DataApiManager Interface
    /// </summary>
    public  interface IDataApiManager : IManager
    {
        /// <summary>
        /// Gets the DataApi by the specified id
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="DataApiId">The DataApiId</param>
        /// <returns>Returns the Data Api</returns>
        Task<SelectResponse<Infos.DataApi>> GetDataApiAsync(SelectRequest request, long DataApiId);

        /// <summary>
        /// Gets the DataApi by the specified Name
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="UniqueId">The unique identifier</param>
        /// <returns>Returns the Data Api</returns>
        Task<SelectResponse<Infos.DataApi>> GetDataApiAsync(SelectRequest request, string UniqueId);

        /// <summary>
        /// Gets the data api by the specified data
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="PackageName">The PackageName</param>
        /// <param name="AppName">The AppName</param>
        /// <param name="ModuleName">The ModuleName</param>
        /// <param name="MethodName">The MethodName</param>
        /// <param name="Parameters">The Parameters</param>
        /// <param name="RequestTypeId"></param>
        /// <returns>Returns the Data Api</returns>
        Task<SelectResponse<Infos.DataApi>> GetDataApiAsync(SelectRequest request, string PackageName, string AppName, string ModuleName, string MethodName, IDictionary<string, object> Parameters, int RequestTypeId, bool HasIdvalue);

        /// <summary>
        /// Gets the data apis
        /// </summary>
        /// <param name="request">The request</param>
        /// <returns>Returns the DataApi</returns>
        Task<SelectResponse<List<Infos.DataApi>>> GetDataApisAsync(SelectRequest request);

        /// <summary>
        /// Deletes the DataApi by specified id
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="Id">The Id</param>
        /// <returns></returns>
        Task<ActionResponse> DeleteAsync(ActionRequest request, long Id);

        /// <summary>
        /// Method Provides for Auto Complete
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="systemname"></param>
        /// <param name="term"></param>
        /// <param name="authtoken"></param>
        /// <returns></returns>
        Task<SelectResponse<List<Option>>> MethodProviderAutoCompleteAsync(SelectRequest srequest, string systemname, string term,  string authtoken);

        /// <summary>
        /// Get DataApis with InstalledAppId
        /// </summary>
        /// <param name="request"></param>
        /// <param name="InstalledAppId"></param>
        /// <returns></returns>
        Task<SelectResponse<List<Infos.DataApi>>> GetDataApisAsync(SelectRequest request, long InstalledAppId);

        /// <summary>
        /// Get Method Providers
        /// </summary>
        /// <param name="request"></param>
        /// <param name="MethodProviderId"></param>
        /// <returns></returns>
        Task<SelectResponse<Infos.MethodProvider>> GetMethodProviderAsync(SelectRequest request, long MethodProviderId);

        /// <summary>
        /// Get Method Providers By UniqueId
        /// </summary>
        /// <param name="request"></param>
        /// <param name="UniqueId"></param>
        /// <returns></returns>
        Task<SelectResponse<Infos.MethodProvider>> GetMethodProviderAsync(SelectRequest request, string UniqueId);

        /// <summary>
        /// Get Method Providers
        /// </summary>
        /// <param name="request"></param>
        /// <param name="SystemName"></param>
        /// <returns></returns>
        Task<SelectResponse<List<Infos.MethodProvider>>> GetMethodProvidersAsync(SelectRequest request, string SystemName);

        /// <summary>
        /// Gets the specified Things
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="options">The options</param>
        /// <returns>Returns the response</returns>
        Task<SelectResponse> GetAsync(SelectRequest request, Get_ApiOptions options);

        /// <summary>
        /// Sets the specified Things
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="options">The options</param>
        /// <returns>Returns the response</returns>
        Task<ActionResponse> SetAsync(ActionRequest request, Set_ApiOptions options);

        /// <summary>
        /// Refresh Data Apis
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<ActionResponse> RefreshDataApisAsync(ActionRequest request);

        /// <summary>
        /// Refresh Data Apis
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ManagerName"></param>
        /// <returns></returns>
        Task<ActionResponse> RefreshDataApisAsync(ActionRequest request, string ManagerName);

        /// <summary>
        /// Saves the Method Provider
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse<Infos.MethodProvider>> SaveMethodProviderAsync(ActionRequest request, Requests.MethodProvider obj);

        /// <summary>
        /// Saves the DataApi
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="obj">The obj</param>
        /// <returns>Returns the Data Api</returns>
        Task<ActionResponse<Infos.DataApi>> SaveDataApiAsync(ActionRequest request, Requests.DataApi obj);

        /// <summary>
        /// Saves the Queue
        /// </summary>
        /// <param name="request"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        Task<ActionResponse> SaveApiQueueAsync(ActionRequest request, ApiQueue options);

        /// <summary>
        /// Exports the specified Id
        /// </summary>
        /// <param name="srequest">The request</param>
        /// <param name="InstalledAppId">The InstalledAppId</param>
        /// <returns>Returns the response</returns>
        Task<SelectResponse> ExportAsync(SelectRequest srequest, long InstalledAppId);

        /// <summary>
        /// Export DataApi
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="DataApiId"></param>
        /// <returns></returns>
        Task<Providers.DataApi> ExportDataApiAsync(SelectRequest srequest, long DataApiId);

        /// <summary>
        /// Imports the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FilePath">The file path</param>
        /// <returns>Returns the action response.</returns>
        Task<ActionResponse> ImportAsync(ActionRequest request, File FilePath);

        /// <summary>
        /// Validate Data
        /// </summary>
        /// <param name="request"></param>
        /// <param name="IsDuplicate"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse<Infos.DataApi>> ImportAsync(ActionRequest request, bool IsDuplicate, Providers.DataApi obj);

        /// <summary>
        /// Saves the api log
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="obj">The obj</param>
        /// <returns>Returns the response</returns>
        Task<ActionResponse> SaveDataApiLogAsync(ActionRequest request, Requests.DataApiLog obj);

        /// <summary>
        /// Updates the Api Log on Completion
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse> UpdateDataApiLogAsync(ActionRequest request, Requests.DataApiLog obj);

        /// <summary>
        /// Saves the Api Log Item
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse> SaveApiLogItemAsync(ActionRequest request, Requests.DataApiLog obj) ;

        /// <summary>
        /// Gets the record count from the sql server object using the specified RefId.
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="RefId">The RefId</param>
        /// <param name="page"></param>
        /// <param name="rows"></param>
        /// <returns>The record count from the sql server object using the specified RefId.</returns>
        Task<SelectResponse<string>> GetApiLogItemsAsync(SelectRequest request, long RefId, int page, int rows);

        /// <summary>
        /// Get Log Item
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ApiLogItemId"></param>
        /// <returns></returns>
        Task<SelectResponse<ApiLogItem>> GetApiLogItemAsync(SelectRequest request, string ApiLogItemId);

        /// <summary>
        /// Get logling count
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<SelectResponse> GetDataApiLogCountAsync(SelectRequest request);

        /// <summary>
        /// Get log list
        /// </summary>
        /// <param name="request"></param>
        /// <param name="DataApiId"></param>
        /// <returns></returns>
        Task<SelectResponse<Infos.DataApiLog>> GetDataApiLogAsync(SelectRequest request, long DataApiId);

        /// <summary>
        /// Executes the failed api queue
        /// </summary>
        /// <param name="request"></param>
        /// <param name="apiQueueId"></param>
        /// <returns></returns>
        Task<ActionResponse> ExecuteFailedApiQueueAsync(ActionRequest request, string apiQueueId);
        
        /// <summary>
        /// To get the queue count
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<SelectResponse> GetApiQueueCountAsync(SelectRequest request);

        /// <summary>
        /// Executes the Queue
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<ActionResponse> ExecuteApiQueueAsync(ActionRequest request);

        /// <summary>
        /// Checks the Serialization Info's
        /// </summary>
        /// <returns></returns>
        public Task<string> checkInfosAsync();


    }
}
