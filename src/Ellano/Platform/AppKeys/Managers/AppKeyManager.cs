/*
 * Reads, lists and creates app key rows. Each lookup joins a new equality condition to the
 * request's current filter with AND and writes it back, so the caller's filters still apply and
 * the passed request is changed. GetOrCreateAppKeyAsync looks the key up and saves a new entity
 * only when none is found. It then reads the key again so the result carries the database-assigned
 * AppKeyId.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.AppKeys.Entities;
using Ellano.Platform.AppKeys.Infos;
using Ellano.Platform.AppKeys.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Series.Resources;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Platform.AppKeys.Managers;

public class AppKeyManager : BaseManager, IAppKeyManager
{
    public async Task<SelectResponse<AppKey>> GetAppKeyAsync(SelectRequest request, long AppKeyId)
    {

        var exp = request.Filter();
        exp &= Exp.Eq(AppKey.Property.AppKeyId.ToString(), AppKeyId);
        request.Filter(exp);
        return await this.GetSingleAsync<AppKey>(request);
    }

    public async Task<SelectResponse<AppKey>> GetAppKeyAsync(SelectRequest request, string UniqueId)
    {
        var exp = request.Filter();
        exp &= Exp.Eq(AppKey.Property.UniqueId.ToString(), UniqueId);
        request.Filter(exp);
        return await this.GetSingleAsync<AppKey>(request);
    }

    public async Task<SelectResponse<AppKey>> GetOrCreateAppKeyAsync(ActionRequest request, string UniqueId)
    {
        var UniqueId1 = UniqueId;
        var srequest = SelectRequest.FromRequest(request);
        var response = await GetAppKeyAsync(srequest, UniqueId1);
        // An existing key returns at once with no write.
        if (response.Result != null)
            return response;

        var entity = new AppKeyEntity
        {
            UniqueId = UniqueId1,
            __IsNewEntity = true
        };
        using (var requestTrans = await request.BeginTransactionAsync())
        {
            await _repository.SaveAsync<AppKeyEntity>(request, entity);
            // Commits only when this call opened the transaction; if the request already had one,
            // its owner commits.
            if (requestTrans.StartedLocal)
                await request.CommitTransactionAsync();

        }
        // srequest already carries the UniqueId condition from the first lookup, so this call ANDs
        // the same condition again, which leaves the match unchanged.
        return await GetAppKeyAsync(srequest, UniqueId1);

    }
    /// <summary>
    /// Passes the key's ToString value as UniqueId.
    /// </summary>
    public async Task<SelectResponse<AppKey>> GetOrCreateAppKeyAsync(ActionRequest request, UniqueKey UniqueId)
    {
        return await GetOrCreateAppKeyAsync(request, UniqueId.ToString());
    }

    public async Task<SelectResponse<List<AppKey>>> GetAppKeysAsync(SelectRequest request)
    {
        return await this.GetListAsync<AppKey>(request);

    }

    public async Task<SelectResponse<List<AppKey>>> GetSeriesAppKeysAsync(SelectRequest request)
    {
        var exp = request.Filter();
        var select = new Select(TableNames.Series).Columns(new string[] { "AppKeyId" });
        // Keeps only keys whose AppKeyId appears in the AppKeyId column of the series table.
        exp &= Exp.InQuery(AppKey.Property.AppKeyId.ToString(), select);
        request.Filter(exp);
        return await this.GetListAsync<AppKey>(request);

    }

}
