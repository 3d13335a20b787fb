/*
 * Saves integration providers together with their provider settings and services, updates a
 * provider's status, and reads services along with their settings and responses. The save path
 * validates the input, then deletes stored child rows that the incoming object no longer lists. It
 * then writes the provider row, writes each setting and service under the provider's id, commits,
 * and reloads the provider. Commits and rollbacks run only when `StartedLocal` is true, so when a
 * caller has already opened the transaction, that caller decides the outcome. The attributed
 * `*ApiAsync` methods expose the service reads and writes as named endpoints by delegating
 * straight to the matching async methods. The read methods AND an equality condition onto the
 * request's existing filter and store it back on the same `SelectRequest`.
 */
using Ellano.Core;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Data.Expressions;
using Ellano.Platform.Common;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Integrations.Entities;
using Ellano.Platform.Managers;
using Ellano.Platform.Requests;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Requests;
using Ellano.Helpers;
using Newtonsoft.Json;
using Ellano.Data;
using Ellano.Security.Principal;
using Ellano.Platform.Data;
using Ellano.Platform.Tenants.Localization;
using System.Data;
using System.Net.Mail;

using System.Runtime.CompilerServices;

using RowStatus = Ellano.Platform.Data.RowStatus;
using Service = Ellano.Platform.Integrations.Infos.Service;
using ProviderSetting = Ellano.Platform.Integrations.Infos.ProviderSetting;
using System.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ellano.Platform.Integrations.Managers
{
    internal partial class ProviderManager : BaseManager, IProviderManager
    {
        /// <summary>
        /// Validation errors return code "1" with the validator's message, and a request with no
        /// identity returns the invalid-token error; both checks run before any transaction is
        /// opened. A `ProviderId` of 0 creates a new provider, and any other value loads the stored
        /// provider and reconciles its children before the fields are overwritten.
        /// </summary>
        public async Task<ActionResponse<Ellano.Platform.Integrations.Infos.Provider>> SaveProviderAsync_delete(ActionRequest request, Ellano.Platform.Integrations.Requests.Provider obj)
        {
            ActionResponse validateResult = await obj.ValidateAsync(request);
            if (validateResult.Status == ResponseStatus.Error)
            {
                var errResponse = new ActionResponse<Ellano.Platform.Integrations.Infos.Provider>();
                errResponse.Code = "1";
                errResponse.Message = validateResult.Message;
                errResponse.Status = ResponseStatus.Error;
                return errResponse;
            }
            var identity1 = request.Identity;
            if (identity1 == null) return ActionResponse<Ellano.Platform.Integrations.Infos.Provider>.CreateErrorResponse(ErrorCodes.InvalidToken, AppMessages.InvalidToken);

            // The same `request` is handed to `SaveProviderSettingsAsync` and `SaveServiceAsync`,
            // so their own `BeginTransactionAsync` calls run inside this transaction.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                ProviderEntity entity;
                var srequest = SelectRequest.FromRequest(request);
                if (obj.ProviderId == 0)
                {
                    entity = new ProviderEntity();
                    entity.__IsNewEntity = true;
                    entity.statusid = 1;
                }
                else
                {
                    entity = await _repository.GetAsync<ProviderEntity>(srequest, obj.ProviderId);

                    // A stored setting is deleted when no incoming setting has its id, because
                    // `FirstOrDefault` yields 0 when nothing matches. For example, stored settings
                    // 5, 6 and 7 with incoming ids 5, 7 and 0 delete only 6, and the entry with id
                    // 0 is inserted later as a new setting.
                    var getAllProviderSettings = await GetProviderSettingsAsync(srequest, entity.__Id);
                    foreach (var item in getAllProviderSettings.Result)
                    {
                        var del = obj.ProviderSettings.Where(x => x.ProviderSettingId == item.ProviderSettingId).Select(x => x.ProviderSettingId).FirstOrDefault();
                        if (del == 0)
                        {
                            await _repository.DeleteAsync<ProviderSettingEntity>(request, item.ProviderSettingId);
                        }
                    }

                    // Services are reconciled the same way as settings. For each service missing
                    // from `obj.Services`, its service settings are deleted first and the service
                    // row afterwards, so no settings are left pointing at a removed service.
                    var getAllServices = await GetServicesByProviderIdAsync(srequest, entity.__Id);
                    foreach (var sitem in getAllServices.Result)
                    {
                        var sDel = obj.Services.Where(x => x.ServiceId == sitem.ServiceId).Select(x => x.ServiceId).FirstOrDefault();

                        if (sDel == 0)
                        {
                            // Only service settings are removed here; the service's responses are
                            // not touched.
                            var getAllServiceSettings = await GetServiceSettingsAsync(srequest, sitem.ServiceId);
                            foreach (var setting in getAllServiceSettings.Result)
                            {
                                await _repository.DeleteAsync<ServiceSettingEntity>(request, setting.ServiceSettingId);
                            }
                            await _repository.DeleteAsync<ServiceEntity>(request, sitem.ServiceId);
                        }
                    }
                }

                entity.ProviderName = obj.ProviderName;
                entity.UniqueId = obj.UniqueId;
                entity.IntegratorType = obj.IntegratorType;
                entity.RefSourceId = obj.RefSourceId;
                entity.statusid = obj.StatusId;
                entity.EnableSSL = obj.EnableSSL;
                entity.InstalledAppId = obj.InstalledAppId;
                // `remoteid` changes only when a non-empty `RemoteId` arrives, so omitting it
                // keeps the stored value.
                if (!string.IsNullOrEmpty(obj.RemoteId)) entity.remoteid = obj.RemoteId;

                var providerResult = await _repository.SaveAsync(request, entity);
                // A saved id of 0 is the failure signal, and it returns before anything is
                // committed.
                if (providerResult.Result.__Id == 0) return ActionResponse<Ellano.Platform.Integrations.Infos.Provider>.CreateErrorResponse("1", "Provider could not be saved");

                // Each setting is stamped with the saved provider id, which is what lets a
                // brand-new provider's settings link to an id that exists only after the save
                // above. If one setting fails, the locally started transaction is rolled back and
                // that setting's code and message are returned.
                for (var i = 0; i < obj.ProviderSettings.Count; i++)
                {
                    var pSettings = obj.ProviderSettings[i];
                    pSettings.ProviderId = providerResult.Result.__Id;

                    var pSettingResult = await SaveProviderSettingsAsync(request, pSettings);
                    if (pSettingResult.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<Ellano.Platform.Integrations.Infos.Provider>.CreateErrorResponse(pSettingResult.Code, pSettingResult.Message);
                    }
                }

                // Services are saved after settings in list order, and the first failure stops the
                // loop with a rollback.
                for (var i = 0; i < obj.Services.Count; i++)
                {
                    var sObj = obj.Services[i];
                    sObj.ProviderId = providerResult.Result.__Id;

                    var sresult = await SaveServiceAsync(request, sObj);
                    if (sresult.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<Ellano.Platform.Integrations.Infos.Provider>.CreateErrorResponse(sresult.Code, sresult.Message);
                    }
                }


                // The commit covers the reconciliation deletes, the provider row, its settings and
                // its services together.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();


                var sRequest = SelectRequest.FromRequest(request);

                // The provider is reloaded after the commit, and that reloaded id is passed on to
                // create its default integrator. When this method opened the transaction, a
                // failure at that step returns an error even though the provider rows are already
                // committed.
                var providerInfo = await GetProviderAsync(sRequest, providerResult.Result.__Id);
                IIntegratorManager _integratorManager = Ellano.Dependency.DependencyConfig.Resolve<IIntegratorManager>();
                if (providerInfo.Result != null)
                {
                    var intRes = await _integratorManager.SaveDefaultIntegratorAsync(request, providerInfo.Result.ProviderId);

                    if (intRes.Status == ResponseStatus.Error)
                        return ActionResponse<Ellano.Platform.Integrations.Infos.Provider>.CreateErrorResponse("1", "Default Integrator Settings Save Failed");

                }

                else return ActionResponse<Ellano.Platform.Integrations.Infos.Provider>.CreateErrorResponse("Provider not saved", providerInfo.Message);

                return ActionResponse<Ellano.Platform.Integrations.Infos.Provider>.CreateSuccessResponse("Provider saved successfully", providerInfo.Result);
            }
        }

        /// <summary>
        /// A `ProviderSettingId` of 0 inserts a new row, and any other id loads the stored row and
        /// overwrites every field. `ProviderId` must already be set, because it is copied onto the
        /// entity as given.
        /// </summary>
        public async Task<ActionResponse<Ellano.Platform.Integrations.Infos.ProviderSetting>> SaveProviderSettingsAsync(ActionRequest request, Ellano.Platform.Integrations.Requests.ProviderSetting obj)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);

                ProviderSettingEntity pSEntity;
                if (obj.ProviderSettingId == 0)
                {
                    pSEntity = new ProviderSettingEntity();
                    pSEntity.__IsNewEntity = true;
                }
                else
                {
                    pSEntity = await _repository.GetAsync<ProviderSettingEntity>(srequest, obj.ProviderSettingId);
                }

                pSEntity.ProviderId = obj.ProviderId;
                pSEntity.SettingName = obj.SettingName;
                pSEntity.SettingValue = obj.SettingValue;
                pSEntity.SettingTypeId = obj.SettingTypeId;
                pSEntity.IsInput = obj.IsInput;
                pSEntity.SettingSubTypeId = obj.SettingSubTypeId;
                pSEntity.EncryptDecryptTypeId = obj.EncryptDecryptTypeId;
                pSEntity.UniqueId = obj.UniqueId;
                pSEntity.Index = obj.Index;
                // As with the provider, an empty `RemoteId` leaves the stored remote id unchanged.
                if (!string.IsNullOrEmpty(obj.RemoteId)) pSEntity.remoteid = obj.RemoteId;

                var providerSettingResult = await _repository.SaveAsync(request, pSEntity);
                if (providerSettingResult.Result.__Id == 0) return ActionResponse<Ellano.Platform.Integrations.Infos.ProviderSetting>.CreateErrorResponse("1", "Provider Settings could not be saved");

                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                // The success response carries no setting, so callers can rely only on `Status`,
                // `Code` and `Message`.
                return ActionResponse<Ellano.Platform.Integrations.Infos.ProviderSetting>.CreateSuccessResponse("ProviderSettings saved successfully", null);
            }
        }

        /// <summary>
        /// The provider's services are read before its status changes, so the cache is cleared for
        /// the same set of services both before and after the update.
        /// </summary>
        public async Task<ActionResponse> UpdateProviderStatusAsync(ActionRequest request, long providerid, RowStatus installedstatusid)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var selectRequest = SelectRequest.FromRequest(request);
                var services = await GetServicesByProviderIdAsync(selectRequest, providerid);
                var entity = await _repository.GetAsync<ProviderEntity>(selectRequest, providerid);
                entity.statusid = (int)installedstatusid;
                var data = await _repository.SaveAsync(request, entity);

                if (data.Status == ResponseStatus.Success)
                {
                    // The provider is re-read inside the transaction, before the commit, so the
                    // response reflects the row just saved.
                    var appInfo = await GetProviderAsync(selectRequest, providerid);

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    // Caches are cleared only after the commit, one call per service id. With no
                    // services, nothing is cleared and the provider info is still returned.
                    foreach (var service in services.Result)
                    {
                        await ClearCatcheAsync(selectRequest, service.ServiceId);
                    }
                    if (appInfo.Result != null) return ActionResponse.CreateSuccessResponse("Provider Status Updated Successfuly", appInfo.Result);
                    else return ActionResponse.CreateErrorResponse("Provider Status not Updated", appInfo.Message);
                }
                else
                {
                    // A save that does not report success rolls back the locally started
                    // transaction and returns code "417".
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("417", "Provider Status Updation Failed");
                }
            }
        }

        /// <summary>
        /// Settings are sorted by `Index` in memory after the fetch. For example, indexes 3, 1 and
        /// 2 come back in the order 1, 2, 3, which matches the order in which callers save them.
        /// </summary>
        public async Task<SelectResponse<List<ProviderSetting>>> GetProviderSettingsAsync(SelectRequest request, long ProviderId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(ProviderSetting.Property.ProviderId.ToString(), ProviderId);
            request.Filter(exp);

            var providerSettings = await GetListAsync<ProviderSetting>(request);

            var result = providerSettings.Result.OrderBy(x => x.Index).ToList();

            providerSettings.Result = result;
            return providerSettings;
        }

        /// <summary>
        /// Endpoint wrapper: `UniqueName` and `MethodName` identify the API, and the call passes
        /// through unchanged to `GetServicesAsync` with whatever filter the request already has.
        /// </summary>
        [SelectMethod(ApiName = "get services", AppName = "integrations", Description = "get services", UniqueName = "ellano_integrations_provider_getservices", MethodName = "getservices", ModuleName = "providers", PackageName = "ellano")]
        public async Task<SelectResponse<List<Service>>> GetServicesApiAsync(SelectRequest request)
        {
            return await GetServicesAsync(request);
        }

        /// <summary>
        /// Runs the same save as the provider save uses for each of its services, including any
        /// transaction handling inside `SaveServiceAsync`.
        /// </summary>
        [ActionMethod(ApiName = "save service", AppName = "integrations", Description = "save service", UniqueName = "ellano_integrations_provider_saveservice", MethodName = "saveservice", ModuleName = "providers", PackageName = "ellano")]
        public async Task<ActionResponse<Service>> SaveServiceApiAsync(ActionRequest request, Ellano.Platform.Integrations.Requests.Service sObj)
        {
            return await SaveServiceAsync(request, sObj);
        }

        /// <summary>
        /// `ParamName1` names the incoming "serviceid" value that is bound to `Id`.
        /// </summary>
        [SelectMethod(ApiName = "get service by id", AppName = "integrations", ParamName1 = "serviceid", Description = "get service by id", UniqueName = "ellano_integrations_provider_getservicebyid", MethodName = "getservice", ModuleName = "providers", PackageName = "ellano")]
        public async Task<SelectResponse<Service>> GetServiceApiAsync(SelectRequest request, long Id)
        {
            return await GetServiceAsync(request, Id);
        }

        [SelectMethod(ApiName = "get services by provider", AppName = "integrations", ParamName1 = "providerid", Description = "get services by provider", UniqueName = "ellano_integrations_provider_getservicesbyprovider", MethodName = "getservicesbyproviderid", ModuleName = "providers", PackageName = "ellano")]
        public async Task<SelectResponse<List<Service>>> GetServicesByProviderIdApiAsync(SelectRequest request, long ProviderId)
        {
            return await GetServicesByProviderIdAsync(request, ProviderId);
        }

        /// <summary>
        /// This overload of `GetServicesApiAsync` differs from the list and id-string versions only
        /// by taking a `long` integrator id, which selects the matching `GetServicesAsync`
        /// overload.
        /// </summary>
        [SelectMethod(ApiName = "get services by integrator", AppName = "integrations", ParamName1 = "integratorid", Description = "get services by integrator", UniqueName = "ellano_integrations_provider_getservicesbyintegrator", MethodName = "getservicesbyintegrator", ModuleName = "providers", PackageName = "ellano")]
        public async Task<SelectResponse<List<Service>>> GetServicesApiAsync(SelectRequest request, long IntegratorId)
        {
            return await GetServicesAsync(request, IntegratorId);
        }

        /// <summary>
        /// The service ids arrive as one string and are passed on as-is; their format is handled by
        /// the `GetServicesAsync` overload that takes a string.
        /// </summary>
        [SelectMethod(ApiName = "Get Services", AppName = "integrations", Description = "To Get Services", UniqueName = "ellano_integrations_provider_getservicesbyids", MethodName = "getservicesbyids", ModuleName = "providers", PackageName = "ellano", ParamName1 = "serviceids")]
        public async Task<SelectResponse<List<Service>>> GetServicesApiAsync(SelectRequest srequest, string ServiceIds)
        {
            return await GetServicesAsync(srequest, ServiceIds);
        }

        /// <summary>
        /// The provider id, search term and auth token are forwarded untouched in the order
        /// declared by `ParamName1` to `ParamName3`.
        /// </summary>
        [SelectMethod(ApiName = "Get Services", AppName = "integrations", Description = "To Get services", UniqueName = "ellano_integrations_provider_getservicesautocomplete", MethodName = "serviceautocomplete", ModuleName = "provider", PackageName = "ellano", ParamName1 = "providerid", ParamName2 = "term", ParamName3 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> ServiceAutoCompleteApiAsync(SelectRequest srequest, long ProviderId, string term, string authtoken)
        {
            return await ServiceAutoCompleteAsync(srequest, ProviderId, term, authtoken);
        }

        [ActionMethod(ApiName = "Update Service Status", AppName = "integrations", Description = "Update Service Status", UniqueName = "ellano_integrations_provider_updateservicestatus", MethodName = "updateservicestatus", ModuleName = "providers", PackageName = "ellano", ParamName1 = "serviceid", ParamName2 = "statusid")]
        public async Task<ActionResponse> UpdateServiceStatusApiAsync(ActionRequest request, long serviceid, RowStatus statusid)
        {
            return await UpdateServiceStatusAsync(request, serviceid, statusid);
        }


        /// <summary>
        /// Returns whatever `DeleteServiceAsync` returns for the given service id.
        /// </summary>
        [ActionMethod(ApiName = "Delete service", AppName = "integrations", Description = "save service", UniqueName = "ellano_integrations_provider_deleteservice", MethodName = "deleteservice", ModuleName = "providers", PackageName = "ellano", ParamName1 = "serviceid")]
        public async Task<ActionResponse<Service>> DeleteServiceApiAsync(ActionRequest request, long serviceid)
        {
            return await DeleteServiceAsync(request, serviceid);
        }

        /// <summary>
        /// Settings and responses are loaded only when the service is found; a missing service
        /// returns the response with a null result.
        /// </summary>
        public async Task<SelectResponse<Service>> GetServiceAsync(SelectRequest request, long Id)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Service.Property.ServiceId.ToString(), Id);
            request.Filter(exp);

            var info = await GetSingleAsync<Service>(request);
            if (info.Result != null)
            {
                // The same request, which already has the service-id condition added, is reused
                // for the settings and responses queries.
                var serviceSettingsInfo = await GetServiceSettingsAsync(request, Id);
                info.Result.ServiceSettings = serviceSettingsInfo.Result;

                var serviceResponsesInfo = await GetServiceResponsesAsync(request, Id);
                info.Result.ServiceResponses = serviceResponsesInfo.Result;
            }
            return info;
        }

        /// <summary>
        /// Matches on the service's UniqueId and does not load settings or responses.
        /// </summary>
        public async Task<SelectResponse<Service>> GetServiceAsync(SelectRequest request, string UniqueId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Service.Property.UniqueId.ToString(), UniqueId);
            request.Filter(exp);

            return await GetSingleAsync<Service>(request);
        }

        /// <summary>
        /// Adds no condition of its own, so the result is whatever the caller's current filter
        /// selects, or every service if the filter is empty.
        /// </summary>
        public async Task<SelectResponse<List<Service>>> GetServicesAsync(SelectRequest request)
        {
           return await GetListAsync<Service>(request);
        }

        /// <summary>
        /// Each returned service then gets its settings and responses, costing two extra queries
        /// per service. For example, four services mean nine queries in total.
        /// </summary>
        public async Task<SelectResponse<List<Service>>> GetServicesByProviderIdAsync(SelectRequest request, long ProviderId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Service.Property.ProviderId.ToString(), ProviderId);
            request.Filter(exp);

            var info = await GetListAsync<Service>(request);

            // The loop reuses `request` after the provider-id condition has been added to it, so
            // each child query starts from that filter.
            foreach (var service in info.Result)
            {
                var serviceSettingsInfo = await GetServiceSettingsAsync(request, service.ServiceId);
                service.ServiceSettings = serviceSettingsInfo.Result != null ? serviceSettingsInfo.Result : null;

                var serviceResponsesInfo = await GetServiceResponsesAsync(request, service.ServiceId);
                service.ServiceResponses = serviceResponsesInfo.Result != null ? serviceResponsesInfo.Result : null;

            }


            return info;
        }
    }
}
