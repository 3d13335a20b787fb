/*
 * Declares the tenancy contract for saving and reading tenants and their settings, switching the
 * file provider and setting login state, with each call taking the caller's request context first.
 */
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
    /// <summary>
    /// Takes a Requests.Tenant and returns an Infos.Tenant; the namespace prefixes tell the two
    /// types apart.
    /// </summary>
    Task<ActionResponse<Infos.Tenant>> SaveTenantAsync(ActionRequest request, Requests.Tenant obj);
    Task<SelectResponse<Infos.Tenant>> GetTenantAsync(SelectRequest request, long TenantId);


    /// <summary>
    /// No id is passed, so the tenant is identified through the request itself.
    /// </summary>
    Task<SelectResponse<Infos.Tenant>> GetCurrentTenantAsync(SelectRequest request);
    Task<ActionResponse> UpdateFileProviderAsync(ActionRequest request, long fileproviderid);
    Task<ActionResponse> UpdateTenantIsLoggedInAsync(ActionRequest request, bool isLoggedIn);

    Task<ActionResponse<Infos.Setting>> SaveSettingsAsync(ActionRequest request, Requests.Setting obj);
    Task<SelectResponse<Infos.Setting>> GetSettingAsync(SelectRequest request, long SettingId);

    
}
