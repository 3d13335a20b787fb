/*
 * Contract for reading service-tenant records, either one by tenant or a list by service, and for
 * refreshing them using an ActionRequest.
 */
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Data;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Platform.Automation.Managers
{
    public interface IServiceTenantManager
    {
        Task<SelectResponse<ServiceTenant>> GetServiceTenantAsync(SelectRequest request, long TenantId);
        Task<SelectResponse<List<ServiceTenant>>> GetServiceTenantsByServiceAsync(SelectRequest request, int ServiceId);
        Task RefreshServiceTenantsAsync(ActionRequest request);
    }
}
