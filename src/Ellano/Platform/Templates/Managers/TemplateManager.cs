/*
 * Manages templates and their related records (additional tokens, copy items, template providers
 * and print providers) by building filter expressions on select requests and by saving or deleting
 * entities through the repository. Most write methods follow one shape: open a transaction on the
 * action request, create an entity when the incoming id is 0 or load the stored one otherwise,
 * copy fields across, save, and commit only when this call opened the transaction. Several saves
 * then re-read the stored row through the matching Get method, so the caller receives it as an
 * info object. Most Get methods AND their condition onto any filter already on the request and
 * write the result back, so a request reused across calls keeps collecting conditions. Print
 * output comes from a print provider created from its stored class name, whose HTML or table is
 * written to a file.
 */
using System;
using System.Collections.Generic;

using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.AutoComplete;

using System.Threading.Tasks;

using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Templates.Entities;
using Ellano.Platform.Templates.Infos;
using Ellano.Platform.Templates.Requests;

using Ellano.Platform.Templates.Providers;
using CopyItem = Ellano.Platform.Templates.Infos.CopyItem;
using AdditionalToken = Ellano.Platform.Templates.Infos.AdditionalToken;
using TemplateProvider = Ellano.Platform.Templates.Infos.TemplateProvider;

namespace Ellano.Platform.Templates.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ellano.Platform.DataSources.Attributes;
    using Ellano.Platform.Templates.Managers;

    /// <summary>
    /// _repository and the GetSingle, GetSingleAsync, GetList and GetListAsync helpers are not
    /// declared here and come from BaseManager; the select methods only decide the filter and leave
    /// the query to those helpers.
    /// </summary>
    public class TemplateManager : BaseManager, ITemplateManager
    {

        /// <summary>
        /// Upserts an additional token: id 0 creates a new entity and any other id loads the stored
        /// one. In both cases Token and TemplateId are overwritten before the save inside the
        /// transaction.
        /// </summary>
        public ActionResponse<AdditionalToken> SaveToken(ActionRequest request, Ellano.Platform.Templates.Requests.AdditionalToken obj)
        {
            try
            {
                AdditionalTokenEntity tokenEntity = null;
                using (var txn = request.BeginTransaction())
                {
                    var sRequest = SelectRequest.FromRequest(request);

                    if (obj.AdditionalTokenId == 0)
                    {
                        tokenEntity = new AdditionalTokenEntity();
                        tokenEntity.__IsNewEntity = true;
                    }
                    else
                    {
                        tokenEntity = _repository.Get<AdditionalTokenEntity>(sRequest, obj.AdditionalTokenId);
                    }
                    tokenEntity.Token = obj.token;
                    tokenEntity.TemplateId = obj.TemplateId;

                    _repository.Save(request, tokenEntity);

                    // Commit only when this call opened the transaction; when an outer caller
                    // already had one open, that caller decides when to commit.
                    if (txn.StartedLocal)
                        request.CommitTransaction();

                    return null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Deletes the token row by id directly through the repository, without opening a
        /// transaction here.
        /// </summary>
        public ActionResponse DeleteToken(ActionRequest request, int Id)
        {
            try
            {
                _repository.Delete<AdditionalTokenEntity>(request, Id);
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ANDs an AdditionalTokenId condition onto the request's current filter, writes it back to
        /// the request and asks for a single row.
        /// </summary>
        public SelectResponse<AdditionalToken> GetToken(SelectRequest request,long AdditionalTokenId)
        {

                Ellano.Data.Expressions.Exp filterExps = request.Filter();
                filterExps &= Ellano.Data.Expressions.Exp.Eq(AdditionalToken.Property.AdditionalTokenId.ToString(),AdditionalTokenId);

                request.Filter(filterExps);

                return GetSingle<AdditionalToken>(request);


        }

        /// <summary>
        /// Lists the tokens of one template; the TemplateId condition is added to the request's
        /// current filter, so earlier conditions still apply.
        /// </summary>
        public SelectResponse<List<AdditionalToken>> GetTokens(SelectRequest request, int TemplateId)
        {
            try
            {
                Ellano.Data.Expressions.Exp filterExps = request.Filter();
                filterExps &= Ellano.Data.Expressions.Exp.Eq(AdditionalToken.Property.TemplateId.ToString(), TemplateId);

                request.Filter(filterExps);

                return GetList<AdditionalToken>(request);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Upserts one copy item and returns it re-read as a CopyItem info. TemplateId is assigned
        /// only when creating (CopyItemId 0); an update keeps the stored template and changes only
        /// CopyItemName and ItemIndex. The message tells the caller which path ran.
        /// </summary>
        public ActionResponse<CopyItem> SaveCopy(ActionRequest request, Ellano.Platform.Templates.Requests.CopyItem obj)
        {
            try
            {
                CopyItemEntity copyEntity = null;
                using (var txn = request.BeginTransaction())
                {
                    var sRequest = SelectRequest.FromRequest(request);

                    string message = "";


                    if (obj.CopyItemId == 0)
                    {
                        copyEntity = new CopyItemEntity();
                        copyEntity.TemplateId = obj.TemplateId;
                        copyEntity.__IsNewEntity = true;
                        message = "Copy item saved successfully";
                    }
                    else
                    {
                        copyEntity = _repository.Get<CopyItemEntity>(sRequest, obj.CopyItemId);
                        message = "Copy item updated successfully";
                    }

                    copyEntity.CopyItemName = obj.CopyItemName;
                    copyEntity.ItemIndex = obj.ItemIndex;



                    ActionResponse<CopyItemEntity> actionRes = _repository.Save(request, copyEntity);

                    if (txn.StartedLocal)
                        request.CommitTransaction();

                    // The saved entity's __Id is used for the re-read, so a newly created item
                    // comes back with its generated id; the read runs after the commit and blocks
                    // on the async call with GetAwaiter().GetResult().
                    copyEntity = actionRes.Result;
                    var getCopy = GetCopyAsync(sRequest, copyEntity.__Id).GetAwaiter().GetResult();
                    var copyResult = getCopy.Result;


                    return ActionResponse<CopyItem>.CreateSuccessResponse(message, copyResult);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Single copy item by id; the CopyItemId condition is combined with the request's existing
        /// filter, which is then stored back on the request.
        /// </summary>
        public async Task<SelectResponse<CopyItem>> GetCopyAsync(SelectRequest request, long Id)
        {
            try
            {
                Ellano.Data.Expressions.Exp filterExps = request.Filter();
                filterExps &= Ellano.Data.Expressions.Exp.Eq(CopyItem.Property.CopyItemId.ToString(), Id);
              
                request.Filter(filterExps);

                return await GetSingleAsync<CopyItem>(request);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves a batch of copy items one at a time, opening a transaction per item so that, with
        /// no outer transaction, each item commits on its own. Unlike SaveCopy, TemplateId is
        /// written on updates too. An empty list saves nothing and still reports success, and no
        /// saved items are returned.
        /// </summary>
        public ActionResponse<CopyItem> SaveCopies(ActionRequest request, List<Ellano.Platform.Templates.Requests.CopyItem> CopyItemList)
        {
            for (int i = 0; i < CopyItemList.Count; i++)
            {
                var obj = CopyItemList[i];
                CopyItemEntity copyEntity = null;
                using (var txn = request.BeginTransaction())
                {
                    if (obj.CopyItemId == 0)
                    {
                        copyEntity = new CopyItemEntity();
                        copyEntity.__IsNewEntity = true;
                    }
                    else
                    {
                        // To load an existing item, a fresh select request is built on the action
                        // request's transaction and identity.
                        var sRequest = new SelectRequest(request.Transaction);
                        sRequest.Identity = request.Identity;
                        copyEntity = _repository.Get<CopyItemEntity>(sRequest, obj.CopyItemId);
                    }

                    copyEntity.CopyItemName = obj.CopyItemName;
                    copyEntity.TemplateId = obj.TemplateId;
                    copyEntity.ItemIndex = obj.ItemIndex;

                    _repository.Save(request, copyEntity);

                    if (txn.StartedLocal)
                        request.CommitTransaction();
                }
            }


            return ActionResponse<CopyItem>.CreateSuccessResponse("Copy items saved successfully");
        }

        /// <summary>
        /// Exposed as an action method with one parameter, copyitemid. Deletes the item, then moves
        /// the following items of the same template down by one index to close the gap.
        /// </summary>
        [ActionMethod(
            UniqueName = "ellano_platform_templates_deletecopyitem",
            PackageName = "ellano",
            AppName = "platform",
            ModuleName = "templates",
            MethodName = "deletecopyitem",
            ApiName = "delete copyitem",
            Description = "delete copyitem by copyitemid",
            ParamName1 = "copyitemid"
        )]
        public async Task<ActionResponse<CopyItem>> DeleteCopyAsync(ActionRequest request, long Id)
        {
            try
            {
                using (var txn = await request.BeginTransactionAsync())
                {
                    var sRequest = SelectRequest.FromRequest(request);
                    // The item is read before the delete because its ItemIndex and TemplateId are
                    // needed afterwards.
                    var getCopyItem = await GetCopyAsync(sRequest, Id);

                    await _repository.DeleteAsync<CopyItemEntity>(request, Id);

                    int firstIndex = getCopyItem.Result.ItemIndex;
                    var copyResult = await GetCopiesAsync(sRequest, getCopyItem.Result.TemplateId);

                    // Renumbering walks up from the gap: each outer pass moves the item at
                    // lastIndex into firstIndex, then both advance by one. Example: deleting index
                    // 2 from items 0,1,2,3,4 leaves four items; pass one moves 3 to 2, pass two
                    // moves 4 to 3, and the last two passes match nothing. Comparisons use the
                    // indexes as first read, so a moved item is not moved again, and the outer
                    // loop only sets the number of passes, one per listed item.
                    int lastIndex = firstIndex + 1;
                    int count = 0;
                    foreach (var item in copyResult.Result)
                    {
                        count++;

                        foreach (var allcopy in copyResult.Result)
                        {
                            if (lastIndex == allcopy.ItemIndex)
                            {
                                long copyitemId = allcopy.CopyItemId;
                                var copyItemEntity = await _repository.GetAsync<CopyItemEntity>(sRequest, copyitemId);
                                copyItemEntity.ItemIndex = firstIndex;
                                // Marking the loaded entity as not new makes the save update its
                                // row.
                                copyItemEntity.__IsNewEntity = false;
                                await _repository.SaveAsync(request, copyItemEntity);
                            }
                        }
                        firstIndex = lastIndex;
                        lastIndex++;
                    }

                    if (txn.StartedLocal)
                        await request.CommitTransactionAsync();
                }

                return ActionResponse<CopyItem>.CreateSuccessResponse("Copy item deleted successfully.");

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lists the copy items of a template; with no filter on the request the TemplateId
        /// condition stands alone, otherwise it is ANDed on, and the combined filter stays on the
        /// request.
        /// </summary>
        public async Task<SelectResponse<List<CopyItem>>> GetCopiesAsync(SelectRequest request, long TemplateId)
        {
            try
            {
                Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.Eq(CopyItem.Property.TemplateId.ToString(), TemplateId);

                filterExps = request.Filter() == null ? filterExps : request.Filter() & filterExps;

                request.Filter(filterExps);

                return await GetListAsync<CopyItem>(request);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets the ItemIndex of each listed copy item to the value given in the list, as after a
        /// reorder. Ids with no stored row are skipped. Any failure inside the loop rolls back a
        /// locally opened transaction and comes back as an error response with code "1" and the
        /// exception text rather than being thrown.
        /// </summary>
        public ActionResponse RefreshCopyIndexes(ActionRequest request, List<Ellano.Platform.Templates.Requests.CopyItem> obj)
        {
            try
            {
                using (var txn = request.BeginTransaction())
                {
                    try
                    {
                        var req = new SelectRequest(request.Transaction);
                        req.Identity = request.Identity;
                        foreach (var item in obj)
                        {
                            var copyItemEntity = _repository.Get<CopyItemEntity>(req, item.CopyItemId);
                            if (copyItemEntity != null)
                            {
                                copyItemEntity.ItemIndex = item.ItemIndex;
                                copyItemEntity.__IsNewEntity = false;
                                _repository.Save(request, copyItemEntity);
                            }
                        }
                        if (txn.StartedLocal)
                            request.CommitTransaction();

                        return ActionResponse.CreateSuccessResponse("CopyItem indexes changed successfully");
                    }

                    catch (Exception ex)
                    {
                        if (txn.StartedLocal)
                            request.RollbackTransaction();

                        return ActionResponse.CreateErrorResponse("1", "Error in update." + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    

        /// <summary>
        /// Resolved once per manager instance from the dependency container; RefreshProvidersAsync
        /// uses it to find provider classes, and the print methods use it to create a provider from
        /// its class name.
        /// </summary>
        private readonly Ellano.Core.Helpers.IReflectionHelper _reflectionHelper = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Core.Helpers.IReflectionHelper>();

        /// <summary>
        /// Upserts a template provider and returns it as stored. When codeseriesId is nonzero and
        /// that series exists, a series code is produced for the current time; it is computed
        /// before the new-or-existing check but stored only on a new provider. Name, SeriesId,
        /// notes and group come from obj on both paths, and AppProviderId is taken from the
        /// installed app identified by InstalledAppId.
        /// </summary>
        public ActionResponse<TemplateProvider> SaveProvider(ActionRequest request, Ellano.Platform.Templates.Requests.TemplateProvider obj)
        {
            try
            {
                string code = "";
                using (var txn = request.BeginTransaction())
                {
                    TemplateProviderEntity prdentity = null;
                    var sRequest = SelectRequest.FromRequest(request);

                    if (obj.codeseriesId != 0)
                    {
                        Series.Managers.ISeriesManager _seriesManager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Series.Managers.ISeriesManager>();
                        SelectResponse<Platform.Series.Infos.Series> seriesInfo = _seriesManager.GetSeriesAsync(sRequest, obj.codeseriesId).GetAwaiter().GetResult();
                        // When ProcessSeriesCodeAsync gives no result, the null-conditional leaves
                        // code null.
                        if (seriesInfo.Result != null)
                            code = _seriesManager.ProcessSeriesCodeAsync(request, seriesInfo.Result.SeriesId, DateTime.Now).GetAwaiter().GetResult().Result?.SeriesCode;
                    }

                    if (obj.TemplateProviderId == 0)
                    {
                        prdentity = new TemplateProviderEntity();
                        prdentity.__IsNewEntity = true;
                        prdentity.Code = code;
                    }
                    else
                    {
                        prdentity = _repository.Get<TemplateProviderEntity>(sRequest, obj.TemplateProviderId);
                    }
                    prdentity.TemplateProviderName = obj.TemplateProviderName;
                    prdentity.SeriesId = obj.SeriesId;
                    prdentity.Notes = obj.Notes;
                    prdentity.GroupName = obj.GroupName;
                    Platform.Apps.Managers.IAppManager _appManager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Apps.Managers.IAppManager>();
                    var appResult = _appManager.GetInstalledAppAsync(sRequest, obj.InstalledAppId).GetAwaiter().GetResult();
                    prdentity.AppProviderId = appResult.Result.AppProviderUniqueId;
              
                    var actRes = _repository.Save(request, prdentity);
                    // The provider is re-read by its saved __Id before the commit, so the read
                    // happens inside the open transaction.
                    var res = GetProvider(sRequest, actRes.Result.__Id);

                    if (txn.StartedLocal)
                        request.CommitTransaction();

                    var providerResult = res.Result;

                    return ActionResponse<TemplateProvider>.CreateSuccessResponse("Template Provider Saved Successfully", providerResult);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Single provider by TemplateProviderId, ANDed with any filter already on the request.
        /// </summary>
        public SelectResponse<TemplateProvider> GetProvider(SelectRequest request,long Id)
        {
            try
            {
                Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.Eq(TemplateProvider.Property.TemplateProviderId.ToString(),Id);
                filterExps = request.Filter() == null ? filterExps : request.Filter() & filterExps;

                request.Filter(filterExps);

                return GetSingle<TemplateProvider>(request);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks a provider up by SystemName; RefreshProvidersAsync uses it to tell stored
        /// providers from new ones.
        /// </summary>
        public async Task<SelectResponse<TemplateProvider>> GetProviderAsync(SelectRequest request, string SystemName)
        {
            try
            {
                Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.Eq(TemplateProvider.Property.SystemName.ToString(),SystemName);
                filterExps = request.Filter() == null ? filterExps : request.Filter() & filterExps;

                request.Filter(filterExps);

                return await GetSingleAsync<TemplateProvider>(request);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

       
        /// <summary>
        /// All providers of one group, by exact GroupName match combined with the request's filter.
        /// </summary>
        public SelectResponse<List<TemplateProvider>> GetProviders(SelectRequest request, string GroupName)
        {
            try
            {
                Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.Eq(TemplateProvider.Property.GroupName.ToString(),GroupName);
                filterExps = request.Filter() == null ? filterExps : request.Filter() & filterExps;

                request.Filter(filterExps);

                return GetList<TemplateProvider>(request);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Synchronizes stored providers with the ITemplateProvider classes the reflection helper
        /// finds. Each class is instantiated, with the true argument letting a non-public
        /// parameterless constructor be used, and matched to a stored row by SystemName: a match is
        /// loaded and updated, and no match creates a row. Every provider written here gets status
        /// 1 and takes its notes, class, names, view and app provider from the instance, with all
        /// saves inside the transaction opened here.
        /// </summary>
        public async Task<ActionResponse> RefreshProvidersAsync(ActionRequest request)
        {
            try
            {
                var _reflection = _reflectionHelper;

                using (var txn = await request.BeginTransactionAsync())
                {

                    var sRequest = SelectRequest.FromRequest(request);

                    var allproviders = _reflection.FindClassesOfType<ITemplateProvider>(false);
                    foreach (var providerItem in allproviders)
                    {
                        var instance = (ITemplateProvider)Activator.CreateInstance(providerItem, true);
                        TemplateProviderEntity prdentity = new TemplateProviderEntity();

                        var response = await GetProviderAsync(sRequest, instance.SystemName.ToString());
                        Platform.Apps.Managers.IAppManager _appManager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Apps.Managers.IAppManager>();
                        // The provider's AppProviderUniqueName resolves to an installed app, whose
                        // AppProviderId is copied below (none where the app isn't installed).
                        var appresponse = await _appManager.GetInstalledAppAsync(sRequest, instance.AppProviderUniqueName.ToString());

                        // SystemName set in this branch is assigned again below; the branch
                        // matters for an existing provider, whose stored row and id are loaded so
                        // that the save updates it.
                        if (response.Result == null)
                        {
                            prdentity.SystemName = instance.SystemName.ToString();

                        }
                        else
                        {
                            prdentity = await _repository.GetAsync<TemplateProviderEntity>(sRequest, response.Result.TemplateProviderId);
                        }



                        prdentity.statusid = 1;
                        prdentity.Notes = instance.Notes;
                        prdentity.ProviderClass = instance.ProviderClass.ToString();
                        prdentity.SystemName = instance.SystemName.ToString();
                        prdentity.GroupName = instance.GroupName;
                        prdentity.TemplateProviderName = instance.TemplateProviderName;
                        prdentity.ViewName = instance.ViewName;
                        prdentity.AppProviderId = appresponse.Result?.AppProviderUniqueId;
                        Platform.Series.Managers.ISeriesManager _seriesManager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Series.Managers.ISeriesManager>();
                        var seriesResult = await _seriesManager.GetSeriesByAppProviderAsync(sRequest, instance.AppProviderUniqueName.ToString());
                        // SeriesId changes only when a series is found for the app provider;
                        // otherwise a new row leaves it unset and an existing row keeps its stored
                        // value.
                        if (seriesResult.Result != null) {
                            prdentity.SeriesId = seriesResult.Result.SeriesId;
                        }
                        
                        // The new flag follows the SystemName lookup, so a row loaded above is
                        // updated rather than inserted again.
                        prdentity.__IsNewEntity = response.Result == null;
                        var actRes = await _repository.SaveAsync(request, prdentity);
                    }
                    if (txn.StartedLocal)
                        await request.CommitTransactionAsync();
                }

                return ActionResponse.CreateSuccessResponse("Providers Refresh successfully");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lists the templates of the caller's tenant, taking TenantId from the request identity
        /// and ANDing it with the request's filter.
        /// </summary>
        public SelectResponse<List<Ellano.Platform.Templates.Infos.Template>> GetTemplates(SelectRequest request)
        {
             try
            {
                 Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.Eq(Infos.Template.Property.TenantId.ToString(), request.Identity.TenantId);
                 filterExps = request.Filter() == null ? filterExps : request.Filter() & filterExps;

                request.Filter(filterExps);

                return GetList<Ellano.Platform.Templates.Infos.Template>(request);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lists templates by SystemName; the only other conditions are those already on the
        /// request's filter.
        /// </summary>
        public async Task<SelectResponse<List<Ellano.Platform.Templates.Infos.Template>>> GetTemplatesAsync(SelectRequest request, string SysName)
        {
            try
            {
                Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.Eq(Infos.Template.Property.SystemName.ToString(), SysName);
                filterExps = request.Filter() == null ? filterExps : request.Filter() & filterExps;

                request.Filter(filterExps);

                return await GetListAsync<Ellano.Platform.Templates.Infos.Template>(request);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Exposed as a select method with parameter installedappid. Keeps templates whose
        /// AppProviderId is among the uniqueid values of ellano_installedapps rows with that
        /// installedappid, whose StatusId is 1 and whose TenantId is the caller's.
        /// </summary>
        [SelectMethod(UniqueName = "ellano_platform_templates_gettemplates",
                PackageName = "ellano",
                AppName = "platform",
                ModuleName = "templates",
                MethodName = "gettemplates",
                ApiName = "get templates",
                Description = "get templates based on installedappid",
                ParamName1 = "installedappid" 
                    )]
        public async Task<SelectResponse<List<Ellano.Platform.Templates.Infos.Template>>> GetTemplatesByAppAsync(SelectRequest request, long InstalledAppId)
        {
            try
            {
                Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.In(Infos.Template.Property.AppProviderId.ToString(), new Ellano.Data.Sql.Select("ellano_installedapps").Columns("uniqueid").Where(Ellano.Data.Expressions.Exp.Eq("installedappid", InstalledAppId)));
                filterExps&= Ellano.Data.Expressions.Exp.Eq("StatusId", 1);
                filterExps &= Ellano.Data.Expressions.Exp.Eq(Infos.Template.Property.TenantId.ToString(), request.Identity.TenantId);

                filterExps = request.Filter() == null ? filterExps : request.Filter() & filterExps;

                request.Filter(filterExps);

                return await GetListAsync<Ellano.Platform.Templates.Infos.Template>(request);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Filters on GroupName equal to the given number and on the caller's TenantId, the latter
        /// by the literal column name.
        /// </summary>
        public SelectResponse<List<Ellano.Platform.Templates.Infos.Template>> GetTemplatesByGroup(SelectRequest request, long GroupName)
        {
            try
            {
                Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.Eq(Infos.Template.Property.GroupName.ToString(), GroupName)
                    & Ellano.Data.Expressions.Exp.Eq("TenantId",request.Identity.TenantId);
                filterExps = request.Filter() == null ? filterExps : request.Filter() & filterExps;

                request.Filter(filterExps);

                return GetList<Ellano.Platform.Templates.Infos.Template>(request);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lists the templates of one provider by TemplateProviderId and the request's existing
        /// filter.
        /// </summary>
        public SelectResponse<List<Ellano.Platform.Templates.Infos.Template>> GetTemplatesByProvider(SelectRequest request, long TemplateProviderId)
        {
            try
            {
                Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.Eq(Infos.Template.Property.TemplateProviderId.ToString(), TemplateProviderId);
                filterExps = request.Filter() == null ? filterExps : request.Filter() & filterExps;

                request.Filter(filterExps);

                return GetList<Ellano.Platform.Templates.Infos.Template>(request);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Single template by id; SaveTemplate uses it to return the stored row after saving.
        /// </summary>
        public  async Task<SelectResponse<Infos.Template>> GetTemplateAsync(SelectRequest request, long Id)
        {
            try
            {
                Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.Eq(Infos.Template.Property.TemplateId.ToString(), Id);
                filterExps = request.Filter() == null ? filterExps : request.Filter() & filterExps;

                request.Filter(filterExps);

                return await GetSingleAsync<Ellano.Platform.Templates.Infos.Template>(request);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Single template matched by exact TemplateName, combined with the request's filter.
        /// </summary>
        public async Task<SelectResponse<Infos.Template>> GetTemplateAsync(SelectRequest request, string TemplateName)
        {
            Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.Eq(Infos.Template.Property.TemplateName.ToString(), TemplateName);
            filterExps = request.Filter() == null ? filterExps : request.Filter() & filterExps;

            request.Filter(filterExps);

            return await GetSingleAsync<Ellano.Platform.Templates.Infos.Template>(request);
        }

        
        

        /// <summary>
        /// Writes Status into statusid of an existing template, casting the long to int. The
        /// message depends on the value: 1 gives the activated text, 2 the de-activated text, and
        /// any other value still succeeds, with an empty message.
        /// </summary>
        public ActionResponse ChangeTemplateStatus(ActionRequest request, long TemplateId, long Status)
        {
            try
            {
                using (var txn = request.BeginTransaction())
                {
                    var sReq = SelectRequest.FromRequest(request);

                    var templateEntity = _repository.Get<TemplateEntity>(sReq, TemplateId);

                    templateEntity.statusid = (int)Status;
                    templateEntity.__IsNewEntity = false;

                    _repository.Save(request, templateEntity);

                    if (txn.StartedLocal)
                        request.CommitTransaction();
                }

                var mesage = "";
                if (Status == 1)
                {
                    mesage = "Template Activated successfully";
                }
                else if (Status == 2)
                    mesage = "Template De-Activated successfully";
                return ActionResponse.CreateSuccessResponse(mesage);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Upserts a template and returns it re-read after the commit. A new template gets a series
        /// code when SeriesId is nonzero and the series exists, and keeps that SeriesId; an update
        /// leaves Code and SeriesId as stored.
        /// </summary>
        public ActionResponse<Ellano.Platform.Templates.Infos.Template> SaveTemplate(ActionRequest request, Ellano.Platform.Templates.Requests.Template obj)
        {
            try
            {

                string code = "";
                using (var txn = request.BeginTransaction())
                {
                   
                    TemplateEntity tmpRqst = null;

                    var sRequest = SelectRequest.FromRequest(request);
        
                    Series.Managers.ISeriesManager _seriesManager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Series.Managers.ISeriesManager>();
                    var seriesformatresult = _seriesManager.GetSeriesFormatAsync(sRequest, obj.SeriesId, (DateTime?)null).GetAwaiter().GetResult();
                    // The series format, fetched with no date argument, is checked first for new
                    // and existing templates alike: a ToDate of yesterday returns the error, while
                    // a ToDate of today passes.
                    if (seriesformatresult.Result.ToDate < DateTime.Today)
                    {
                        return ActionResponse<Ellano.Platform.Templates.Infos.Template>.CreateErrorResponse("1", "Series is Expired");
                    }

                    string message = "";
                    if (obj.TemplateId == 0)
                    {
                        if (obj.SeriesId != 0)
                        {
                            var seriesResult = _seriesManager.GetSeriesAsync(sRequest, obj.SeriesId).GetAwaiter().GetResult();
                            if (seriesResult.Result != null)
                                code = _seriesManager.ProcessSeriesCodeAsync(request, seriesResult.Result.SeriesId, DateTime.Now).GetAwaiter().GetResult().Result?.SeriesCode;

                        }
                        tmpRqst = new TemplateEntity();
                        tmpRqst.__IsNewEntity = true;
                        tmpRqst.Code = code;
                        tmpRqst.SeriesId = obj.SeriesId;
                        message = "Template saved successfully";
                    }
                    else
                    {
                        tmpRqst = _repository.Get<TemplateEntity>(sRequest, obj.TemplateId);
                        message = "Template updated successfully";
                    }
                    
                    SelectResponse<Platform.Apps.Infos.InstalledApp> appResult = null;
                    // The provider's AppProviderId identifies the installed app whose VersionGuid
                    // is stored as RefGuid.
                    SelectResponse<TemplateProvider> providerResult = GetProvider(sRequest, obj.TemplateProviderId);
                    Platform.Apps.Managers.IAppManager _appManager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Apps.Managers.IAppManager>();
                    if (providerResult.Result != null)
                    {
                        appResult = _appManager.GetInstalledAppAsync(sRequest,
                              providerResult.Result.AppProviderId).GetAwaiter().GetResult();
                    }


                    tmpRqst.TemplateProviderId = obj.TemplateProviderId;
                    tmpRqst.TemplateName = obj.TemplateName;
                    tmpRqst.TemplateText = obj.TemplateText;
                    tmpRqst.IsSystemDefined = obj.IsSystemDefined;
                    // tenantid always comes from the caller's identity, not from obj, so an update
                    // also rewrites the tenant to the caller's.
                    tmpRqst.tenantid = request.Identity.TenantId;
                    tmpRqst.IsSystemDefined = obj.IsSystemDefined;
                    // A null VersionGuid is stored as an empty string.
                    tmpRqst.RefGuid = appResult.Result.VersionGuid==null?"": appResult.Result.VersionGuid;
                    tmpRqst.TemplateImageUrl = obj.TemplateImageUrl;
                    tmpRqst.TemplateApplyType = obj.TemplateApplyType;
                    tmpRqst.DataListId = obj.DataListId;
                    tmpRqst.TemplateFileName = obj.TemplateFileName;

                    var actRes= _repository.Save(request, tmpRqst);
                    if (txn.StartedLocal)
                        request.CommitTransaction();
                    // The re-read goes through GetTemplateAsync with the saved __Id, so the caller
                    // gets the stored row, including a newly generated id.
                    var templateResult = GetTemplateAsync(sRequest, actRes.Result.__Id).GetAwaiter().GetResult();
                    var template = templateResult.Result;

                    return ActionResponse<Ellano.Platform.Templates.Infos.Template>.CreateSuccessResponse(message, template);
                }

                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Deletes the template row by id inside a transaction; this method does not touch copy
        /// items or tokens.
        /// </summary>
        public async Task<ActionResponse> DeleteTemplateAsync(ActionRequest request, long TemplateId)
        {
            try
            {

                using (var txn = await request.BeginTransactionAsync())
                {
                    await _repository.DeleteAsync<Ellano.Platform.Templates.Entities.TemplateEntity>(request, TemplateId);
                    
                    if (txn.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                return ActionResponse.CreateSuccessResponse("Template deleted successfully");

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Lists copy items by TemplateId combined with the request's filter, which stays on the
        /// request afterwards.
        /// </summary>
        public async Task<SelectResponse<List<CopyItem>>> GetCopyItemsAsync(SelectRequest request, long TemplateId)
        {
            Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.Eq(CopyItem.Property.TemplateId.ToString(), TemplateId);
            filterExps = request.Filter() == null ? filterExps : request.Filter() & filterExps;

            request.Filter(filterExps);


            return await GetListAsync<CopyItem>(request);
        }

        /// <summary>
        /// Exposed as a select method taking systemname, term and authtoken. Builds autocomplete
        /// options from the templates with the given SystemName, with TemplateName as text and
        /// TemplateId as value. With no templates it returns one placeholder option "No Data found"
        /// with value "0", so TotalRecords is 1 rather than 0.
        /// </summary>
        [SelectMethod(UniqueName = "ellano_platform_templates_gettemplatesautocomplete",
                PackageName = "ellano",
                AppName = "platform",
                ModuleName = "templates",
                MethodName = "gettemplatesautocomplate",
                ApiName = "Get Templates",
                Description = "To Get Templates",
                ParamName1 = "systemname",
                ParamName2 = "term",
                ParamName3 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> TemplatesAutoComplateAsync(SelectRequest srequest, string SystemName, string term, string authtoken)
        {
            var templates = await GetTemplatesAsync(srequest,SystemName );
            List<Option> optList = new List<Option>();

            if (templates.Result.Count > 0)
                optList = templates.Result.Select(obj => new Option(obj.TemplateName, obj.TemplateId.ToString())).ToList();
            else
                optList.Add(new Option("No Data found", "0"));

            var resp = new SelectResponse<List<Option>>();
            resp.Result = optList;
            resp.TotalRecords = optList.Count;

            return resp;
        }

        /// <summary>
        /// Picks the active template setting for a LobId, BranchId and InstalledAppId, where
        /// StatusId and ParentStatusId must both be 1. Unlike most selects here, it replaces the
        /// request's existing filter rather than combining with it, and it sorts by LastUpdatedDate
        /// ascending before the single row is fetched.
        /// </summary>
        public async Task<SelectResponse<Infos.TemplateSetting>> GetTemplateSettingAsync(SelectRequest request,long LobId, long BranchId, long InstalledAppId)
        {
            Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.Eq(Infos.TemplateSetting.Property.LobId.ToString(),LobId);
            filterExps &= Ellano.Data.Expressions.Exp.Eq(Infos.TemplateSetting.Property.BranchId.ToString(), BranchId);
            filterExps &= Ellano.Data.Expressions.Exp.Eq(Infos.TemplateSetting.Property.InstalledAppId.ToString(), InstalledAppId);
            filterExps &= Ellano.Data.Expressions.Exp.Eq(Infos.TemplateSetting.Property.StatusId.ToString(), 1);
            filterExps &= Ellano.Data.Expressions.Exp.Eq(Infos.TemplateSetting.Property.ParentStatusId.ToString(), 1);
            request.SortBy(new Ellano.Data.Sorting.SortList() { new Ellano.Data.Sorting.Sort("LastUpdatedDate", Ellano.Data.Enums.SortOrder.Asc) });

            request.Filter(filterExps);

            return await GetSingleAsync<Ellano.Platform.Templates.Infos.TemplateSetting>(request);
        }

        /// <summary>
        /// Single print provider by id, combined with the request's existing filter.
        /// </summary>
        public async Task<SelectResponse<PrintProvider>> GetPrintProviderAsync(SelectRequest srequest, long printProviderId)
        {
            Ellano.Data.Expressions.Exp filterExps = Ellano.Data.Expressions.Exp.Eq(PrintProvider.Property.PrintProviderId.ToString(), printProviderId);
            filterExps = srequest.Filter() == null ? filterExps : srequest.Filter() & filterExps;

            srequest.Filter(filterExps);

            return await GetSingleAsync<PrintProvider>(srequest);
        }

        /// <summary>
        /// Looks up the print provider, then clears the request filter so that the PrintProviderId
        /// condition added by the lookup does not reach the provider's own queries. A missing
        /// provider is passed on as null and answered with a 404 error by the private overload.
        /// </summary>
        public async Task<ActionResponse<Infos.PrintTemplate>> GenerateTemplatePDFAsync(ActionRequest arequest, long printProviderId, long PkId)
        {
            var srequest = SelectRequest.FromRequest(arequest);
            var providerResult = await GetPrintProviderAsync(srequest, printProviderId);
            srequest.Filter(null);
            return await GenerateTemplatePDFAsync(srequest, providerResult.Result, PkId);
        }

        /// <summary>
        /// The print provider, created from its stored class name, renders the record to HTML; the
        /// HTML is written to a PDF file whose web-relative path comes back in FilePath.
        /// </summary>
        private async Task<ActionResponse<Infos.PrintTemplate>> GenerateTemplatePDFAsync(SelectRequest srequest, PrintProvider providerInfo, long PkId)
        {
            if (providerInfo == null)
                return ActionResponse<Infos.PrintTemplate>.CreateErrorResponse("404", "Print Provider not found");

            var printProvider = _reflectionHelper.Create<IPrintProvider>(providerInfo.ProviderClass);
            var printResult = await printProvider.GetHtmlAsync(srequest, new Requests.PrintTemplate { PkId = PkId });
            // A provider that returns no result has its own message passed back under error code
            // "1".
            if (printResult.Result == null)
                return ActionResponse<Infos.PrintTemplate>.CreateErrorResponse("1", printResult.Message);

            // The file title is the provider's FileName when set; otherwise it is ProviderName, an
            // underscore and PkId, so provider X with PkId 42 gives X_42.
            var title = string.IsNullOrEmpty(printResult.Result.FileName) ? providerInfo.ProviderName + "_" + PkId : printResult.Result.FileName;
            // GetPath gives two paths for the title in the prints folder: Item1 is where the PDF
            // is written, and Item2 is what the caller receives, with the returned FileName cut
            // from it.
            var paths = ExcelHelper.GetPath("prints", title, ".pdf");
            var pdfResult = await PdfHelper.CreateFromFileAsync(paths.Item1, printResult.Result.PrintHTML);
            // A failed PDF write returns its message as error "1"; otherwise the provider's result
            // object gets PkId and the file name and path, and is returned.
            if (pdfResult.Status == ResponseStatus.Error)
                return ActionResponse<Infos.PrintTemplate>.CreateErrorResponse("1", pdfResult.Message);

            printResult.Result.PkId = PkId;
            printResult.Result.FileName = System.IO.Path.GetFileName(paths.Item2);
            printResult.Result.FilePath = paths.Item2;
            return ActionResponse<Infos.PrintTemplate>.CreateSuccessResponse("Pdf generated successfully", printResult.Result);
        }

        /// <summary>
        /// The print provider gives the record as a table, which is written to a CSV file
        /// (CsvHelper) whose web-relative path comes back in FilePath.
        /// </summary>
        public async Task<ActionResponse<Infos.PrintTemplate>> GenerateTemplateCsvAsync(ActionRequest arequest, long printProviderId, long PkId)
        {
            var srequest = SelectRequest.FromRequest(arequest);
            var providerResult = await GetPrintProviderAsync(srequest, printProviderId);
            // As in the PDF path, the filter added by the provider lookup is cleared before the
            // provider runs its own queries.
            srequest.Filter(null);
            if (providerResult.Result == null)
                return ActionResponse<Infos.PrintTemplate>.CreateErrorResponse("404", "Print Provider not found");

            var printProvider = _reflectionHelper.Create<IPrintProvider>(providerResult.Result.ProviderClass);
            var printResult = await printProvider.GetCsvAsync(srequest, new Requests.PrintTemplate { PkId = PkId });
            // A missing result and a missing PrintCSV table both end with the provider's message
            // under error code "1".
            if (printResult.Result == null || printResult.Result.PrintCSV == null)
                return ActionResponse<Infos.PrintTemplate>.CreateErrorResponse("1", printResult.Message);

            // Same title rule as for PDFs: FileName when set, otherwise ProviderName_PkId.
            var title = string.IsNullOrEmpty(printResult.Result.FileName) ? providerResult.Result.ProviderName + "_" + PkId : printResult.Result.FileName;
            // The helper writes the table under prints and returns the file path, which becomes
            // FilePath and, cut to its last segment, FileName.
            var csvResult = await ExcelHelper.ConvertDataTableToCsvAsync("prints", printResult.Result.PrintCSV, title);

            printResult.Result.PkId = PkId;
            printResult.Result.FileName = System.IO.Path.GetFileName(csvResult.Result);
            printResult.Result.FilePath = csvResult.Result;
            return ActionResponse<Infos.PrintTemplate>.CreateSuccessResponse("Csv generated successfully", printResult.Result);
        }
    }
}
