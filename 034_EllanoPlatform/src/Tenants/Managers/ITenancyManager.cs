using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Tenants.Infos;
using Ellano.Platform.Tenants.Requests;

namespace Ellano.Platform.Tenants.Managers;

/// <summary>
/// Contract for tenants, their settings and the tokens passed between tenants.
/// </summary>
public interface ITenancyManager : IManager

{
    Task<ActionResponse<Infos.Tenant>> SaveTenantAsync(ActionRequest request, Requests.Tenant obj);
    Task<SelectResponse<Infos.Tenant>> GetTenantAsync(SelectRequest request, long TenantId);
    Task<SelectResponse<List<Infos.Tenant>>> GetTenantsAsync(SelectRequest request);

    /// <summary>
    /// Saves a database code record for a tenant.
    /// </summary>
    Task<ActionResponse<Infos.Db>> SaveDbCodeAsync(ActionRequest request, Requests.Db obj);

    Task<SelectResponse<Infos.Tenant>> GetCurrentTenantAsync(SelectRequest request);
    Task<ActionResponse> UpdateFileProviderAsync(ActionRequest request, long fileproviderid);
    Task<ActionResponse> UpdateTenantIsLoggedInAsync(ActionRequest request, bool isLoggedIn);

    Task<ActionResponse<Infos.Setting>> SaveSettingsAsync(ActionRequest request, Requests.Setting obj);
    Task<SelectResponse<Infos.Setting>> GetSettingAsync(SelectRequest request, long SettingId);

    /// <summary>
    /// The token is found either from a parent and child tenant pair or from a source name and
    /// value pair.
    /// </summary>
    Task<string> GetPropogationTokenAsync(SelectRequest request, long ParentTenantId, long ChildTenantId);
    
    Task<string> GetPropogationTokenAsync(SelectRequest request, string SourceName, string SourceValue);
}
