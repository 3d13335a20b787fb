/*
 * Fetches one tenant by id through the core database provider and turns the provider's outcome
 * into an action response.
 */
using System.Linq.Expressions;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Common.Managers;
internal partial class CommonManager : BaseManager
    , ICommonManager
{
    public async Task<ActionResponse<Tenant>> GetTenantByIdAsync(ActionRequest request, long fromTenantId)
    {
        var entityOptions = new EntityOptions();
        var selectRequest = new SelectRequest(request);

        var selectResponse = await CoreDatabaseProvider.GetTenants(selectRequest, SelectHelper.TENANT_SELECT(fromTenantId), entityOptions);
        // A failed select becomes an internal error carrying the provider's message. Otherwise the
        // result is passed through as success, with no separate not-found case.
        return !selectResponse.Status ? ActionResponse<Tenant>.InternalError(selectResponse.ErrorMessage) : ActionResponse<Tenant>.Success(selectResponse.Result);
    }
}
