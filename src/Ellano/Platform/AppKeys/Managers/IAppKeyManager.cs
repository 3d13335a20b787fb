/*
 * Defines lookups of application keys by numeric id or by unique id, listings of keys, and a fetch
 * that creates the key when none exists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.AppKeys.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;

namespace Ellano.Platform.AppKeys.Managers;

public interface IAppKeyManager : IManager
{
    Task<SelectResponse<AppKey>> GetAppKeyAsync(SelectRequest request, long AppKeyId);
    Task<SelectResponse<AppKey>> GetAppKeyAsync(SelectRequest request, string UniqueId);
    /// <summary>
    /// Unlike the plain lookups, this takes an ActionRequest yet still answers with a
    /// SelectResponse. The next overload accepts a typed UniqueKey.
    /// </summary>
    Task<SelectResponse<AppKey>> GetOrCreateAppKeyAsync(ActionRequest request, string UniqueId);
    Task<SelectResponse<AppKey>> GetOrCreateAppKeyAsync(ActionRequest request, UniqueKey UniqueId);
    Task<SelectResponse<List<AppKey>>> GetAppKeysAsync(SelectRequest request);
    Task<SelectResponse<List<AppKey>>> GetSeriesAppKeysAsync(SelectRequest request);
}
