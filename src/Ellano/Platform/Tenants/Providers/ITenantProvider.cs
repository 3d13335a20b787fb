/*
 * Contract for tenant lifecycle callbacks. Each is synchronous and returns an ActionResponse.
 * Creation and update pass the whole Tenant, while a status change passes only a TenantId and a
 * RowStatus.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Tenants.Enums;
using Ellano.Platform.Tenants.Infos;
using Ellano.Platform.Tenants.Requests;

namespace Ellano.Platform.Tenants.Providers;
public interface ITenantProvider
{
    public ActionResponse OnTenantCreated(ActionRequest request, Ellano.Platform.Common.Infos.Tenant tenant);
    
    public ActionResponse OnTenantStatusChanged(ActionRequest request, long TenantId, RowStatus status);

    public ActionResponse OnTenantUpdated(ActionRequest request, Ellano.Platform.Common.Infos.Tenant tenant);
}
