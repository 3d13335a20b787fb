/*
 * Keeps integration service rows with their settings and responses, moves whole providers in and
 * out as definitions, and holds the steps that run a service. SaveServiceAsync and
 * DeleteServiceAsync change a service, its settings and its responses inside one request
 * transaction. They commit or roll back only when that transaction started in the call, then clear
 * the tenant's integrator cache so cached services reload. ExportAsync turns database ids that
 * link services into unique keys, and ImportProviderAsync reads such a definition from a file. The
 * run steps share _repository and _dataApiManager: BuildServiceRequestAsync fills in missing
 * settings before ExecuteAsync, and ExecuteParentServiceAsync feeds it each parent in turn. The
 * remaining steps upload files over FTP, map JSON through templates, hand data to data APIs and
 * write CSV files.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Integrations.Entities;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Requests;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Service = Ellano.Platform.Integrations.Infos.Service;
using ServiceSetting = Ellano.Platform.Integrations.Infos.ServiceSetting;
using ServiceResponse = Ellano.Platform.Integrations.Infos.ServiceResponse;
using ProviderSetting = Ellano.Platform.Integrations.Infos.ProviderSetting;
using Provider = Ellano.Platform.Integrations.Infos.Provider;
using ResponseStatus = Ellano.Platform.Data.ResponseStatus;

namespace Ellano.Platform.Integrations.Managers
{
    /// <summary>
    /// The services half of ProviderManager: service rows with their settings and responses,
    /// provider export/import, and the request steps the run methods in the other pieces call.
    /// </summary>
    internal partial class ProviderManager
    {
        #region Services

        /// <summary>
        /// Validation runs before any transaction opens, so an invalid request touches nothing. The
        /// saved result is re-read through GetServiceAsync after commit, so it carries the ids the
        /// database assigned.
        /// </summary>
        public async Task<ActionResponse<Service>> SaveServiceAsync(ActionRequest request, Requests.Service sObj)
        {
            // A null validation result counts as passing; a failure with no code is reported as
            // "417".
            ActionResponse validateResult = await sObj.ValidateAsync(request);
            if (validateResult != null && validateResult.Status == ResponseStatus.Failed)
                return ActionResponse<Service>.CreateErrorResponse(validateResult.Code ?? "417", validateResult.Message);

            // Commit and rollback below run only when requestTrans.StartedLocal is true; otherwise
            // ending the transaction is left to whoever opened it.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                // ServiceId 0 creates a new row with statusid 1; any other id loads the stored row
                // and overwrites its fields below.
                ServiceEntity entity = sObj.ServiceId == 0 ? new ServiceEntity() { __IsNewEntity = true, statusid = 1 } : await _repository.GetAsync<ServiceEntity>(srequest, sObj.ServiceId);
                entity.ProviderId = sObj.ProviderId;
                entity.ParentServiceId = sObj.ParentServiceId;
                entity.ServiceName = sObj.ServiceName;
                entity.ServiceCode = sObj.ServiceCode;
                entity.UniqueId = sObj.UniqueId;
                entity.DataApiId = sObj.DataApiId;
                entity.MethodTypeId = sObj.MethodTypeId;
                entity.ServiceTypeId = sObj.ServiceTypeId;
                entity.ResponseServiceId = sObj.ResponseServiceId;
                entity.IsCustomJson = sObj.IsCustomJson;
                entity.Url = sObj.Url;
                entity.IntegrationProviderId = sObj.IntegrationProviderId;
                entity.EnableLog = sObj.EnableLog;
                entity.IsPagination = sObj.IsPagination;
                entity.PageIndex = sObj.PageIndex;
                // RemoteId is written only when given, so an edit that omits it keeps the stored
                // value.
                if (!string.IsNullOrEmpty(sObj.RemoteId)) entity.remoteid = sObj.RemoteId;

                var serviceResult = await _repository.SaveAsync(request, entity);
                // A null result or an id of 0 both count as a failed save.
                if (serviceResult.Result == null || serviceResult.Result.__Id == 0)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<Service>.CreateErrorResponse("1", "Service could not be saved");
                }
                // For a new service this is the id just assigned, which the settings and responses
                // below are linked to.
                long serviceId = serviceResult.Result.__Id;

                // Settings and responses stored for the service but absent from the request are
                // deleted, so the saved set matches what the request sends.
                if (sObj.ServiceSettings != null)
                {
                    // A null settings list leaves stored settings alone, while an empty list
                    // deletes all of them.
                    var stored = await GetServiceSettingsAsync(SelectRequest.FromRequest(request), serviceId);
                    // Example: stored ids {4, 5} and request ids {5, 0}: 4 is deleted, 5 is
                    // updated and the 0 entry is inserted as a new row.
                    foreach (var setting in stored.Result.Where(s => sObj.ServiceSettings.All(x => x.ServiceSettingId != s.ServiceSettingId)))
                        await _repository.DeleteAsync<ServiceSettingEntity>(request, setting.ServiceSettingId);
                    foreach (var setting in sObj.ServiceSettings)
                    {
                        // Id 0 means a new setting with statusid 1; otherwise the stored row is
                        // loaded and overwritten.
                        ServiceSettingEntity sEntity = setting.ServiceSettingId == 0 ? new ServiceSettingEntity() { __IsNewEntity = true, statusid = 1 } : await _repository.GetAsync<ServiceSettingEntity>(srequest, setting.ServiceSettingId);
                        sEntity.ServiceId = serviceId;
                        sEntity.SettingName = setting.SettingName;
                        sEntity.SettingValue = setting.SettingValue;
                        sEntity.SettingTypeId = setting.SettingTypeId;
                        // The EncryptDecryptType enum is stored as its int value.
                        sEntity.EncryptDecryptTypeId = (int)setting.EncryptDecryptType;
                        sEntity.IsInput = setting.IsInput;
                        sEntity.UniqueId = setting.UniqueId;
                        sEntity.Index = setting.Index;
                        // One failed setting rolls back the whole call when the transaction is
                        // local, including the service row saved above.
                        var settingResult = await _repository.SaveAsync(request, sEntity);
                        if (settingResult.Result == null || settingResult.Result.__Id == 0)
                        {
                            if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                            return ActionResponse<Service>.CreateErrorResponse("1", "Service Settings could not be saved");
                        }
                    }
                }
                // As with settings, null leaves stored responses untouched and an empty list
                // removes them all.
                if (sObj.ServiceResponses != null)
                {
                    var stored = await GetServiceResponsesAsync(SelectRequest.FromRequest(request), serviceId);
                    foreach (var response in stored.Result.Where(s => sObj.ServiceResponses.All(x => x.ServiceResponseId != s.ServiceResponseId)))
                        await _repository.DeleteAsync<ServiceResponseEntity>(request, response.ServiceResponseId);
                    foreach (var response in sObj.ServiceResponses)
                    {
                        ServiceResponseEntity rEntity = response.ServiceResponseId == 0 ? new ServiceResponseEntity() { __IsNewEntity = true, statusid = 1 } : await _repository.GetAsync<ServiceResponseEntity>(srequest, response.ServiceResponseId);
                        rEntity.ServiceId = serviceId;
                        rEntity.PropertyName = response.PropertyName;
                        rEntity.PropertyValue = response.PropertyValue;
                        rEntity.ResponseMessage = response.ResponseMessage;
                        rEntity.ResponseStatusId = response.ResponseStatusId;
                        rEntity.UniqueId = response.UniqueId;
                        rEntity.ResponseServiceId = response.ResponseServiceId;
                        rEntity.Duration = response.Duration;
                        rEntity.Index = response.Index;
                        await _repository.SaveAsync(request, rEntity);
                    }
                }
                // The commit comes before the cache is cleared and the service is re-read. This
                // way cached integrators reload the saved rows and the returned service reflects
                // them.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                await ClearCatcheAsync(srequest, serviceId);
                var serviceInfo = await GetServiceAsync(SelectRequest.FromRequest(request), serviceId);
                return ActionResponse<Service>.CreateSuccessResponse("Service saved successfully", serviceInfo.Result);
            }
        }

        /// <summary>
        /// Changes only the status column, with no transaction, by casting RowStatus to its int
        /// value.
        /// </summary>
        public async Task<ActionResponse> UpdateServiceStatusAsync(ActionRequest request, long serviceid, RowStatus statusid)
        {
            var srequest = SelectRequest.FromRequest(request);
            var entity = await _repository.GetAsync<ServiceEntity>(srequest, serviceid);
            // An unknown id is reported before anything is saved.
            if (entity == null) return ActionResponse.CreateErrorResponse("417", "Service not found");
            entity.statusid = (int)statusid;
            var result = await _repository.SaveAsync(request, entity);
            // The cache is cleared whether or not the save succeeded.
            await ClearCatcheAsync(srequest, serviceid);
            return result.Status == ResponseStatus.Success ? ActionResponse.CreateSuccessResponse("Service Status Updated Successfuly") : ActionResponse.CreateErrorResponse("417", "Service Status Updation Failed");
        }

        /// <summary>
        /// Deletes the service with its settings and responses; the deleted service is returned.
        /// </summary>
        public async Task<ActionResponse<Service>> DeleteServiceAsync(ActionRequest request, long serviceid)
        {
            // The service is read before the transaction so that its setting and response ids are
            // known and the deleted data can be returned.
            var service = await GetServiceAsync(SelectRequest.FromRequest(request), serviceid);
            if (service.Result == null) return ActionResponse<Service>.CreateErrorResponse("417", "Service not found");
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                // Child rows are deleted before the service row; null lists count as empty.
                foreach (var setting in service.Result.ServiceSettings ?? new List<ServiceSetting>())
                    await _repository.DeleteAsync<ServiceSettingEntity>(request, setting.ServiceSettingId);
                foreach (var response in service.Result.ServiceResponses ?? new List<ServiceResponse>())
                    await _repository.DeleteAsync<ServiceResponseEntity>(request, response.ServiceResponseId);
                // Only the service row's delete decides the outcome. When the transaction is
                // local, a failure here also rolls back the child deletes above.
                var result = await _repository.DeleteAsync<ServiceEntity>(request, serviceid);
                if (result.Status != ResponseStatus.Success)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<Service>.CreateErrorResponse("417", "Service could not be deleted");
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
            }
            // The cache is cleared after the transaction block has closed.
            await ClearCatcheAsync(SelectRequest.FromRequest(request), serviceid);
            // The result is the snapshot read before deletion, since the rows no longer exist.
            return ActionResponse<Service>.CreateSuccessResponse("Service deleted successfully", service.Result);
        }

        /// <summary>
        /// The services of every provider the integrator names in its comma-separated ProviderIds.
        /// </summary>
        public async Task<SelectResponse<List<Service>>> GetServicesAsync(SelectRequest request, long IntegratorId)
        {
            // The integrator manager is resolved from DependencyConfig on each call.
            var integratorManager = DependencyConfig.Resolve<IIntegratorManager>();
            var integrator = await integratorManager.GetIntegratorAsync(SelectRequest.FromRequest(request), IntegratorId);
            var list = new List<Service>();
            // Example: ProviderIds "2,,5,x,0" yields providers 2 and 5; the empty entry, the
            // unparsable "x" and 0 are skipped. An integrator that is not found gives an empty
            // list.
            foreach (var id in (integrator.Result?.ProviderIds ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
                if (long.TryParse(id, out long providerId) && providerId != 0)
                    list.AddRange((await GetServicesByProviderIdAsync(SelectRequest.FromRequest(request), providerId)).Result);
            // TotalRecords is the size of the combined list across all providers.
            return new SelectResponse<List<Service>>() { Result = list, TotalRecords = list.Count };
        }

        /// <summary>
        /// ServiceIds is a comma-separated list such as "3,7"; empty entries and 0 are skipped.
        /// </summary>
        public async Task<SelectResponse<List<Service>>> GetServicesAsync(SelectRequest srequest, string ServiceIds)
        {
            var list = new List<Service>();
            foreach (var id in (ServiceIds ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                // Unlike the integrator overload, long.Parse is used here, so a non-numeric entry
                // throws instead of being skipped.
                long serviceId = long.Parse(id);
                if (serviceId == 0) continue;
                var service = await GetServiceAsync(SelectRequest.FromRequest(srequest), serviceId);
                // Ids with no service are dropped without error; a repeated id such as "3,3" adds
                // the service twice.
                if (service.Result != null) list.Add(service.Result);
            }
            return new SelectResponse<List<Service>>() { Result = list, TotalRecords = list.Count };
        }

        /// <summary>
        /// The term and provider conditions are ANDed onto the filter already on srequest and
        /// written back into it, so the caller's request carries them afterwards. A term of
        /// "undefined" is treated as no term, and ProviderId 0 means any provider.
        /// </summary>
        public async Task<SelectResponse<List<Option>>> ServiceAutoCompleteAsync(SelectRequest srequest, long ProviderId, string term, string authtoken)
        {
            Exp exp = srequest.Filter();
            if (!string.IsNullOrEmpty(term) && term != "undefined")
                exp &= Exp.Like(Service.Property.ServiceName.ToString(), term);
            if (ProviderId != 0)
                exp &= Exp.Eq(Service.Property.ProviderId.ToString(), ProviderId);
            srequest.Filter(exp);
            var data = await GetServicesAsync(srequest);
            // With no match, one placeholder option "No Data found" with value "0" is returned, so
            // TotalRecords is then 1.
            List<Option> options = data.Result.Count > 0 ? data.Result.Select(obj => new Option(obj.ServiceName, obj.ServiceId.ToString())).ToList() : new List<Option> { new Option("No Data found", "0") };
            return new SelectResponse<List<Option>>() { Result = options, TotalRecords = options.Count };
        }

        /// <summary>
        /// The DataApiId condition is added to the caller's request filter. Only settings are
        /// attached to the found service, not responses.
        /// </summary>
        public async Task<SelectResponse<Service>> GetServiceByDataApiIdAsync(SelectRequest request, long DataApiId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Service.Property.DataApiId.ToString(), DataApiId);
            request.Filter(exp);
            var info = await GetSingleAsync<Service>(request);
            if (info.Result != null)
                info.Result.ServiceSettings = (await GetServiceSettingsAsync(SelectRequest.FromRequest(request), info.Result.ServiceId)).Result;
            return info;
        }

        /// <summary>
        /// A service that does not exist gives NotFound. Otherwise the provider of the service
        /// GetSingleAsync returned is loaded.
        /// </summary>
        public async Task<SelectResponse<Provider>> GetProviderByDataApiIdAsync(SelectRequest request, long DataApiId)
        {
            var service = await GetServiceByDataApiIdAsync(SelectRequest.FromRequest(request), DataApiId);
            if (service.Result == null) return new SelectResponse<Provider>() { Status = ResponseStatus.NotFound, Message = "No service uses this data api" };
            return await GetProviderAsync(SelectRequest.FromRequest(request), service.Result.ProviderId);
        }

        /// <summary>
        /// Uses whatever filter the request already carries; nothing is added.
        /// </summary>
        public async Task<SelectResponse<List<ServiceSetting>>> GetServiceSettingsAsync(SelectRequest request)
        {
            return await GetListAsync<ServiceSetting>(request);
        }

        /// <summary>
        /// The service's settings in Index order.
        /// </summary>
        public async Task<SelectResponse<List<ServiceSetting>>> GetServiceSettingsAsync(SelectRequest request, long ServiceId)
        {
            var srequest = SelectRequest.FromRequest(request);
            srequest.Filter(Exp.Eq(ServiceSetting.Property.ServiceId.ToString(), ServiceId));
            var settings = await GetListAsync<ServiceSetting>(srequest);
            // A null list becomes empty so callers can enumerate it. OrderBy is stable, so
            // settings with equal Index keep their read order.
            settings.Result = (settings.Result ?? new List<ServiceSetting>()).OrderBy(x => x.Index).ToList();
            return settings;
        }

        /// <summary>
        /// A setting matches only when ServiceId, SettingName and IsInput all equal the arguments.
        /// </summary>
        public async Task<SelectResponse<ServiceSetting>> GetServiceSettingsAsync(SelectRequest request, long ServiceId, string SettingName, bool IsInput)
        {
            var srequest = SelectRequest.FromRequest(request);
            Exp exp = Exp.Eq(ServiceSetting.Property.ServiceId.ToString(), ServiceId);
            exp &= Exp.Eq(ServiceSetting.Property.SettingName.ToString(), SettingName);
            exp &= Exp.Eq(ServiceSetting.Property.IsInput.ToString(), IsInput);
            srequest.Filter(exp);
            return await GetSingleAsync<ServiceSetting>(srequest);
        }

        /// <summary>
        /// The service's responses in Index order.
        /// </summary>
        public async Task<SelectResponse<List<ServiceResponse>>> GetServiceResponsesAsync(SelectRequest request, long ServiceId)
        {
            var srequest = SelectRequest.FromRequest(request);
            srequest.Filter(Exp.Eq(ServiceResponse.Property.ServiceId.ToString(), ServiceId));
            var responses = await GetListAsync<ServiceResponse>(srequest);
            // Same null handling and stable Index ordering as the settings list.
            responses.Result = (responses.Result ?? new List<ServiceResponse>()).OrderBy(x => x.Index).ToList();
            return responses;
        }

        /// <summary>
        /// Looks the integration provider up by its UniqueId text.
        /// </summary>
        public async Task<SelectResponse<IntegrationProvider>> GetIntegrationProviderAsync(SelectRequest request, string UniqueId)
        {
            var srequest = SelectRequest.FromRequest(request);
            srequest.Filter(Exp.Eq(IntegrationProvider.Property.UniqueId.ToString(), UniqueId));
            return await GetSingleAsync<IntegrationProvider>(srequest);
        }

        /// <summary>
        /// Same lookup as above, keyed by the numeric id instead.
        /// </summary>
        public async Task<SelectResponse<IntegrationProvider>> GetIntegrationProviderAsync(SelectRequest request, long IntegrationProviderId)
        {
            var srequest = SelectRequest.FromRequest(request);
            srequest.Filter(Exp.Eq(IntegrationProvider.Property.IntegrationProviderId.ToString(), IntegrationProviderId));
            return await GetSingleAsync<IntegrationProvider>(srequest);
        }

        /// <summary>
        /// The service integrators cache the services they run (IntegratorManager, under
        /// Variables.CacheUniqueKey); a changed service drops the tenant's cached entries.
        /// </summary>
        private Task ClearCatcheAsync(SelectRequest srequest, long ServiceId)
        {
            // The clear is keyed by tenant, not by ServiceId, so any service change drops the
            // cached entries for all of the tenant's services.
            DependencyConfig.Resolve<ICacheHelper>().Clear(Resources.Variables.CacheUniqueKey, srequest.Identity.TenantId);
            // The work is synchronous; a completed task is returned to fit the awaiting callers.
            return Task.CompletedTask;
        }

        #endregion

        #region Export and import

        /// <summary>
        /// The provider as a Providers.Provider definition (settings, services with their settings,
        /// responses and data APIs), the form ImportAsync takes back.
        /// </summary>
        public async Task<dynamic> ExportAsync(SelectRequest request, long ProviderId, bool IsDuplicate)
        {
            // A missing provider returns an error response; the dynamic return type lets it stand
            // in for the definition.
            var provider = await GetProviderAsync(SelectRequest.FromRequest(request), ProviderId);
            if (provider.Result == null) return SelectResponse<Providers.Provider>.CreateErrorResponse("417", "Provider not found");
            var services = await GetServicesByProviderIdAsync(SelectRequest.FromRequest(request), ProviderId);
            var definition = new Providers.Provider
            {
                UniqueId = new UniqueKey(provider.Result.UniqueId),
                ProviderName = provider.Result.ProviderName,
                IntegratorType = (Enums.IntegratorType)provider.Result.IntegratorType,
                providerStatus = (RowStatus)provider.Result.StatusId,
                RemoteId = provider.Result.RemoteId,
                Source = new Providers.Source(),
                ProviderSettings = (provider.Result.ProviderSettings ?? new List<ProviderSetting>()).Select(s => new Providers.Setting
                {
                    UniqueId = new UniqueKey(s.UniqueId ?? ""), SettingName = s.SettingName, SettingValue = s.SettingValue, SettingType = (Enums.SettingType)s.SettingTypeId,
                    SettingSubType = s.SettingSubTypeId, IsInput = s.IsInput, EncryptDecryptType = (Enums.EncryptDecryptType)s.EncryptDecryptTypeId, RemoteId = s.RemoteId
                }).ToList(),
                Services = new List<Providers.Service>()
            };
            // Maps each service id to its UniqueId, so that links between services export as
            // unique keys instead of database ids. Only services of this provider can be resolved
            // this way. Example: ParentServiceId "4,9,x", where only 4 belongs to the provider,
            // exports one parent key. The unmatched 9 and the unparsable "x" are dropped.
            // ResponseServiceUniqueId is null when the id is 0 or belongs to another provider.
            var byId = services.Result.ToDictionary(s => s.ServiceId, s => s.UniqueId);
            foreach (var s in services.Result)
            {
                var service = new Providers.Service
                {
                    ServiceName = s.ServiceName, ServiceCode = s.ServiceCode, ServiceUniqueId = new UniqueKey(s.UniqueId ?? ""), MethodType = (RestSharp.Method)s.MethodTypeId,
                    ServiceType = (Enums.ServiceType)s.ServiceTypeId, IsCustomJson = s.IsCustomJson, Url = s.Url, IsPagination = s.IsPagination, PageIndex = s.PageIndex, RemoteId = s.RemoteId,
                    ParentUniqueKeys = (s.ParentServiceId ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(id => long.TryParse(id, out long pid) && byId.ContainsKey(pid) ? byId[pid] : null).Where(u => u != null).ToList(),
                    ResponseServiceUniqueId = s.ResponseServiceId != 0 && byId.ContainsKey(s.ResponseServiceId) ? new UniqueKey(byId[s.ResponseServiceId]) : null,
                    ServiceSettings = (s.ServiceSettings ?? new List<ServiceSetting>()).Select(x => new Providers.Setting
                    {
                        UniqueId = new UniqueKey(x.UniqueId ?? ""), SettingName = x.SettingName, SettingValue = x.SettingValue, SettingType = (Enums.SettingType)x.SettingTypeId,
                        SettingSubType = x.SettingSubTypeId, IsInput = x.IsInput, EncryptDecryptType = (Enums.EncryptDecryptType)x.EncryptDecryptTypeId
                    }).ToList(),
                    ServiceResponses = (s.ServiceResponses ?? new List<ServiceResponse>()).Select(x => new Providers.ServiceResponse
                    {
                        UniqueId = new UniqueKey(x.UniqueId ?? ""), ResponseStatus = (ResponseStatus)x.ResponseStatusId, ResponseMessage = x.ResponseMessage,
                        PropertyName = x.PropertyName, PropertyValue = x.PropertyValue, ResponseServiceId = x.ResponseServiceId, Duration = x.Duration
                    }).ToList()
                };
                // Services are added in the order GetServicesByProviderIdAsync returned them.
                definition.Services.Add(service);
            }
            // The definition is wrapped as a success response for the caller to serialize.
            return SelectResponse<Providers.Provider>.CreateSuccessResponse("Success", definition);
        }

        /// <summary>
        /// Imports a provider definition (JSON, as ExportAsync gives it) from an uploaded file.
        /// </summary>
        public async Task<ActionResponse<string>> ImportProviderAsync(ActionRequest request, Core.Helpers.Files.Infos.File FilePath)
        {
            // The whole file is read into memory; empty or whitespace-only content is refused
            // before parsing.
            string text = await File.ReadAllTextAsync(FilePath.FullName);
            if (string.IsNullOrWhiteSpace(text)) return ActionResponse<string>.CreateErrorResponse("1", "Please try again");
            // Deserialized with Newtonsoft.Json into the same Providers.Provider type that
            // ExportAsync builds.
            var definition = Newtonsoft.Json.JsonConvert.DeserializeObject<Providers.Provider>(text);
            var result = await ImportAsync(request, false, definition);
            // On success the result is the imported provider's name; on failure ImportAsync's code
            // and message are passed on.
            return result.Status == ResponseStatus.Success ? ActionResponse<string>.CreateSuccessResponse(result.Message, definition.ProviderName) : ActionResponse<string>.CreateErrorResponse(result.Code, result.Message);
        }

        #endregion

        #region Run steps

        /// <summary>
        /// Runs the service: HTTP through ExecuteAsync; a result that is not an ActionResponse
        /// comes back as the success result.
        /// </summary>
        public async Task<ActionResponse> BuildServiceRequestAsync(ActionRequest request, ExecuteService obj)
        {
            // Settings the caller supplied take precedence. Otherwise the service's own settings
            // are used, or an empty list. Provider settings are loaded only when absent and a
            // ServiceInfo is present.
            if (obj.ServiceSettings == null) obj.ServiceSettings = obj.ServiceInfo?.ServiceSettings ?? new List<ServiceSetting>();
            if (obj.ProviderSettings == null && obj.ServiceInfo != null)
                obj.ProviderSettings = (await GetProviderSettingsAsync(SelectRequest.FromRequest(request), obj.ServiceInfo.ProviderId)).Result;
            object result = await ExecuteAsync(request, obj);
            // An ActionResponse from ExecuteAsync, failed or not, is returned as it is. Any other
            // value, such as the text "ok", becomes a success response with that value as Result.
            return result as ActionResponse ?? ActionResponse.CreateSuccessResponse("Success", result);
        }

        /// <summary>
        /// Offline (module registry) services run through the provider class the integration
        /// provider row names (CallServiceAsync).
        /// </summary>
        public async Task<dynamic> ExecuteOfflineServiceAsync(ActionRequest request, ExecuteService req)
        {
            // Passes the request straight to CallServiceAsync and returns its result unchanged.
            return await CallServiceAsync(request, req);
        }

        /// <summary>
        /// FTP services: the file at the LocalPath setting (13) is uploaded to the URL (1) plus
        /// RemotePath (12), with the provider's user name and password settings.
        /// </summary>
        public async Task<ActionResponse> ExecuteFTPRequestAsync(ActionRequest request, ExecuteService obj)
        {
            // The request's settings come before the service's own, so Value takes a
            // caller-supplied setting first. After that it falls back to provider settings of the
            // same type id.
            var settings = (obj.ServiceSettings ?? new List<ServiceSetting>()).Concat(obj.ServiceInfo?.ServiceSettings ?? new List<ServiceSetting>()).ToList();
            var providerSettings = obj.ProviderSettings ?? new List<ProviderSetting>();
            string Value(int typeId) => settings.Where(s => s.SettingTypeId == typeId).Select(s => s.SettingValue).FirstOrDefault()
                ?? providerSettings.Where(s => s.SettingTypeId == typeId).Select(s => s.SettingValue).FirstOrDefault();
            // Credentials are matched by name, ignoring case, and only among provider settings.
            string Named(string name) => providerSettings.Where(s => string.Equals(s.SettingName, name, StringComparison.OrdinalIgnoreCase)).Select(s => s.SettingValue).FirstOrDefault();
            string url = (Value(1) ?? obj.ServiceInfo?.Url ?? "").TrimEnd('/') + "/" + (Value(12) ?? "").Trim('/');
            string localPath = Value(13);
            // The local file must exist on this machine's disk, or nothing is sent.
            if (string.IsNullOrEmpty(localPath) || !File.Exists(localPath)) return ActionResponse.CreateErrorResponse("417", "Local file not found");
            await _uploadFile(url.TrimEnd('/') + "/" + Path.GetFileName(localPath), localPath, Named("username"), Named("password"), obj.ServiceInfo?.EnableSSL ?? false);
            // The returned url is the target folder, without the file name.
            return ActionResponse.CreateSuccessResponse("File uploaded", url);
        }

        /// <summary>
        /// The whole file is read into memory and written to the request stream. Awaiting
        /// GetResponseAsync makes the call wait for the server's reply to the upload. The empty
        /// using block only disposes that response.
        /// </summary>
        public async Task _uploadFile(string ftpUrl, string localFilePath, string username, string password, bool EnableSSL)
        {
            var ftpRequest = (FtpWebRequest)WebRequest.Create(ftpUrl);
            ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;
            ftpRequest.Credentials = new NetworkCredential(username, password);
            ftpRequest.EnableSsl = EnableSSL;
            byte[] content = await File.ReadAllBytesAsync(localFilePath);
            using (Stream stream = await ftpRequest.GetRequestStreamAsync())
                await stream.WriteAsync(content, 0, content.Length);
            using (var response = (FtpWebResponse)await ftpRequest.GetResponseAsync()) { }
        }

        /// <summary>
        /// Builds the object the mapping template describes: a text value naming a field of the
        /// data takes that field's value (a "{{name}}" form too), other text stays as written;
        /// nested objects and lists are mapped the same way. The result is the JSON text.
        /// </summary>
        public ActionResponse CompareJson(IDictionary<string, dynamic> responseObject, IDictionary<string, dynamic> customObject, IDictionary<string, dynamic> customObject_Dup)
        {
            // A null template returns the data serialized unchanged; null data is an error.
            if (responseObject == null) return ActionResponse.CreateErrorResponse("Error", "No data to map");
            if (customObject == null) return ActionResponse.CreateSuccessResponse("Success", JsonSerializer.Serialize(responseObject));
            try
            {
                // Any exception from mapping or serializing is returned as an error response
                // carrying its message.
                return ActionResponse.CreateSuccessResponse("Success", JsonSerializer.Serialize(MapTemplate(responseObject, customObject)));
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("Error", ex.Message);
            }
        }

        /// <summary>
        /// The order of cases matters. JObject does not match IDictionary&lt;string, object&gt;, so
        /// it is converted to a dictionary and mapped again. JArray is caught before the general
        /// IEnumerable case, and strings are excluded from that case so text is not mapped one
        /// character at a time.
        /// </summary>
        private static object MapTemplate(IDictionary<string, dynamic> data, object template)
        {
            switch (template)
            {
                case IDictionary<string, object> dict:
                    var mapped = new Dictionary<string, object>();
                    foreach (var pair in dict) mapped[pair.Key] = MapTemplate(data, pair.Value);
                    return mapped;
                case Newtonsoft.Json.Linq.JObject jObject:
                    return MapTemplate(data, jObject.ToObject<Dictionary<string, object>>());
                case Newtonsoft.Json.Linq.JArray jArray:
                    return jArray.Select(item => MapTemplate(data, item)).ToList();
                case System.Collections.IEnumerable list when template is not string:
                    return list.Cast<object>().Select(item => MapTemplate(data, item)).ToList();
                case Newtonsoft.Json.Linq.JValue jValue:
                    return MapTemplate(data, jValue.Value);
                case string text:
                    // Example: "{{ city }}" gives the name "city" and "city" gives "city" as well,
                    // so both pick the data field "City" by case-insensitive match. "{{x}}" with
                    // no such field stays "{{x}}" as written. The StartsWith and EndsWith checks
                    // guarantee at least four characters, so Substring cannot fail.
                    string name = text.StartsWith("{{") && text.EndsWith("}}") ? text.Substring(2, text.Length - 4).Trim() : text;
                    var key = data.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
                    // A matched field's value is returned as it is, whatever its type, including
                    // nested objects.
                    return key != null ? (object)data[key] : text;
                default:
                    // Numbers, booleans and null pass through unchanged.
                    return template;
            }
        }

        /// <summary>
        /// Internal execution (DataApi ExecutionTypeId 1): the platform's own data for the call,
        /// read through the service's data API.
        /// </summary>
        private async Task<SelectResponse> ExecuteInternalServiceAsync(ActionRequest request, ExecuteService obj)
        {
            // The caller's Get_Options are used when set. Otherwise options holding only the data
            // API id are built, which then needs DataApiInfo to be non-null.
            var options = obj.Get_Options ?? new Get_ApiOptions() { DataApiId = obj.DataApiInfo.DataApiId };
            return await _dataApiManager.GetAsync(SelectRequest.FromRequest(request), options);
        }

        /// <summary>
        /// Hands the response on to the service's data API: an object is saved as Data, an array
        /// as ListData.
        /// </summary>
        private async Task<ActionResponse> BuildInternalServiceAsync(ActionRequest request, string response, ExecuteService obj)
        {
            // With no data API or an empty response, nothing is saved and the raw response is the
            // result.
            if (obj.DataApiInfo == null || obj.DataApiInfo.DataApiId == 0 || string.IsNullOrWhiteSpace(response))
                return ActionResponse.CreateSuccessResponse("Success", response);
            // Each call sends the data with IsQueue set to true.
            var options = new Set_ApiOptions() { DataApiId = obj.DataApiInfo.DataApiId, IsQueue = true };
            string text = response.Trim();
            // The shape is judged by the first character after trimming. "[...]" fills ListData
            // and "{...}" fills Data. Other text, such as "OK", is returned without calling the
            // data API.
            if (text.StartsWith("[")) options.ListData = JsonHelper.DeserializeJson(text, typeof(List<ExpandoObject>)) as List<ExpandoObject>;
            else if (text.StartsWith("{")) options.Data = JsonHelper.DeserializeJson(text, typeof(ExpandoObject)) as ExpandoObject;
            else return ActionResponse.CreateSuccessResponse("Success", response);
            var result = await _dataApiManager.SetAsync(request, options);
            // When the data API succeeds without a result, the raw response becomes the result.
            if (result.Status == ResponseStatus.Success && result.Result == null) result.Result = response;
            return result;
        }

        /// <summary>
        /// Runs the parent services (comma-separated ids in ParentServiceId) in order and returns
        /// their results, the first failure ending the run.
        /// </summary>
        private async Task<ActionResponse<List<object>>> ExecuteParentServiceAsync(ActionRequest request, ExecuteService obj)
        {
            // One list collects all results and is also given to each parent as ParentResult, so
            // later parents can see earlier outputs. When obj.ParentResult is set, that same list
            // is appended to.
            var results = obj.ParentResult ?? new List<object>();
            // ParentServiceId must be non-null here, and each entry must parse as a long. Example:
            // "4,9" runs 4 then 9; if 4 fails, 9 never runs and its error message is returned.
            foreach (var id in obj.ServiceInfo.ParentServiceId.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                var srequest = SelectRequest.FromRequest(request);
                var parent = await GetServiceAsync(srequest, long.Parse(id));
                if (parent.Result == null) return ActionResponse<List<object>>.CreateErrorResponse("Error", "Parent service " + id + " not found");
                // Each parent runs with its own settings, provider settings and data API, but
                // shares the integrator, log id and result list. DataApiId 0 gives an empty
                // DataApi object.
                var parentObj = new ExecuteService
                {
                    ServiceIntegratorId = obj.ServiceIntegratorId, ServiceInfo = parent.Result, ServiceSettings = parent.Result.ServiceSettings,
                    ServiceIntegratorInfo = obj.ServiceIntegratorInfo, DataApiLogid = obj.DataApiLogid, ParentResult = results, IsInternalService = true,
                    ProviderSettings = (await GetProviderSettingsAsync(SelectRequest.FromRequest(request), parent.Result.ProviderId)).Result,
                    DataApiInfo = parent.Result.DataApiId != 0 ? (await _dataApiManager.GetDataApiAsync(SelectRequest.FromRequest(request), parent.Result.DataApiId)).Result : new DataSources.Infos.DataApi()
                };
                // Parents run through the same BuildServiceRequestAsync path as any service, one
                // after another.
                var result = await BuildServiceRequestAsync(request, parentObj);
                if (result.Status != ResponseStatus.Success) return ActionResponse<List<object>>.CreateErrorResponse("Error", result.Message);
                results.Add(result.Result);
            }
            return ActionResponse<List<object>>.CreateSuccessResponse("Success", results);
        }

        /// <summary>
        /// The response headers as one JSON object, name to value.
        /// </summary>
        private Task<string> HeadersToJsonObjectAsync(IEnumerable<RestSharp.HeaderParameter> headers)
        {
            // A repeated header name keeps its last value; a null value is stored as null.
            var dict = new Dictionary<string, string>();
            foreach (var header in headers ?? Enumerable.Empty<RestSharp.HeaderParameter>())
                dict[header.Name] = header.Value?.ToString();
            // The work is synchronous; the JSON text is wrapped in a completed task.
            return Task.FromResult(JsonSerializer.Serialize(dict));
        }

        /// <summary>
        /// Writes the JSON rows to a file (file type 3: CSV) in the tenant's integration folder
        /// and returns its path.
        /// </summary>
        private async Task<ActionResponse> ConvertJsonToFileAsync(ActionRequest request, string json, int fileType, string name)
        {
            // JSON that does not parse into rows counts as no rows. The columns are the union of
            // all row keys in first-seen order, so a row missing a key gets an empty cell.
            var rows = JsonHelper.DeserializeJson(json, typeof(List<ExpandoObject>)) as List<ExpandoObject> ?? new List<ExpandoObject>();
            var columns = rows.SelectMany(r => ((IDictionary<string, object>)r).Keys).Distinct().ToList();
            // A value containing a comma, quote or newline is wrapped in quotes with quotes
            // doubled: he said "hi" becomes "he said ""hi""".
            string Cell(object v) { var s = v?.ToString() ?? ""; return s.IndexOfAny(new[] { ',', '"', '\n' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s; }
            var lines = new List<string> { string.Join(",", columns.Select(Cell)) };
            lines.AddRange(rows.Select(r => string.Join(",", columns.Select(c => Cell(((IDictionary<string, object>)r).TryGetValue(c, out var v) ? v : null)))));
            // fileType 3 gives the extension csv and any other value json. The name gets a local
            // timestamp down to the second.
            var fileReq = new Core.Helpers.Files.Requests.File
            {
                FilePath = "tenants/Integrations/" + request.Identity.TenantId,
                Data = string.Join("\n", lines),
                FileName = name + "_" + DateTime.Now.ToString("dd.MM.yyyy_HH.mm.ss"),
                FileType = fileType == 3 ? "csv" : "json"
            };
            string path = await DependencyConfig.Resolve<IFileHelper>().SaveFileAsync(fileReq, request.Identity.TenantId);
            // A null path from the file helper is reported as a failed save.
            return path != null ? ActionResponse.CreateSuccessResponse("Success", path) : ActionResponse.CreateErrorResponse("Error", "File could not be saved");
        }

        #endregion
    }
}
