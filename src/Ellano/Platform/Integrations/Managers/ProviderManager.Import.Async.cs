/*
 * Imports an exported provider definition into storage within one request transaction. It maps the
 * provider's settings and its services, with their settings and responses, into request objects.
 * It looks up referenced response services, integration providers, data APIs, the source and the
 * installed app by unique id, then saves the provider with its services in one call. When
 * IsDuplicate is set, unique ids and the provider name get a "_Duplicate" suffix. After a
 * successful save the transaction is committed if it was started here, and services that name
 * themselves as their response service are linked in a follow-up update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Entities;
using Ellano.Platform.Integrations.Requests;
using ProviderSetting = Ellano.Platform.Integrations.Requests.ProviderSetting;
using ServiceSetting = Ellano.Platform.Integrations.Requests.ServiceSetting;
using ServiceResponse = Ellano.Platform.Integrations.Requests.ServiceResponse;
using Service = Ellano.Platform.Integrations.Requests.Service;


namespace Ellano.Platform.Integrations.Managers
{
    internal partial class ProviderManager : BaseManager, IProviderManager
    {

        #region Async Functions

        //Provider Import

        public async Task<ActionResponse> ImportAsync(ActionRequest request, bool IsDuplicate, Integrations.Providers.Provider obj)
        {
#pragma warning disable
            using RequestTransaction transaction = await request.BeginTransactionAsync();
#pragma warning restore
            // Exceptions thrown anywhere in the import are caught at the end, where a locally
            // started transaction is rolled back and the message is returned as a "417" error.
            try
            {
                // This select request, built from the action request, is reused for every lookup
                // in the import.
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                //Setting Import
                List<ProviderSetting> ProviderSettings = new List<ProviderSetting>();
                // Enum-typed fields of each exported setting are cast to their integer id columns.
                foreach (var Setting in obj.ProviderSettings)
                {

                    // With IsDuplicate, the suffix keeps the copy from matching the stored
                    // original, e.g. "abc" becomes "abc_Duplicate"; otherwise the id is used as it
                    // is.
                    ProviderSettings.Add(new ProviderSetting
                    {
                        SettingName = Setting.SettingName,
                        SettingValue = Setting.SettingValue,
                        UniqueId = IsDuplicate ? Setting.UniqueId + "_Duplicate" : Setting.UniqueId.ToString(),
                        EncryptDecryptTypeId = (int)Setting.EncryptDecryptType,
                        SettingTypeId = (int)Setting.SettingType,
                        SettingSubTypeId = Setting.SettingSubType,
                        IsInput = Setting.IsInput,
                        RemoteId = Setting.RemoteId
                    });
                }

                //Service Import
                List<Service> Services = new List<Service>();
                // Holds the (possibly suffixed) unique ids of services whose response service is
                // themselves; their ServiceId is only known after the provider is saved.
                List<string> serviceWithoutExpression = new List<string>();
                // OrderBy is a stable sort, so this first pass only decides order among services
                // that tie in the next sort; false sorts before true, so services without parents
                // come first.
                obj.Services = obj.Services.OrderBy(a => a.ParentUniqueKeys.Count != 0).ToList();
                // This pass decides the main order: services without a response service come
                // before those with one. For example, A (parents, no response), B (no parents,
                // response) and C (no parents, no response) end up as C, A, B.
                obj.Services = obj.Services.OrderBy(a => a.ResponseServiceUniqueId != null).ToList();
                foreach (var service in obj.Services)
                {
                    // Each service's settings are converted on their own and attached to that
                    // service below.
                    List<ServiceSetting> ServiceSettings = new List<ServiceSetting>();
                    foreach (var Setting in service.ServiceSettings)
                    {

                        ServiceSettings.Add(new ServiceSetting
                        {
                            SettingName = Setting.SettingName,
                            SettingValue = Setting.SettingValue,
                            UniqueId = IsDuplicate ? Setting.UniqueId + "_Duplicate" : Setting.UniqueId.ToString(),
                            SettingTypeId = (int)Setting.SettingType,
                            IsInput = Setting.IsInput,
                            RemoteId = Setting.RemoteId

                        });
                    };
                    // Response mappings are copied with the same suffix rule; ResponseStatus is
                    // stored as its integer id.
                    List<ServiceResponse> ServiceResponses = new List<ServiceResponse>();
                    foreach (var responses in service.ServiceResponses)
                    {

                        ServiceResponses.Add(new ServiceResponse
                        {
                            PropertyName = responses.PropertyName,
                            PropertyValue = responses.PropertyValue,
                            UniqueId = IsDuplicate ? responses.UniqueId + "_Duplicate" : responses.UniqueId.ToString(),
                            ResponseStatusId = (int)responses.ResponseStatus,
                            ResponseMessage = responses.ResponseMessage,
                            RemoteId = responses.RemoteId
                        });
                    }

                    // ParentServiceUniqueId receives the exported parent keys as they are.
                    Service s = new Service
                    {
                        ServiceCode = service.ServiceCode,
                        ServiceName = service.ServiceName,
                        ServiceTypeId = (int)service.ServiceType,
                        UniqueId = IsDuplicate ? service.ServiceUniqueId + "_Duplicate" : service.ServiceUniqueId.ToString(),
                        MethodTypeId = (int)service.MethodType,
                        ParentServiceUniqueId = service.ParentUniqueKeys,
                        ServiceSettings = ServiceSettings,
                        IsCustomJson = service.IsCustomJson,
                        Url = service.Url,
                        RemoteId = service.RemoteId,
                        ServiceResponses = ServiceResponses,
                        IsPagination = service.IsPagination,
                        PageIndex = service.PageIndex
                    };

                    // Stays 0 when there is no response service, when a service refers to itself,
                    // or when the target is only present in this import.
                    long ResponseServiceId = 0;
                    if (service.ResponseServiceUniqueId != null)
                    {
                        // Unique ids of every service in this import, used to accept a response
                        // service that is not stored yet but arrives with the same import.
                        var serviceResponseList = obj.Services.Select(x => x.ServiceUniqueId.ToString()).ToList();
                        // Looks up a stored service by the unsuffixed response unique id.
                        SelectResponse<Ellano.Platform.Integrations.Infos.Service> ResitemRes = await GetServiceAsync(sRequest, service.ResponseServiceUniqueId.ToString());
                        // Not stored and not a self-reference: the target must then be among the
                        // imported services.
                        if (ResitemRes.Result == null && service.ResponseServiceUniqueId.ToString() != service.ServiceUniqueId.ToString())
                        {
                            // A response service found neither in storage nor in this import stops
                            // the whole import.
                            if (!serviceResponseList.Contains(service.ResponseServiceUniqueId.ToString()))
                            {
                                // Only a transaction opened by this call is rolled back here;
                                // otherwise the outer caller owns it.
                                if (transaction.StartedLocal)
                                {
                                    await request.RollbackTransactionAsync();
                                }
                                return ActionResponse.CreateErrorResponse("417", "Please Import " + service.ResponseServiceUniqueId + " Service");
                            }
                        }
                        else if (service.ResponseServiceUniqueId.ToString() == service.ServiceUniqueId.ToString())
                        {
                            // Self-references are deferred until the saved services have ids.
                            serviceWithoutExpression.Add(s.UniqueId);
                        }
                        else
                        {
                            // A stored target supplies its ServiceId directly.
                            ResponseServiceId = ResitemRes.Result?.ServiceId ?? 0;
                        }

                    }

                    s.ResponseServiceId = ResponseServiceId;
                    // The unique id string is kept even when ResponseServiceId is 0, so the link
                    // can still be resolved by id.
                    s.ResponseServiceUniqueId = service.ResponseServiceUniqueId != null ? service.ResponseServiceUniqueId.ToString() : null;
                    long IntegrationProviderId = 0;
                    // A service without an integration provider reference is saved with
                    // IntegrationProviderId 0.
                    if (service.IntegrationProviderUniqueId != null)
                    {
                        //IntegrationProvider
                        var itemRes = await GetIntegrationProviderAsync(sRequest, service.IntegrationProviderUniqueId.ToString());
                        // The integration provider must already be stored; it is looked up, not
                        // imported.
                        if (itemRes.Result == null)
                        {
                            // The error text asks the caller to refresh integration providers.
                            return ActionResponse.CreateErrorResponse("Error", "Please Refresh IntegrationProviders");

                        }
                        IntegrationProviderId = itemRes.Result.IntegrationProviderId;
                    }
                    s.IntegrationProviderId = IntegrationProviderId;


                    //Source
                    if (service.DataApi != null)
                    {
                        // The data API manager is resolved from the dependency container, and its
                        // import runs on the same request.
                        var source = DependencyConfig.Resolve<Ellano.Platform.DataSources.Managers.IDataApiManager>();
                        // The data API is imported in override mode exactly when this import is a
                        // duplicate.
                        bool override_ = IsDuplicate ? true : false;

                        //Save Source
                        ActionResponse<DataApi> srcRes = await source.ImportAsync(request, override_, service.DataApi);
                        // A successful import with no result leaves DataApiId unset on the
                        // service.
                        if (srcRes.Status == ResponseStatus.Success)
                        {
                            if (srcRes.Result != null)
                            {
                                s.DataApiId = srcRes.Result.DataApiId;
                            }
                        }
                        else
                        {
                            // A failed data API import rolls back a local transaction and returns
                            // that import's errors.
                            if (transaction.StartedLocal)
                            {
                                await request.RollbackTransactionAsync();
                            }
                            return ActionResponse.CreateErrorResponse("417", srcRes.Errors);
                        }

                    }

                    // If a service with this (possibly suffixed) unique id is already stored, its
                    // ServiceId is copied onto the request; otherwise ServiceId keeps its default.
                    var requestedService = await GetServiceAsync(sRequest, s.UniqueId);
                    if (requestedService.Result != null)
                        s.ServiceId = requestedService.Result.ServiceId;
                    // The service is added in the sorted order from above.
                    Services.Add(s);
                }
                // Stays 0 when the exported source has no unique id.
                long RefSourceId = 0;

                ISourceManager sourceManager = DependencyConfig.Resolve<ISourceManager>();
                //Source Import

                if (obj.Source.UniqueId != null)
                {
                    // The source is matched by its unsuffixed unique id, so duplicates share the
                    // original's source.
                    var itemRes = await sourceManager.GetSourceByUniqueIdAsync(sRequest, obj.Source.UniqueId.ToString());

                    if (itemRes.Result == null)
                    {
                        // SourceId 0 marks a new source built from the exported name, description
                        // and remote id.
                        Ellano.Platform.Integrations.Requests.Source src = new Ellano.Platform.Integrations.Requests.Source
                        {
                            SourceId = 0,
                            SourceName = obj.Source.SourceName,
                            Description = obj.Source.Description,
                            RemoteId = obj.Source.RemoteId
                        };

                        ActionResponse<Ellano.Platform.Integrations.Infos.Source> srcRes = await sourceManager.SaveSourceAsync(request, src);

                        // A save with no result leaves RefSourceId at 0 instead of failing the
                        // import.
                        RefSourceId = (srcRes.Result == null) ? 0 : srcRes.Result.SourceId;
                    }
                    else
                    {
                        RefSourceId = itemRes.Result.SourceId;
                    }
                }

                //Installed App
                long InstallAppId = 0;

                // The installed app is only looked up, never created; if none is found,
                // InstalledAppId stays 0.
                if (obj.AppUniqueId != null)
                {
                    var _appManager = DependencyConfig.Resolve<IAppManager>();
                    SelectResponse<InstalledApp> itemRes = await _appManager.GetInstalledAppAsync(sRequest, obj.AppUniqueId.ToString());
                    InstallAppId = (itemRes.Result == null) ? 0 : itemRes.Result.InstalledAppId;
                }

                // New providers are saved as Active; the name and unique id follow the same
                // duplicate suffix rule as the children.
                Ellano.Platform.Integrations.Requests.Provider i = new Ellano.Platform.Integrations.Requests.Provider
                {
                    IntegratorType = (long)obj.IntegratorType,
                    ProviderName = IsDuplicate ? obj.ProviderName + "_Duplicate" : obj.ProviderName,
                    UniqueId = IsDuplicate ? obj.UniqueId + "_Duplicate" : obj.UniqueId.ToString(),
                    ProviderSettings = ProviderSettings,
                    Services = Services,
                    RefSourceId = RefSourceId,
                    StatusId = (int)RowStatus.Active,
                    InstalledAppId = InstallAppId,
                    RemoteId = obj.RemoteId
                };

                // An already stored provider with this unique id keeps its ProviderId and takes
                // its status from the exported providerStatus instead of Active.
                var res = await GetProviderAsync(sRequest, i.UniqueId);
                if (res.Result != null)
                {
                    i.ProviderId = res.Result.ProviderId;
                    i.StatusId = (int)obj.providerStatus;
                }

                // The provider is saved together with its settings and services in one call.
                ActionResponse<Ellano.Platform.Integrations.Infos.Provider> resp = await SaveProviderAsync(request, i);

                // A save error rolls back a local transaction and passes the save's code and
                // message through.
                if (resp.Status == ResponseStatus.Error)
                {
                    if (transaction.StartedLocal)
                    {
                        await request.RollbackTransactionAsync();
                    }
                    return ActionResponse.CreateErrorResponse(resp.Code, resp.Message);
                }
                else
                {

                    // The commit happens before the self-reference pass, so the updates below run
                    // after this transaction is committed.
                    if (transaction.StartedLocal)
                    {
                        await request.CommitTransactionAsync();
                    }

                    // A fresh select request is built for the post-commit reads.
                    SelectRequest sReq = SelectRequest.FromRequest(request);
                    // Reloads the saved services of the provider to learn the ServiceIds assigned
                    // on save.
                    var serviceRes = await GetServicesByProviderIdAsync(sReq, resp.Result.ProviderId);
                    {
                        // Runs once for each service recorded as its own response service.
                        foreach (string responseService in serviceWithoutExpression)
                        {

                            // Matched by the stored unique id, which includes the suffix when
                            // IsDuplicate was set.
                            var ResponseService = serviceRes.Result.Where(x => x.UniqueId == responseService).FirstOrDefault();
                            var updateServicesForResponse = new ServiceEntity();
                            // The stored entity is loaded so that only ResponseServiceId changes
                            // before it is saved again.
                            updateServicesForResponse = await BaseManager._repository.GetAsync<Ellano.Platform.Integrations.Entities.ServiceEntity>(sReq, ResponseService.ServiceId);
                            // The service points at its own ServiceId as its response service.
                            updateServicesForResponse.ResponseServiceId = ResponseService.ServiceId;
                            var ResitemUpdateRes = await BaseManager._repository.SaveAsync<Ellano.Platform.Integrations.Entities.ServiceEntity>(request, updateServicesForResponse);
                        }
                    }
                    // Success carries no result object.
                    return ActionResponse.CreateSuccessResponse("Provider Import Successfully", null);
                }
            }
            catch (Exception e)
            {
                // Catching here rolls back only a transaction that this call started.
                if (transaction.StartedLocal)
                {
                    await request.RollbackTransactionAsync();
                }
                // The exception message becomes the error text, with code "417".
                return ActionResponse.CreateErrorResponse("417", e.Message.ToString());
            }
        }

        #endregion

    }
}
