/*
 * Manager contract for integrators and their service integrators: lookups by id, name or token,
 * saves, settings reads, and several ways to execute a service. Reads use SelectRequest and
 * SelectResponse. The execute calls use ActionRequest and return the non-generic ActionResponse,
 * so no typed result comes back from them.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Integrations.Infos;

namespace Ellano.Platform.Integrations.Managers
{
    public interface IIntegratorManager : IManager
    {
        Task<SelectResponse<Integrator>> GetIntegratorAsync(SelectRequest request, long IntegratorId);
        Task<SelectResponse<Integrator>> GetIntegratorAsync(SelectRequest request, string IntegratorName);
        Task<SelectResponse<Integrator>> GetIntegratorByTokenAsync(SelectRequest request, string AuthToken);
        Task<ActionResponse<Integrator>> SaveIntegratorAsync(ActionRequest request, Requests.Integrator obj);
        Task<ActionResponse<Integrator>> SaveDefaultIntegratorAsync(ActionRequest request, long ProviderId);

        Task<SelectResponse<List<ServiceIntegrator>>> GetServiceIntegratorsAsync(SelectRequest request, long Id);
        /// <summary>
        /// GetServiceIntegratorsAsync has three overloads, taking no key, a long Id or a string
        /// ServiceCode; the argument type picks the one that runs.
        /// </summary>
        Task<SelectResponse<List<ServiceIntegrator>>> GetServiceIntegratorsAsync(SelectRequest request);
        Task<SelectResponse<ServiceIntegrator>> GetServiceIntegratorAsync(SelectRequest request, long Id);
        Task<SelectResponse<List<ServiceSetting>>> GetIntegratorSettingsAsync(SelectRequest request, long ServiceId);
        
      
        Task<ActionResponse> ExcuteServiceRequestAsync(ActionRequest request, string ServiceCode ,ExpandoObject Obj);
        Task<ActionResponse> ExecuteRequestByServiceCodeAsync(ActionRequest request, string ServiceCode, Requests.ExecuteService Obj);
        Task<SelectResponse<List<ServiceIntegrator>>> GetServiceIntegratorsAsync(SelectRequest request, string ServiceCode);
        Task<ActionResponse> ExecuteIntegratorServiceAsync(ActionRequest request, Requests.ExecuteService obj);
        Task<ActionResponse> ExcuteServiceAsync(ActionRequest request, long ServiceId, string PrimaryKeyId);
        /// <summary>
        /// A string PrimaryKeyId binds to the overload above and an ExpandoObject binds to this
        /// one; the first long is ServiceId there but ServiceIntegratorId here.
        /// </summary>
        Task<ActionResponse> ExcuteServiceAsync(ActionRequest request, long ServiceIntegratorId, ExpandoObject obj);
        Task<ActionResponse<ServiceIntegrator>> UpdateServiceIntegratorAsync(ActionRequest request, Requests.ServiceIntegrator obj);
        Task<SelectResponse<DataApi>>GetDataApisbyCodeAsync(SelectRequest request,string ServiceIntegratorCode);
    }
}
