/*
 * Exposes provider records through attribute-tagged API wrappers, each of which delegates to a
 * matching request method that does the work. Reads build on the request's existing filter
 * expression, write the combined filter back into the request, and then query through the base
 * manager. GetProviderAsync by id also attaches the provider's settings. SaveProviderAsync runs in
 * one request transaction: for an existing provider it first deletes settings and services missing
 * from the incoming object, then saves the provider, its settings and its services, and commits.
 * After the commit it reloads the provider and saves a default integrator for it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Integrations;
using Ellano.Platform.Integrations.Entities;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Managers;
using Ellano.Platform.Managers;
using Ellano.Security.Principal;
using Ellano.Platform.Tenants.Entities;
using Ellano.Platform.Tenants;
using Ellano.Platform.Tenants.Infos;
using Ellano.Platform.Tenants.Localization;
using Ellano.Platform.Tenants.Managers;
using Ellano.Platform.Tenants.Requests;

namespace Ellano.Platform.Integrations.Managers
{
    partial class ProviderManager : BaseManager, IProviderManager
    {
        /// <summary>
        /// Resolved once from DependencyConfig in the constructor rather than passed in.
        /// </summary>
        private readonly IDataApiManager _dataApiManager;
        public ProviderManager()
        {
            _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
        }
        #region -- API Methods --
        /// <summary>
        /// Thin API wrapper: the attribute registers the call under its names and the body only
        /// awaits GetProviderAsync by id.
        /// </summary>
        [SelectMethod(ApiName ="get provider by id",
            ParamName1 ="providerid",
            AppName = "integrations",
            Description = "get provider by id",
            UniqueName = "ellano_integrations_providers_getproviderbyid",
            MethodName = "getprovider",
            ModuleName = "providers",
            PackageName = "ellano")]
        public async Task<SelectResponse<Provider>> GetProviderApiAsync(SelectRequest request, long ProviderId)
        {
            return await GetProviderAsync(request, ProviderId);
        }

        /// <summary>
        /// API wrapper over GetProvidersAsync; whatever filter, paging or sort the request carries
        /// is applied by the base list query.
        /// </summary>
        [SelectMethod(ApiName = "get providers", 
            AppName = "integrations",
            Description = "get providers",
            UniqueName = "ellano_integrations_providers_getproviders",
            MethodName = "getproviders",
            ModuleName = "providers",
            PackageName = "ellano")]
        public async Task<SelectResponse<List<Provider>>> GetProvidersApiAsync(SelectRequest request)
        {
            return await GetProvidersAsync(request);
        }

        /// <summary>
        /// Overload of the API wrapper taking a comma-separated id string, handed unchanged to the
        /// parsing overload of GetProvidersAsync.
        /// </summary>
        [SelectMethod(ApiName = "Get Providers",
            AppName = "integrations",
            Description = "To Get providers",
            UniqueName = "ellano_integrations_provider_getprovidersbyids",
            MethodName = "getprovidersbyids",
            ModuleName = "provider",
            PackageName = "ellano",
            ParamName1 = "providerids")]
        public async Task<SelectResponse<List<Provider>>> GetProvidersApiAsync(SelectRequest srequest, string ProviderIds)
        {
            return await GetProvidersAsync(srequest, ProviderIds);
        }

        /// <summary>
        /// API wrapper for the autocomplete lookup; authtoken is passed through, though
        /// ProviderAutoCompleteAsync does not read it.
        /// </summary>
        [SelectMethod(ApiName = "Get Providers AutoComplete",
            AppName = "integrations",
            Description = "To Get providers",
            UniqueName = "ellano_integrations_provider_getproviderautocomplete",
            MethodName = "providerautocomplete",
            ModuleName = "provider",
            PackageName = "ellano",
            ParamName1 = "term",
            ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> ProviderAutoCompleteApiAsync(SelectRequest srequest, string term, string authtoken)
        {
            return await ProviderAutoCompleteAsync(srequest, term, authtoken);
        }

        /// <summary>
        /// API wrapper for saving; validation, transaction handling and the default integrator all
        /// happen in SaveProviderAsync.
        /// </summary>
        [ActionMethod(ApiName = "save provider",
            AppName = "integrations",
            Description = "save provider",
            UniqueName = "ellano_integrations_provider_save",
            MethodName = "saveprovider",
            ModuleName = "providers",
            PackageName = "ellano")]
        public async Task<ActionResponse<Provider>> SaveProviderApiAsync(ActionRequest request, Platform.Integrations.Requests.Provider obj)
        {
            return await SaveProviderAsync(request, obj);
        }

        /// <summary>
        /// API wrapper for the status change, forwarding the id and the RowStatus value unchanged.
        /// </summary>
        [ActionMethod(ApiName = "Update Provider Status",
            AppName = "integrations",
            Description = "Update Provider Status",
            UniqueName = "ellano_integrations_provider_updatestatus",
            MethodName = "updatestatus",
            ModuleName = "providers",
            PackageName = "ellano",
            ParamName1 = "providerid",
            ParamName2 = "installedstatusid")]
        public async Task<ActionResponse> UpdateProviderStatusApiAsync(ActionRequest request, long providerid, RowStatus installedstatusid)
        {
            return await UpdateProviderStatusAsync(request, providerid, installedstatusid); 
        }
        #endregion

        #region -- Request Methods --

        /// <summary>
        /// ANDs an id condition onto the request's current filter and stores it back, so the passed
        /// request keeps the narrowed filter afterwards.
        /// </summary>
        public async Task<SelectResponse<Provider>> GetProviderAsync(SelectRequest request, long ProviderId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq($"{ProviderSetting.Property.ProviderId}", ProviderId);
            request.Filter(exp);
            SelectResponse<Provider> info = await base.GetSingleAsync<Provider>(request);
            // Settings are loaded only when a provider was found, and are attached to the returned
            // object.
            if (info.Result is not null)
            {
                SelectResponse<List<ProviderSetting>> providerSettingsInfo = await GetProviderSettingsAsync(request, ProviderId);
                info.Result.ProviderSettings = providerSettingsInfo.Result;
            }
            return info; 
        }

        /// <summary>
        /// Lookup by UniqueId; unlike the id overload, this one does not attach settings.
        /// </summary>
        public async Task<SelectResponse<Provider>> GetProviderAsync(SelectRequest request, string UniqueId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq($"{Provider.Property.UniqueId}", UniqueId);
            request.Filter(exp);
            return await base.GetSingleAsync<Provider>(request);
        }

        public async Task<SelectResponse<List<Provider>>> GetProvidersAsync(SelectRequest request)
        {
            return await base.GetListAsync<Provider>(request);
        }

        /// <summary>
        /// Parses a comma-separated id list and looks each id up one at a time. For "5,,0,12", the
        /// empty entry and the 0 are skipped, so 5 and 12 are fetched and two entries come back. A
        /// null string returns an empty list, and long.Parse throws on any non-numeric entry.
        /// </summary>
        public async Task<SelectResponse<List<Provider>>> GetProvidersAsync(SelectRequest srequest, string ProviderIds)
        {
            List<Provider> list = new List<Provider>();
            if (ProviderIds != null)
            {
                string[] providers = ProviderIds.Split(',');
                foreach (var provider in providers)
                {
                    if (!string.IsNullOrEmpty(provider))
                    {
                        long providerid = long.Parse(provider);
                        if (providerid != 0)
                        {
                            // The same srequest is passed on every pass, and GetProviderAsync
                            // writes its filter back into it each time.
                            SelectResponse<Provider> providerInfo = await GetProviderAsync(srequest, providerid);

                            // Only the id and name are copied into the result, not the full
                            // provider or its settings.
                            list.Add(new Provider() { ProviderId = providerid, ProviderName = providerInfo.Result.ProviderName });
                        }
                    }
                }
            }
            return new SelectResponse<List<Provider>>() { Result = list };
        }

        public async Task<SelectResponse<List<Option>>> ProviderAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            Exp exp = srequest.Filter();

            // A term that is empty, null or the literal text "undefined" adds no name condition,
            // so every provider passing the status filter is listed.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
                exp &= Exp.Like($"{Provider.Property.ProviderName}", term);
            
            // Only providers with status id 1 are offered; this is the same value
            // SaveProviderAsync first assigns to a new entity.
            exp &= Exp.Eq($"{Provider.Property.StatusId}", 1);
            srequest.Filter(exp);
            var data = await GetProvidersAsync(srequest);
            List<Option> options = new List<Option>();
            // An empty result is replaced with one placeholder option whose value is "0", so
            // TotalRecords is 1 rather than 0 in that case.
            if (data.Result.Count > 0)
                options = data.Result.Select(obj => new Option(obj.ProviderName, obj.ProviderId.ToString())).ToList();
            else
                options.Add(new Option("No Data found", "0"));

            var responseResult = new SelectResponse<List<Option>>()
            {
                Result = options,
                TotalRecords = options.Count
            };
            return responseResult;
        }

        public async Task<ActionResponse<Provider>> SaveProviderAsync(ActionRequest request, Platform.Integrations.Requests.Provider obj)
        {
            // The request object validates itself; a failure returns code "1" with the validator's
            // message before any identity check or database work.
            ActionResponse validateResult = await obj.ValidateAsync(request);
            if (validateResult.Status == ResponseStatus.Failed)
            {
                return new ActionResponse<Provider>() { Code = "1", Message = validateResult.Message, Status = ResponseStatus.Failed };
            }

            AppIdentity identity = request.Identity;
            if (identity == null)
            {
                return ActionResponse<Provider>.CreateErrorResponse(Common.Resources.ErrorCodes.InvalidToken, AppMessages.InvalidToken);
            }

            // Every write below runs in this transaction. Commit and rollback are called only when
            // StartedLocal is set, so a transaction begun elsewhere is left to whoever began it.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);

                ProviderEntity entity;
                // A ProviderId of 0 means a new provider. The statusid of 1 set here is
                // overwritten by MapProviderObjectToEntity with obj.StatusId.
                if (obj.ProviderId == 0)
                {
                    entity = new ProviderEntity() { __IsNewEntity = true };
                    entity.statusid = 1;
                }
                else
                {
                    // For an existing provider, records missing from the request are deleted
                    // before the new values are mapped and saved, so removals and updates land in
                    // the same transaction.
                    entity = await _repository.GetAsync<ProviderEntity>(srequest, obj.ProviderId);

                    // Handle Settings
                    await HandleProviderSettingsAsync(request, obj, entity.__Id);

                    // Handle Services
                    await HandleServicesAsync(request, obj, entity.__Id);
                }

                // Setting values into the entities
                MapProviderObjectToEntity(obj, entity);

                // A saved entity whose __Id is still 0 is treated as not stored.
                ActionResponse<ProviderEntity> providerResult = await _repository.SaveAsync(request, entity);
                if (providerResult.Result.__Id == 0)
                {
                    return ActionResponse<Provider>.CreateErrorResponse("1", "Provider could not be saved");
                }

                // SAVE SETTINGS
                ActionResponse saveSettingsResult = await SaveProviderSettingsAsync(request, obj.ProviderSettings, providerResult.Result.__Id);

                if (saveSettingsResult.Status == ResponseStatus.Failed)
                {
                    // If saving a setting fails, the provider save and the earlier deletions are
                    // rolled back together when the transaction is local.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<Provider>.CreateErrorResponse(saveSettingsResult.Code, saveSettingsResult.Message);
                }

                // SAVE SERVICES
                ActionResponse saveServicesResult = await SaveServicesAsync(request, obj.Services, providerResult.Result.__Id);

                if (saveServicesResult.Status == ResponseStatus.Failed)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<Provider>.CreateErrorResponse(saveServicesResult.Code, saveServicesResult.Message);
                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

                // Reloads the provider after the commit through a fresh SelectRequest, so the
                // response reflects stored data and includes the attached settings.
                SelectResponse<Provider> providerInfo = await GetProviderAsync(SelectRequest.FromRequest(request), providerResult.Result.__Id);

                if (providerInfo.Result == null)
                {
                    return ActionResponse<Provider>.CreateErrorResponse("Provider not saved", providerInfo.Message);
                }

                // The default integrator is saved after the commit. If it fails, an error is
                // returned but the provider and its settings stay stored.
                ActionResponse<Integrator> integratorResult = await SaveDefaultIntegratorAsync(request, providerInfo.Result.ProviderId);
                if(integratorResult.Status == ResponseStatus.Failed)
                {
                    return ActionResponse<Provider>.CreateErrorResponse("1", "Default Integrator Settings Save Failed");
                }
                return ActionResponse<Provider>.CreateSuccessResponse("Provider saved successfully", providerInfo.Result);
            }
        }

        /// <summary>
        /// Deletes stored settings whose ProviderSettingId is absent from the incoming list. With
        /// stored ids {3,4,7} and incoming {3,7,0}, only 4 is deleted. New settings with id 0 never
        /// match a stored one and are left for the later save.
        /// </summary>
        private async Task HandleProviderSettingsAsync(ActionRequest request, Platform.Integrations.Requests.Provider obj, long providerId)
        {
            SelectResponse<List<ProviderSetting>> allProviderSettings = await GetProviderSettingsAsync(SelectRequest.FromRequest(request), providerId);

            foreach (ProviderSetting setting in allProviderSettings.Result)
            {
                if (obj.ProviderSettings.All(x => x.ProviderSettingId != setting.ProviderSettingId))
                {
                    await _repository.DeleteAsync<ProviderSettingEntity>(request, setting.ProviderSettingId);
                }
            }
        }

        /// <summary>
        /// Same reconciliation for services: a stored service whose ServiceId is absent from the
        /// request is removed.
        /// </summary>
        private async Task HandleServicesAsync(ActionRequest request, Platform.Integrations.Requests.Provider obj, long providerId)
        {
            SelectResponse<List<Service>> allServices = await GetServicesByProviderIdAsync(SelectRequest.FromRequest(request), providerId);

            foreach (Service service in allServices.Result)
            {
                if (obj.Services.All(x => x.ServiceId != service.ServiceId))
                {
                    SelectResponse<List<ServiceSetting>> serviceSettings =
                        await GetServiceSettingsAsync(SelectRequest.FromRequest(request), service.ServiceId);

                    // A removed service's settings are deleted first, then the service itself, so
                    // no setting row is left pointing at a deleted service.
                    foreach (ServiceSetting setting in serviceSettings.Result)
                    {
                        await _repository.DeleteAsync<ServiceSettingEntity>(request, setting.ServiceSettingId);
                    }

                    await _repository.DeleteAsync<ServiceEntity>(request, service.ServiceId);
                }
            }
        }

        /// <summary>
        /// Copies the request fields onto the entity. Fields not listed here keep whatever the
        /// entity already held.
        /// </summary>
        private void MapProviderObjectToEntity(Platform.Integrations.Requests.Provider obj, ProviderEntity entity)
        {
            entity.ProviderName = obj.ProviderName;
            entity.UniqueId = obj.UniqueId;
            entity.IntegratorType = obj.IntegratorType;
            entity.RefSourceId = obj.RefSourceId;
            entity.statusid = obj.StatusId;
            entity.EnableSSL = obj.EnableSSL;
            entity.InstalledAppId = obj.InstalledAppId;
            // RemoteId is copied only when non-empty, so an existing remote id survives a save
            // that omits it.
            if(!string.IsNullOrEmpty(obj.RemoteId))
            {
                entity.remoteid = obj.RemoteId;
            }
        }

        /// <summary>
        /// Stamps the provider id onto each setting before saving it, and stops at the first
        /// failure. Settings already saved are not undone here; the caller's rollback handles that.
        /// An empty list returns success.
        /// </summary>
        private async Task<ActionResponse> SaveProviderSettingsAsync(ActionRequest request, List<Platform.Integrations.Requests.ProviderSetting> settings, long providerId)
        {
            foreach (Platform.Integrations.Requests.ProviderSetting setting in settings)
            {
                setting.ProviderId = providerId;
                ActionResponse<ProviderSetting> result = await SaveProviderSettingsAsync(request, setting);
                if (result.Status == ResponseStatus.Failed)
                {
                    return ActionResponse.CreateErrorResponse(result.Code, result.Message);
                }
            }

            return ActionResponse.CreateSuccessResponse("Success");
        }

        /// <summary>
        /// Same pattern for services: each is tied to providerId and saved in order, returning the
        /// first failure's code and message.
        /// </summary>
        private async Task<ActionResponse> SaveServicesAsync(ActionRequest request, List<Platform.Integrations.Requests.Service> services, long providerId)
        {
            foreach (Platform.Integrations.Requests.Service service in services)
            {
                service.ProviderId = providerId;
                ActionResponse<Service> result = await SaveServiceAsync(request, service);
                if (result.Status == ResponseStatus.Failed)
                {
                    return ActionResponse.CreateErrorResponse(result.Code, result.Message);
                }
            }

            return ActionResponse.CreateSuccessResponse("Success");
        }
        /// <summary>
        /// Resolves the integrator manager on each call and leaves the default integrator's
        /// contents to that manager.
        /// </summary>
        private async Task<ActionResponse<Integrator>> SaveDefaultIntegratorAsync(ActionRequest request, long providerId)
        {
            IIntegratorManager _integratorManager = DependencyConfig.Resolve<IIntegratorManager>();
            return await _integratorManager.SaveDefaultIntegratorAsync(request, providerId);
        }
    }


        #endregion
}
