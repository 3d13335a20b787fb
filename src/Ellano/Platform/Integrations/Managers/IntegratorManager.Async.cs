/*
 * Manages integrators, the service integrators that link an integrator to a provider's service,
 * and the stored setting values of each service integrator, and runs integration calls through
 * them. Attribute-marked wrapper methods forward to async methods that AND conditions onto the
 * request's filter and read through the inherited repository helpers. Most saves open a request
 * transaction and commit or roll back only when they started it, which lets
 * SaveDefaultIntegratorAsync run SaveIntegratorAsync and SaveServiceIntegratorAsync inside its own
 * transaction. Every execute entry point builds a Requests.ExecuteService and hands it to
 * ExecuteIntegratorServiceAsync, which loads service data from a cache entry per service
 * integrator and tenant, then either queues the call or logs it and sends it. Status updates,
 * settings saves, settings reset and ClearCache evict that same entry, so the next call reloads
 * from the database.
 */
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Security.Principal;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Requests;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Integrations.Entities;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Tenants.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using System.Text.Json;
using System.Data;
using System.Reflection;
using System.Threading.Tasks;
using Ellano.Platform.Membership;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Integrations.Enums;
using Setting = Ellano.Platform.Integrations.Infos.Setting;
using DataApi = Ellano.Platform.DataSources.Infos.DataApi;
using DataApiLog = Ellano.Platform.DataSources.Requests.DataApiLog;
using SettingType = Ellano.Platform.Integrations.Enums.SettingType;
using RequestType = Ellano.Platform.Data.Enums.RequestType;
using ApiQueueStatus = Ellano.Platform.DataSources.Enums.ApiStatus;
using QueueStatus = Ellano.Platform.Data.RowStatus;

namespace Ellano.Platform.Integrations.Managers
{
    /// <summary>
    /// Relies on BaseManager for _repository, GetSingleAsync, GetListAsync and GetErrorCode. Most
    /// lookups below follow one pattern: read the request's current filter, AND a condition onto
    /// it, write it back, then query. The request object therefore keeps every added condition, and
    /// a later lookup that reuses the same SelectRequest runs with all of them combined. Pass a
    /// fresh SelectRequest when earlier conditions must not apply.
    /// </summary>
    internal class IntegratorManager : BaseManager, IIntegratorManager, IManager
    {
        /// <summary>
        /// Resolved once per instance in the constructor. Several methods declare a local variable
        /// with this same name, which hides the field inside them. As a result, only
        /// ExecuteIntegratorServiceAsync reads this field directly.
        /// </summary>
        private readonly IDataApiManager _dataApiManager;
        /// <summary>
        /// Like _dataApiManager, this field is read directly only by ExecuteIntegratorServiceAsync.
        /// SaveDefaultIntegratorAsync, the settings overlays, GetAllServiceIntegratorsAsync and the
        /// execute entry points each resolve a local copy with the same name.
        /// </summary>
        private readonly IProviderManager _providerManager;

        public IntegratorManager()
        {
            // Both dependencies come from the static DependencyConfig container when the manager
            // is created, not on each call.
            _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
            _providerManager = DependencyConfig.Resolve<IProviderManager>();
        }

        /// <summary>
        /// Forwards unchanged to GetIntegratorAsync. That method ANDs the IntegratorId condition
        /// onto whatever filter the incoming request already carries, so a caller filter that
        /// excludes the row gives an empty Result rather than an error.
        /// </summary>
        [SelectMethod(ApiName = "get integrator", ParamName1 = "integratorid", AppName = "integrations", Description = "get integrator", UniqueName = "ellano_integrations_integrator_getintegrator", MethodName = "getintegratorbyid", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<SelectResponse<Integrator>> GetIntegratorApiAsync(SelectRequest request, long IntegratorId)
        {
            return await GetIntegratorAsync(request, IntegratorId);
        }

        /// <summary>
        /// Forwards to SaveIntegratorAsync. Validation, the transaction and the creation of the
        /// service user for IsUser integrators all happen there, so this wrapper adds no checks of
        /// its own.
        /// </summary>
        [ActionMethod(ApiName = "save integrator", AppName = "integrations", Description = "save integrator", UniqueName = "ellano_integrations_integrator_save", MethodName = "saveintegrator", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<ActionResponse<Integrator>> SaveIntegratorApiAsync(ActionRequest request, Requests.Integrator obj)
        {
            return await SaveIntegratorAsync(request, obj);
        }

        /// <summary>
        /// Forwards to SaveServiceIntegratorAsync. A caller that needs the stored row has to read
        /// it back afterwards, for example through GetServiceIntegratorByIdApiAsync.
        /// </summary>
        [ActionMethod(ApiName = "save service integrator", AppName = "integrations", Description = "save service integrator", UniqueName = "ellano_integrations_serviceprovider_save", MethodName = "saveserviceintegrator", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<ActionResponse<ServiceIntegrator>> SaveServiceIntegratorApiAsync(ActionRequest request, Requests.ServiceIntegrator Obj)
        {
            return await SaveServiceIntegratorAsync(request, Obj);
        }

        /// <summary>
        /// Returns every service integrator of the integrator, whatever its status. The token-based
        /// lookup below, by contrast, also adds a StatusId condition.
        /// </summary>
        [SelectMethod(ApiName = "get service integrators", ParamName1 = "integratorid", AppName = "integrations", Description = "get service integrators", UniqueName = "ellano_integrations_integrator_getserviceintegrators", MethodName = "getserviceintegratorsbyintegratorid", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<SelectResponse<List<ServiceIntegrator>>> GetServiceIntegratorsApiAsync(SelectRequest request, long IntegratorId)
        {
            return await GetServiceIntegratorsAsync(request, IntegratorId);
        }

        /// <summary>
        /// Overload without an id. The list is limited only by the filter the caller's request
        /// already carries, so an unfiltered request returns every service integrator the
        /// repository allows.
        /// </summary>
        [SelectMethod(ApiName = "get getservice integratorslist", AppName = "integrations", Description = "get serviceintegratorslist", UniqueName = "ellano_integrations_integrator_getserviceintegratorslist", MethodName = "getserviceintegratorslist", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<SelectResponse<List<ServiceIntegrator>>> GetServiceIntegratorsApiAsync(SelectRequest request)
        {
            return await GetServiceIntegratorsAsync(request);
        }

        /// <summary>
        /// Forwards to GetServiceIntegratorsByTokenAsync. An empty, null or unknown token yields an
        /// empty response, not an error, so callers have to check Result themselves.
        /// </summary>
        [SelectMethod(ApiName = "get integrator", ParamName1 = "token", AppName = "integrations", Description = "get integrator", UniqueName = "ellano_integrations_integrator_getserviceintegratorsbytoken", MethodName = "getserviceintegratorsbytoken", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<SelectResponse<List<ServiceIntegrator>>> GetServiceIntegratorsByTokenApiAsync(SelectRequest request, string Token)
        {
            return await GetServiceIntegratorsByTokenAsync(request, Token);
        }

        /// <summary>
        /// Forwards to UpdateSessionAsync. After a success the integrator's AuthToken holds a new
        /// value, so a lookup by the previous token, such as GetServiceIntegratorsByTokenAsync, no
        /// longer finds the integrator.
        /// </summary>
        [ActionMethod(ApiName = "Update Session", AppName = "integrations", Description = "save integrator", UniqueName = "ellano_integrations_integrator_updatesession", MethodName = "updatesession", ModuleName = "integrator", PackageName = "ellano", ParamName1 = "id", EnableLog = true)]
        public async Task<ActionResponse> UpdateSessionApiAsync(ActionRequest request, long IntegratorId)
        {
            return await UpdateSessionAsync(request, IntegratorId);
        }

        /// <summary>
        /// The status is cast to int and stored as statusid. The service integrator's cache entry
        /// is evicted only when the save succeeds, so a failed update leaves the cached service
        /// data in place.
        /// </summary>
        [ActionMethod(ApiName = "Update Service Integrator Status", AppName = "integrations", Description = "Update Service Integrator Status", UniqueName = "ellano_integrations_provider_updateserviceintegratorstatus", MethodName = "updateserviceintegratorstatus", ModuleName = "integrator", PackageName = "ellano", ParamName1 = "serviceintegratorid", ParamName2 = "statusid")]
        public async Task<ActionResponse> UpdateServiceIntegratorStatusApiAsync(ActionRequest request, long serviceintegratorid, RowStatus installedstatusid)
        {
            return await UpdateServiceIntegratorStatusAsync(request, serviceintegratorid, installedstatusid);
        }

        /// <summary>
        /// Forwards to UpdateServiceIntegratorAsync. That method changes only IsUpdate,
        /// DisplayText, LastSyncDate, ToDate and IsTodate on an existing row, and returns the row
        /// as read back after the save.
        /// </summary>
        [ActionMethod(ApiName = "Update Service Integrator Status", AppName = "integrations", Description = "Update Service Integrator Status", UniqueName = "ellano_integrations_provider_updateserviceintegrator", MethodName = "updateserviceintegrator", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<ActionResponse<ServiceIntegrator>> UpdateServiceIntegratorApiAsync(ActionRequest request, Requests.ServiceIntegrator obj)
        {
            return await UpdateServiceIntegratorAsync(request, obj);
        }

        /// <summary>
        /// Returns 417 when nothing is cached for this id in the caller's tenant.
        /// </summary>
        [ActionMethod(ApiName = "Clear Cache", AppName = "integrations", Description = "To Clear Cache Item", UniqueName = "ellano_integrations_provider_clearcache", MethodName = "clearcache", ModuleName = "integrator", PackageName = "ellano", ParamName1 = "ServiceIntegratorId")]
        public ActionResponse ClearCache(ActionRequest request, long ServiceIntegratorId)
        {
            ICacheHelper cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            // The key combines the service integrator id as text, the shared CacheUniqueKey and
            // the caller's tenant. Id 42 in tenant 3 and id 42 in tenant 5 are therefore separate
            // entries, and only the caller's tenant entry is touched.
            var key = new CacheKey() { Id = ServiceIntegratorId.ToString(), UniqueKey = Resources.Variables.CacheUniqueKey, TenantId = request.Identity.TenantId };
            // Only an entry that exists is removed. Two calls in a row for the same id therefore
            // give success and then the 417 error, unless an execute call has refilled the cache
            // in between.
            if (cacheHelper.IsInCache(key))
            {
                cacheHelper.Remove(key);
                return ActionResponse.CreateSuccessResponse("Success");
            }
            return ActionResponse.CreateErrorResponse("417", "Not Found");
        }

        /// <summary>
        /// fromDate and toDate bound the created date of the queue rows counted for each service
        /// integrator. They do not filter the service integrators themselves.
        /// </summary>
        [SelectMethod(ApiName = "get service integrators", AppName = "integrations", Description = "get service integrators", UniqueName = "ellano_integrations_integrator_getallserviceintegrators", MethodName = "getserviceintegrators", ModuleName = "integrator", PackageName = "ellano", ParamName1 = "plantCode", ParamName2 = "fromdate", ParamName3 = "todate")]
        public async Task<SelectResponse> GetAllServiceIntegratorsApiAsync(SelectRequest request, string plantCode, DateTime fromDate, DateTime toDate)
        {
            return await GetAllServiceIntegratorsAsync(request, plantCode, fromDate, toDate);
        }

        /// <summary>
        /// ServiceIntegratorAutoCompleteAsync extends the filter of srequest in place, so the
        /// conditions it adds stay on this request object after the call returns.
        /// </summary>
        [SelectMethod(ApiName = "Get Service Integrators Autocomplete", AppName = "integrations", Description = "To Get service Integrators", UniqueName = "ellano_integrations_provider_getserviceintegratorautocomplete", MethodName = "servicintegratorautocomplete", ModuleName = "integrator", PackageName = "ellano", ParamName1 = "integratorid", ParamName2 = "term", ParamName3 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> ServiceIntegratorAutoCompleteApiAsync(SelectRequest srequest, long IntegratorId, string term, string authtoken)
        {
            return await ServiceIntegratorAutoCompleteAsync(srequest, IntegratorId, term, authtoken);
        }

        /// <summary>
        /// Applies the same ServiceIntegratorId condition as
        /// GetServiceIntegratorAsync(SelectRequest, long), so the two return the same row for the
        /// same request.
        /// </summary>
        [SelectMethod(ApiName = "get service integrator by serviceintegratorid", ParamName1 = "serviceintegratorid", AppName = "integrations", Description = "get service integrator by serviceintegratorid", UniqueName = "ellano_integrations_integrator_getserviceintegratorbyid", MethodName = "getServiceIntegratorbyid", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<SelectResponse<ServiceIntegrator>> GetServiceIntegratorByIdApiAsync(SelectRequest request, long ServiceIntegratorId)
        {
            return await GetServiceIntegratorByIdAsync(request, ServiceIntegratorId);
        }
        #region Integrator
        /// <summary>
        /// IntegratorId is ANDed onto the request's filter. SaveIntegratorAsync,
        /// SaveServiceIntegratorAsync and UpdateSessionAsync rely on this lookup, and with a caller
        /// filter that excludes the row the Result comes back null.
        /// </summary>
        public async Task<SelectResponse<Integrator>> GetIntegratorAsync(SelectRequest request, long IntegratorId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(Integrator.Property.IntegratorId.ToString(), IntegratorId);
            request.Filter(filter);
            return await GetSingleAsync<Integrator>(request);
        }

        /// <summary>
        /// Matches the name exactly. If several integrators share the name, GetSingleAsync decides
        /// which single row comes back.
        /// </summary>
        public async Task<SelectResponse<Integrator>> GetIntegratorAsync(SelectRequest request, string IntegratorName)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(Integrator.Property.IntegratorName.ToString(), IntegratorName);
            request.Filter(filter);
            return await GetSingleAsync<Integrator>(request);
        }

        /// <summary>
        /// Adds no condition of its own. ExecuteIntegratorServiceAsync uses this list to compare
        /// integrator names with the caller's identity name before it allows a shared service
        /// integrator.
        /// </summary>
        public async Task<SelectResponse<List<Integrator>>> GetIntegratorsAsync(SelectRequest request)
        {
            return await GetListAsync<Integrator>(request);
        }

        /// <summary>
        /// Matches AuthToken exactly. Integrators saved without IsUser store an empty AuthToken, so
        /// an empty token would match all of them. GetServiceIntegratorsByTokenAsync returns before
        /// calling this when the token is empty.
        /// </summary>
        public async Task<SelectResponse<Integrator>> GetIntegratorByTokenAsync(SelectRequest request, string Token)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(Integrator.Property.AuthToken.ToString(), Token);
            request.Filter(filter);
            return await GetSingleAsync<Integrator>(request);
        }

        /// <summary>
        /// Returns an empty response when no integrator has this token. Otherwise it returns only
        /// the integrator's service integrators whose StatusId is 2.
        /// </summary>
        public async Task<SelectResponse<List<ServiceIntegrator>>> GetServiceIntegratorsByTokenAsync(SelectRequest request, string Token)
        {
            // Starts as a new, unfilled response. It is returned as is when the token is empty or
            // matches no integrator, so those two cases look the same to the caller.
            SelectResponse<List<ServiceIntegrator>> serviceIntegratorInfo= new SelectResponse<List<ServiceIntegrator>>();
            if (string.IsNullOrEmpty(Token)) return serviceIntegratorInfo;
            SelectResponse<Integrator> integratorInfo = await GetIntegratorByTokenAsync(request, Token);
            // An unknown token is not treated as an error. Only a matched integrator leads to the
            // service integrator query.
            if (integratorInfo.Result != null)
            {
                serviceIntegratorInfo =await GetServiceIntegratorsByIntegratorTypeAsync(request, integratorInfo.Result.IntegratorId);
            }
            return serviceIntegratorInfo;
        }

        /// <summary>
        /// Matches UniqueId exactly. SaveDefaultIntegratorAsync calls it with a fixed UniqueId to
        /// find the one shared default integrator.
        /// </summary>
        public async Task<SelectResponse<Integrator>> GetIntegratorByUniqueIdAsync(SelectRequest request, string UniqueId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(Integrator.Property.UniqueId.ToString(), UniqueId);
            request.Filter(filter);
            return await GetSingleAsync<Integrator>(request);
        }

        /// <summary>
        /// Lookup by the service integrator's primary id. The settings overlays,
        /// UpdateServiceIntegratorAsync, the execute entry points and ExecuteIntegratorServiceAsync
        /// all resolve the service integrator through here.
        /// </summary>
        public async Task<SelectResponse<ServiceIntegrator>> GetServiceIntegratorAsync(SelectRequest request, long Id)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(ServiceIntegrator.Property.ServiceIntegratorId.ToString(), Id);
            request.Filter(filter);
            return await GetSingleAsync<ServiceIntegrator>(request);
        }

        /// <summary>
        /// Returns the provider's service integrators whichever integrator owns them.
        /// SaveDefaultIntegratorAsync uses it to find services that are already covered.
        /// </summary>
        public async Task<SelectResponse<List<ServiceIntegrator>>> GetServiceIntegratorsByProviderAsync(SelectRequest request, long ProviderId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(ServiceIntegrator.Property.ProviderId.ToString(), ProviderId);
            request.Filter(filter);
            return await GetListAsync<ServiceIntegrator>(request);
        }

        /// <summary>
        /// Despite the name, the filter is on IntegratorId, not on any integrator type column, plus
        /// a fixed StatusId of 2.
        /// </summary>
        public async Task<SelectResponse<List<ServiceIntegrator>>> GetServiceIntegratorsByIntegratorTypeAsync(SelectRequest request, long IntegratorId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(ServiceIntegrator.Property.IntegratorId.ToString(), IntegratorId);
            filter &= Exp.Eq(ServiceIntegrator.Property.StatusId.ToString(), 2);
            request.Filter(filter);
            return await GetListAsync<ServiceIntegrator>(request);
        }

        /// <summary>
        /// List lookup by ServiceCode with no IsUpdate condition. ExecuteIntegratorServiceAsync
        /// picks one row from this list itself, preferring a row bound to the calling user.
        /// </summary>
        public async Task<SelectResponse<List<ServiceIntegrator>>> GetServiceIntegratorsAsync(SelectRequest request, string ServiceCode)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(ServiceIntegrator.Property.ServiceCode.ToString(), ServiceCode);
            request.Filter(filter);
            return await GetListAsync<ServiceIntegrator>(request);
        }

        /// <summary>
        /// Chosen over the long overload whenever the second argument is a string.
        /// GetDataApisbyCodeAsync and ExecuteRequestByServiceCodeAsync resolve their codes here, so
        /// rows with IsUpdate set are out of reach for them.
        /// </summary>
        public async Task<SelectResponse<ServiceIntegrator>> GetServiceIntegratorAsync(SelectRequest request, string ServiceCode)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(ServiceIntegrator.Property.ServiceCode.ToString(), ServiceCode);
            // Only rows with IsUpdate false are matched, and the first match is returned.
            filter &= Exp.Eq(ServiceIntegrator.Property.IsUpdate.ToString(), false);
            request.Filter(filter);
            return await GetSingleAsync<ServiceIntegrator>(request);
        }

        /// <summary>
        /// Same ServiceCode match as the overload above but without the IsUpdate condition, so rows
        /// with IsUpdate set can be returned too. ExcuteServiceRequestAsync with a code and an
        /// ExpandoObject uses it.
        /// </summary>
        public async Task<SelectResponse<ServiceIntegrator>> GetServiceIntegratorbyCodeAsync(SelectRequest request, string ServiceIntegratorCode)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(ServiceIntegrator.Property.ServiceCode.ToString(), ServiceIntegratorCode);
            request.Filter(filter);
            return await GetSingleAsync<ServiceIntegrator>(request);
        }

        /// <summary>
        /// Returns all service integrators of one integrator, with no status or IsUpdate condition.
        /// </summary>
        public async Task<SelectResponse<List<ServiceIntegrator>>> GetServiceIntegratorsAsync(SelectRequest request, long IntegratorId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(ServiceIntegrator.Property.IntegratorId.ToString(), IntegratorId);
            request.Filter(filter);
            return await GetListAsync<ServiceIntegrator>(request);
        }

        /// <summary>
        /// Reads the filter and writes it back unchanged, so the query runs with exactly the
        /// conditions the caller placed on the request. ServiceIntegratorAutoCompleteAsync relies
        /// on this to pass its own conditions through.
        /// </summary>
        public async Task<SelectResponse<List<ServiceIntegrator>>> GetServiceIntegratorsAsync(SelectRequest request)
        {
            var filter = request.Filter();
            request.Filter(filter);
            return await GetListAsync<ServiceIntegrator>(request);
        }

        /// <summary>
        /// Saves an integrator. For a new integrator with IsUser set, it also creates a membership
        /// user, a common user and a user-tenant link. Each failure rolls back only if the
        /// transaction was started here, so a transaction owned by the caller is left for the
        /// caller to end.
        /// </summary>
        public async Task<ActionResponse<Integrator>> SaveIntegratorAsync(ActionRequest request, Requests.Integrator obj)
        {

            // A request without an identity is refused before any work, because later steps read
            // TenantId from it.
            AppIdentity identity = request.Identity;
            if (identity == null)
            {
                return ActionResponse<Integrator>.CreateErrorResponse(ErrorCodes.InvalidToken, AppMessages.InvalidToken);
            }

            // Resolved per call. All three are used only on the IsUser paths below.
            ICommonManager _commonManager = DependencyConfig.Resolve<ICommonManager>();
            IUserManager _userManager = DependencyConfig.Resolve<IUserManager>();
            IMembershipManager _membershipManager = DependencyConfig.Resolve<IMembershipManager>();
            // Validation runs before the transaction opens. A failed validation therefore starts
            // nothing and returns code 1 with the validator's message.
            var validateResult = await obj.ValidateAsync(request);
            if (validateResult.Status == ResponseStatus.Failed)
            {
                return new ActionResponse<Integrator>() { Code = "1", Message = validateResult.Message, Status = ResponseStatus.Failed };
            }

            // Each early return below first rolls back, when StartedLocal is set, and then leaves
            // the using block.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                // srequest carries the caller's identity and is used for every read of the
                // integrator table in this method. Reads that reuse it keep the conditions added
                // by earlier reads.
                SelectRequest srequest = SelectRequest.FromRequest(request);
                var ellanoId = string.Empty;
                var staticSession = string.Empty;
                // userId and staticSession stay at 0 and empty unless an IsUser path fills them.
                // Both are written to the entity below on every save, whichever path ran.
                long userId = 0;
                // Calls to the common user store use an identity with an empty name and tenant 0.
                // They do not use the caller's identity.
                var newidentity = new AppIdentity("", 0) { };
                
                // arequest and cmnSrequest carry only the blank identity. They are used for the
                // common user saves and lookups and for the user-tenant link, while the membership
                // user calls use the caller's request.
                ActionRequest arequest = new ActionRequest() { Identity = newidentity };
                SelectRequest cmnSrequest = SelectRequest.FromRequest(arequest);

                IntegratorEntity entity;
                // IntegratorId 0 means create. Any other value loads the stored row and updates
                // it.
                if (obj.IntegratorId == 0)
                {
                    entity = new IntegratorEntity();
                    // Marks the entity for insert when SaveAsync runs below.
                    entity.__IsNewEntity = true;
                    // Users are created only here, when a new integrator is created. Setting
                    // IsUser on an existing integrator creates no users: that path copies UserId
                    // and AuthToken from the stored row instead.
                    if (obj.IsUser)
                    {
                        // The static session becomes the integrator's AuthToken.
                        // GetServiceIntegratorsByTokenAsync finds the integrator by this token.
                        staticSession = Guid.NewGuid().ToString().Replace("-", "");
                        // Guid.NewGuid().ToString() gives 36 characters. Removing the four hyphens
                        // leaves 32 hex characters. ellanoId ties together the membership user,
                        // the common user and the user-tenant row created below.
                        ellanoId = Guid.NewGuid().ToString().Replace("-", "");

                        // The email is random so each service user is unique, and no mailbox is
                        // involved.
                        var userRequest = new Membership.Requests.User() { Cin = "", UserName = obj.IntegratorName, EmailAddress = Guid.NewGuid().ToString().Replace("-", "") + "@integrations.example", EllanoId = ellanoId, DefaultTenantId = request.Identity.TenantId };
                        // The membership user is saved with the caller's request and identity. The
                        // two common-store saves that follow use arequest.
                        var userResult = await _membershipManager.SaveUserAsync(request, userRequest);

                        if (userResult.Status == ResponseStatus.Failed)
                        {
                            if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                            return ActionResponse<Integrator>.CreateErrorResponse(userResult.Code, userResult.Message);
                        }
                        // A successful membership save with a null Result skips the common user
                        // and the user-tenant link. userId then stays 0, while the new session is
                        // still saved as the integrator's AuthToken.
                        if (userResult.Result != null)
                        {
                            userId = userResult.Result.UserId;

                            // The common user's UserName is ellanoId, not the integrator name. Its
                            // StaticSession is the same value that becomes the integrator's
                            // AuthToken, which is what lets the token identify this user.
                            var userReq = new Common.Requests.User("", ellanoId, "<SERVICE_USER_PASSWORD>", request.Identity.TenantId) { FirstName = obj.IntegratorName, Email = userResult.Result.EmailAddress, EmailConfirmed = true, UserName = ellanoId, StaticSession = staticSession, UserId = userId, TenantId = request.Identity.TenantId, ContactNumber = null };
                            var userRes = await _userManager.SaveUserAsync(arequest, userReq);
                            if (userRes.Status == ResponseStatus.Failed)
                            {
                                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                                return ActionResponse<Integrator>.CreateErrorResponse(userRes.Code, userRes.Message);
                            }                            
                            // Links the new ellanoId to the caller's tenant and marks that tenant
                            // as the user's default.
                            var usertenantreq = new Common.Requests.UserTenant() { EllanoId = ellanoId, TenantId = request.Identity.TenantId, StatusId = 1, IsDefault = true };
                            var usertenant = await _commonManager.SaveUserTenantAsync(arequest, usertenantreq);
                            if (usertenant.Status == ResponseStatus.Failed)
                            {
                                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                                return ActionResponse<Integrator>.CreateErrorResponse(usertenant.Code, usertenant.Message);
                            }
                        }
                    }

                }
                else
                {
                    entity = await _repository.GetAsync<IntegratorEntity>(srequest, obj.IntegratorId);
                    if (obj.IsUser)
                    {
                        userId = entity.UserId;
                        staticSession = entity.AuthToken;
                        // A rename is copied into both user stores so their names match the
                        // integrator name.
                        if (entity.IntegratorName != obj.IntegratorName)
                        {
                            // Both user stores are updated only on a rename, and names are
                            // compared with exact, case-sensitive equality, so a change in letter
                            // case alone counts as a rename. The membership user is read under the
                            // caller's identity.
                            var ssrequest = SelectRequest.FromRequest(request);
                            SelectResponse<Integrator> integratorInfo = await GetIntegratorAsync(srequest, obj.IntegratorId);
                            SelectResponse<Membership.Infos.User> userInfo = await _membershipManager.GetUserAsync(ssrequest, userId);
                            // The membership user is rebuilt from its stored email and EllanoId.
                            // UserName becomes the new integrator name, Cin is cleared and
                            // DefaultTenantId is set to the caller's tenant.
                            var userRequest = new Membership.Requests.User() { UserId = userInfo.Result.UserId, Cin = "", UserName = obj.IntegratorName, EmailAddress = userInfo.Result.EmailAddress, EllanoId = userInfo.Result.EllanoId, DefaultTenantId = request.Identity.TenantId };
                            var userResult = await _membershipManager.SaveUserAsync(request, userRequest);
                            if (userResult.Status == ResponseStatus.Failed)
                            {
                                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                                return ActionResponse<Integrator>.CreateErrorResponse("1", "UserName Not Updated");
                            }

                            // The common user is found by EllanoId through the blank-identity
                            // request, the same identity used when it was created.
                            SelectResponse<Common.Infos.User> cmnUserInfo = await _userManager.GetUserAsync(cmnSrequest, userInfo.Result.EllanoId);
                            

                            // Only FirstName takes the new name. UserName, Email, StaticSession
                            // and UserId are copied from the stored common user, and the password
                            // argument is empty.
                            var userReq = new Common.Requests.User("", cmnUserInfo.Result.UserName, "", request.Identity.TenantId) { FirstName = obj.IntegratorName, Email = cmnUserInfo.Result.Email, EmailConfirmed = true, UserName = cmnUserInfo.Result.UserName, StaticSession = cmnUserInfo.Result.StaticSession, UserId = cmnUserInfo.Result.UserId, TenantId = request.Identity.TenantId };
                            var userRes = await _userManager.SaveUserAsync(arequest, userReq);
                        }
                    }

                }

                // These assignments run on create and on update, so an update must send every
                // value again. For example, an update request with a null Description overwrites
                // the stored description with null.
                entity.IntegratorName = obj.IntegratorName;
                entity.ProviderIds = obj.ProviderIds;
                entity.IntegratorType = obj.IntegratorType;
                // For integrators without IsUser, staticSession stays empty, so AuthToken is
                // always saved as an empty string.
                entity.AuthToken = staticSession;
                // IntegratorstatusId is set to true on every save, so saving an integrator whose
                // flag was false turns it back on.
                entity.IntegratorstatusId = true;
                entity.tenantid = request.Identity.TenantId;
                entity.Description = obj.Description;
                entity.IntegratorReferenceId = obj.IntegratorReferenceId;
                entity.ProviderIds = obj.ProviderIds;
                entity.UniqueId = obj.UniqueId;
                // For a save without IsUser, userId is still 0 here, so an update without IsUser
                // also sets the stored UserId to 0.
                entity.UserId = userId;
                entity.IsUser = obj.IsUser;
                var integratorResult = await _repository.SaveAsync<IntegratorEntity>(request, entity);

                // An __Id of 0 after saving is treated as failure.
                if (integratorResult.Result.__Id == 0)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<Integrator>.CreateErrorResponse("1", "Integrator could not be saved");
                }
                // The integrator is read back before the commit so the response holds the stored
                // values, including the new id. This read reuses srequest, which keeps any
                // condition added by earlier reads in this method.
                SelectResponse<Integrator> intInfo = await GetIntegratorAsync(srequest, integratorResult.Result.__Id);
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse<Integrator>.CreateSuccessResponse("Integrator saved successfully", intInfo.Result);
            }
        }

        /// <summary>
        /// Makes sure one shared default integrator exists with its fixed UniqueId and is linked to
        /// ProviderId. It then creates service integrators for every service of that provider that
        /// has none yet.
        /// </summary>
        public async Task<ActionResponse<Integrator>> SaveDefaultIntegratorAsync(ActionRequest request, long ProviderId)
        {
            // This local hides the _providerManager field for the rest of the method.
            IProviderManager _providerManager = DependencyConfig.Resolve<IProviderManager>();
            var srequest = SelectRequest.FromRequest(request);
            // Stays 0 when no default integrator exists, which makes SaveIntegratorAsync create
            // one.
            long integratorId = 0;            
            // Stays true when no default integrator exists or when ProviderId is not yet in its
            // list. Only in those cases is the integrator saved.
            bool isUpdate = true;
            // Starts as the single id, for example "9". That is the whole list when the default
            // integrator is created.
            String providerIds=ProviderId.ToString();
            String uniqueId= "Ellano_Integrations_Integrator_DefaultIntegrator";
            var integratorInfo = await GetIntegratorByUniqueIdAsync(srequest, uniqueId);
            if (integratorInfo.Result != null)
            {
                integratorId = integratorInfo.Result.IntegratorId;
                // ProviderIds is a comma-separated list. For example, "3,7" with provider 9
                // becomes "3,7,9". If the id is already listed, nothing is saved.
                if (integratorInfo.Result.ProviderIds.Split(',').ToList().Contains(ProviderId.ToString()))
                    isUpdate = false;
                else
                    providerIds = (integratorInfo.Result.ProviderIds+","+ProviderId.ToString());
            }

            // Pre-filled with the existing integrator, or with a null Result when none exists. The
            // path that saves nothing still returns the current integrator this way.
            ActionResponse<Integrator> integratorRes = ActionResponse<Integrator>.CreateSuccessResponse("Success", integratorInfo.Result);

            using (var requestTrans = await request.BeginTransactionAsync())
            {
                if (isUpdate)
                {
                
                    // IsUser false means no users are created and AuthToken is saved empty. The
                    // integrator is saved under a fixed name and the fixed UniqueId, so later
                    // calls find it again.
                    var integratorReq = new Requests.Integrator() { IntegratorId = integratorId, IntegratorName = "Default Integrator", UniqueId = uniqueId, IsUser=false, ProviderIds = providerIds };
                    integratorRes = await SaveIntegratorAsync(request, integratorReq);

                    if (integratorRes.Status == ResponseStatus.Failed)
                    {  
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<Integrator>.CreateErrorResponse("417", "Integrator User Failed");
                    }
                    // On create this replaces 0 with the new id, so the service integrators
                    // created below attach to the new integrator.
                    integratorId = integratorRes.Result.IntegratorId;
                }

                SelectResponse<List<ServiceIntegrator>> serviceIntegratorsInfo = await GetServiceIntegratorsByProviderAsync(srequest, ProviderId);

                // Lists every service of the provider. Each one that has no service integrator yet
                // gets one below.
                SelectResponse<List<Service>> servicesInfo = await _providerManager.GetServicesByProviderIdAsync(srequest, ProviderId);

                // Services are skipped if they already have any service integrator for this
                // provider, whichever integrator owns it.
                HashSet<long> serviceIntegratorIds = new HashSet<long>(serviceIntegratorsInfo.Result.Select(p=>p.ServiceId));
                // Example: the provider has services 10, 11 and 12, and only 11 already has a
                // service integrator. That leaves 10 and 12 to create.
                List<Service> serviceIds = servicesInfo.Result.Where(a=>!serviceIntegratorIds.Contains(a.ServiceId)).ToList();

                foreach (var service in serviceIds)
                {
                    // DisplayText joins a fixed prefix, the provider name and the service name
                    // with underscores. For example, provider Shop and service Orders give
                    // DefaultIntegrator_Shop_Orders.
                    var serviceIntegratorReq = new Requests.ServiceIntegrator() { ServiceId = service.ServiceId, IntegratorId = integratorId, DisplayText = "DefaultIntegrator_"+service.ProviderName+ "_" + service.ServiceName };
                    // The first failed save ends the loop with that save's code and message. Rows
                    // saved earlier in the loop are rolled back with it only when this method
                    // started the transaction.
                    var serviceIntegratorRes = await SaveServiceIntegratorAsync(request, serviceIntegratorReq);
                    if (serviceIntegratorRes.Status == ResponseStatus.Failed)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<Integrator>.CreateErrorResponse(serviceIntegratorRes.Code, serviceIntegratorRes.Message);
                    }
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return  ActionResponse<Integrator>.CreateSuccessResponse("Success", integratorRes.Result);

            }
        }

        /// <summary>
        /// Issues a new static session for the integrator's user. The user is saved first and the
        /// integrator AuthToken second. The old session is removed from IdentityRegistry only after
        /// both saves succeed, so the old token keeps working until then.
        /// </summary>
        public async Task<ActionResponse> UpdateSessionAsync(ActionRequest request,long IntegratorId)
        {
            
            // Resolved per call. This method opens no transaction of its own, so the user save and
            // the integrator save below are separate repository calls.
            IUserManager _userManager = DependencyConfig.Resolve<IUserManager>();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // The integrator is read under the caller's identity. The common user is read and
            // saved under a blank identity, as in SaveIntegratorAsync.
            var integratorInfo = await GetIntegratorAsync(srequest, IntegratorId);

            // Kept before any change so the matching IdentityRegistry session can be removed at
            // the end.
            var oldSession = integratorInfo.Result.AuthToken;

            var newidentity = new AppIdentity("", 0) { };
            ActionRequest arequest = new ActionRequest() { Identity = newidentity };
            SelectRequest ssrequest = SelectRequest.FromRequest(arequest);

            // The common user is found through the integrator's EllanoId. When no common user
            // matches, nothing is changed and 417 is returned.
            SelectResponse<Common.Infos.User> cmnUserInfo = await _userManager.GetUserAsync(ssrequest, integratorInfo.Result.EllanoId); ;
            if (cmnUserInfo.Result != null)
            {
                // A new 32-character StaticSession replaces the old one. Name, email, ids and the
                // stored password hash are copied from the stored user.
                var userReq = new Common.Requests.User("", cmnUserInfo.Result.EllanoId, cmnUserInfo.Result.PasswordHash, request.Identity.TenantId) { FirstName = cmnUserInfo.Result.FirstName, Email = cmnUserInfo.Result.Email, EmailConfirmed = true, UserName = cmnUserInfo.Result.EllanoId, StaticSession = Guid.NewGuid().ToString().Replace("-", ""), UserId = cmnUserInfo.Result.UserId, TenantId = request.Identity.TenantId };
                var userResult = await _userManager.SaveUserAsync(arequest, userReq);

                if (userResult.Status == ResponseStatus.Success)
                {
                    IntegratorEntity integratorEntity = await _repository.GetAsync<IntegratorEntity>(srequest, IntegratorId);
                    // The value stored on the integrator is the StaticSession returned by the user
                    // save, not the value generated above, so both stores hold what the user store
                    // returned.
                    integratorEntity.AuthToken = userResult.Result.StaticSession;
                    var updateRes = await _repository.SaveAsync<IntegratorEntity>(request, integratorEntity);

                    if (updateRes.Status == ResponseStatus.Success)
                    {
                        //Remove Cache
                        IdentityRegistry.RemoveIdentitySession(oldSession);
                        return ActionResponse.CreateSuccessResponse("New Session Generated");
                    }
                    else
                        return ActionResponse.CreateErrorResponse("417", "Integrator Session Not Updated");

                }
                else
                    return ActionResponse.CreateErrorResponse("417", "User Session Not Updated");
            }
            else
                return ActionResponse.CreateErrorResponse("417", "User Session Not Updated");
        }
        #endregion

        #region ServiceIntegrator
        /// <summary>
        /// On create, the row starts Active, takes tenant and source from the caller, and copies
        /// UserId from the integrator when the integrator exists.
        /// </summary>
        public async Task<ActionResponse<ServiceIntegrator>> SaveServiceIntegratorAsync(ActionRequest request, Requests.ServiceIntegrator Obj)
        {
            // A failed validation returns code 1 before any lookup or transaction.
            var validateResult = await Obj.ValidateAsync(request);
            if (validateResult.Status == ResponseStatus.Failed)
            {
                return new ActionResponse<ServiceIntegrator>() { Code = "1", Message = validateResult.Message, Status = ResponseStatus.Failed };
            }
            
            var srequest = SelectRequest.FromRequest(request);
            string LastSyncDate = Obj.LastSyncDate;
            ServiceIntegratorEntity entity;
            // ServiceIntegratorId 0 means create. Any other value loads the stored row and updates
            // it.
            if (Obj.ServiceIntegratorId == 0)
            {
                entity = new ServiceIntegratorEntity();

                entity.__IsNewEntity = true;
                entity.tenantid = request.Identity.TenantId;
                entity.statusid = (int)RowStatus.Active;
                entity.sourceid = request.Identity.SourceId;
                // When IntegratorId matches no integrator, the new row is saved without a UserId
                // value set here.
                SelectResponse<Integrator> integratorInfo = await GetIntegratorAsync(srequest, Obj.IntegratorId);
                if (integratorInfo.Result != null)
                {
                    entity.UserId = integratorInfo.Result.UserId;
                }
            }
            else
            {
                // On update, tenant, status, source and UserId keep their stored values. Only the
                // four fields assigned below change.
                entity = await _repository.GetAsync<ServiceIntegratorEntity>(srequest, Obj.ServiceIntegratorId);
            }

            // These four fields are written on create and on update, so an update must send all of
            // them again or they are overwritten.
            entity.IntegratorId = Obj.IntegratorId;
            entity.ServiceId = Obj.ServiceId;
            entity.TimeInterval = Obj.TimeInterval;
            entity.DisplayText = Obj.DisplayText;


            // All reads are done above, so the transaction covers only the single save.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var serviceIntegratorResult = await _repository.SaveAsync<ServiceIntegratorEntity>(request, entity);             
                if (serviceIntegratorResult.Status == ResponseStatus.Failed)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<ServiceIntegrator>.CreateErrorResponse("417", serviceIntegratorResult.Message);
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
            }

            // The saved row is not returned. The success response carries no result.
            return ActionResponse<ServiceIntegrator>.CreateSuccessResponse("Service integrator successfully saved");
        }

        /// <summary>
        /// The cache entry is evicted only after a successful commit, so callers never reload
        /// settings that were rolled back.
        /// </summary>
        public async Task<ActionResponse> UpdateServiceIntegratorStatusAsync(ActionRequest request, long serviceintegratorid, RowStatus installedstatusid)
        {
            ICacheHelper cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest selectRequest = SelectRequest.FromRequest(request);
                // The row is read inside the transaction just before its status is overwritten.
                // Any RowStatus value is accepted and stored as its int.
                ServiceIntegratorEntity entity = await _repository.GetAsync<ServiceIntegratorEntity>(selectRequest, serviceintegratorid);
                entity.statusid = (int)installedstatusid;

                var data = await _repository.SaveAsync<ServiceIntegratorEntity>(request, entity);
                if (data.Status == ResponseStatus.Success)
                {
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    // ExecuteIntegratorServiceAsync checks the service integrator's InActive
                    // status only on a cache miss. Evicting here means the next execute call
                    // reloads the row and sees the new status.
                    var key = new CacheKey() { Id = serviceintegratorid.ToString(), UniqueKey = Resources.Variables.CacheUniqueKey, TenantId = request.Identity.TenantId };
                    if (cacheHelper.IsInCache(key)) cacheHelper.Remove(key);
                    return ActionResponse.CreateSuccessResponse("Service Integrator Status Updated Successfuly");
                }
                else
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("417", "Service Integrator Status Updation Failed");
                }
            }
        }

        public async Task<ActionResponse<ServiceIntegrator>> UpdateServiceIntegratorAsync(ActionRequest request, Requests.ServiceIntegrator obj)
        {
            var validateResult = await obj.ValidateAsync(request);
            if (validateResult.Status == ResponseStatus.Failed)
            {
                return new ActionResponse<ServiceIntegrator>() { Code = "1", Message = validateResult.Message, Status = ResponseStatus.Failed };
            }
            // Built directly from the request's Transaction and Identity rather than through
            // SelectRequest.FromRequest.
            SelectRequest selectRequest =  new SelectRequest(request.Transaction) { Identity = request.Identity };
            ServiceIntegratorEntity entity = await _repository.GetAsync<ServiceIntegratorEntity>(selectRequest, obj.ServiceIntegratorId);
            // Forces an update of the row with this id.
            entity.__IsNewEntity = false;
            entity.__Id = obj.ServiceIntegratorId;
            // Only five fields change: IsUpdate, DisplayText, LastSyncDate, ToDate and IsTodate.
            // IntegratorId, ServiceId, TimeInterval, status and tenant keep their stored values.
            entity.IsUpdate = obj.IsUpdate;
            entity.DisplayText= obj.DisplayText;

            // Convert.ToDateTime returns DateTime.MinValue for null. The value is marked as UTC
            // without conversion, so the input must already be UTC.
            entity.LastSyncDate = DateTime.SpecifyKind(Convert.ToDateTime(obj.LastSyncDate), DateTimeKind.Utc);
            // ToDate is converted the same way as LastSyncDate: null becomes DateTime.MinValue
            // marked as UTC. Convert.ToDateTime parses text with the current culture, and text
            // that does not parse throws a FormatException, which this method does not catch.
            entity.ToDate = DateTime.SpecifyKind(Convert.ToDateTime(obj.ToDate), DateTimeKind.Utc);
            entity.IsTodate = obj.IsTodate;
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var data = await _repository.SaveAsync<ServiceIntegratorEntity>(request, entity);                
                if (data.Status == ResponseStatus.Success)
                {
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                    // The row is read again after the commit so the response shows the stored
                    // values.
                    selectRequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                    SelectResponse <ServiceIntegrator> appInfo = await GetServiceIntegratorAsync(selectRequest, obj.ServiceIntegratorId);                    
                    return ActionResponse<ServiceIntegrator>.CreateSuccessResponse("Service Integrator Updated Successfuly", appInfo.Result);
                    
                }
                else
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<ServiceIntegrator>.CreateErrorResponse("417", "Service Integrator Updation Failed");
                }
            }
        }

        /// <summary>
        /// Returns a JSON array of JSON strings. Each entry holds the serialized service integrator
        /// and its Draft, Success and Failed queue counts within the date range. It covers only
        /// services whose EnableQL setting has status As or AnB.
        /// </summary>
        public async Task<SelectResponse> GetAllServiceIntegratorsAsync(SelectRequest request, string plantCode, DateTime fromDate, DateTime toDate)
        {
            List<string> sResult = new List<string>();
            // Both locals hide the fields of the same name.
            IDataApiManager _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
            IProviderManager _providerManager = DependencyConfig.Resolve<IProviderManager>();
            var requestCodes = new List<int>();
            // A service setting counts when its StatusId is either As or AnB.
            requestCodes.Add((int)DataEntryMethod.As);
            requestCodes.Add((int)DataEntryMethod.AnB);

            Exp filter = request.Filter();
            // The EnableQL type and the two status codes are ANDed onto the caller's filter before
            // the service settings are loaded.
            filter &= Exp.Eq(ServiceSetting.Property.SettingTypeId.ToString(), (int)SettingType.EnableQL);
            filter &= Exp.In(ServiceSetting.Property.StatusId.ToString(), requestCodes);
            request.Filter(filter);
            var serviceSettingInfo = await _providerManager.GetServiceSettingsAsync(request);
            // Holds service ids, not service integrator ids. A service with several matching
            // settings appears more than once, which does not change the In condition below.
            List<long> serviceIntegratorList = serviceSettingInfo.Result.Select(s => s.ServiceId).ToList();
            Exp filter1 = request.Filter();
            filter1 &= Exp.In(ServiceIntegrator.Property.ServiceId.ToString(), serviceIntegratorList);
            request.Filter(filter1);
            var serviceIntegratorInfo = await GetListAsync<ServiceIntegrator>(request);

            // Each service integrator costs three count queries, so 10 service integrators mean 30
            // queries in addition to the two list queries above.
            foreach (var sintegrator in serviceIntegratorInfo.Result)
            {                
                Dictionary<string, object> result = new Dictionary<string, object>();
                // The queue filter starts from Exp.Empty, not from the request filter, because the
                // request filter at this point still holds the service integrator filter.
                Exp queueFilter = Exp.Empty;
                queueFilter &= Exp.Eq(DataSources.Infos.ApiQueue.Property.RefId.ToString(), sintegrator.ServiceIntegratorId);                
                queueFilter &= Exp.Between(DataSources.Infos.ApiQueue.Property.createddate.ToString(), fromDate, toDate);
                // The text "undefined" coming from clients is treated the same as no plant code.
                if (!string.IsNullOrEmpty(plantCode) && plantCode != "undefined")
                    queueFilter &= Exp.Eq(DataSources.Infos.ApiQueue.Property.RefColumnValue1.ToString(), plantCode);
                filter = queueFilter;
                // Each count starts again from queueFilter. The three counts share the RefId, date
                // and plant conditions and differ only in ApiStatusId.
                filter &= Exp.Eq(DataSources.Infos.ApiQueue.Property.ApiStatusId.ToString(), (int)ApiQueueStatus.Draft);
                request.Filter(filter);
                // Only TotalRecords is read from each count response.
                var apiQueueDraft = await _dataApiManager.GetApiQueueCountAsync(request);

                filter = queueFilter;
                filter &= Exp.Eq(DataSources.Infos.ApiQueue.Property.ApiStatusId.ToString(), (int)ApiQueueStatus.Completed);
                request.Filter(filter);
                var apiQueueSuccess = await _dataApiManager.GetApiQueueCountAsync(request);

                filter = queueFilter;
                filter &= Exp.Eq(DataSources.Infos.ApiQueue.Property.ApiStatusId.ToString(), (int)ApiQueueStatus.Failed);
                request.Filter(filter);
                var apiQueueFailed = await _dataApiManager.GetApiQueueCountAsync(request);

                // The service integrator is first serialized to a JSON string and stored as a
                // string value. The outer JSON therefore holds it escaped, not as a nested object,
                // and readers must parse it a second time.
                var sIntegratorJson = JsonSerializer.Serialize(sintegrator);
                result.Add("Serviceintrator", sIntegratorJson);
                result.Add("DraftCount", apiQueueDraft.TotalRecords);
                result.Add("SuccessCount", apiQueueSuccess.TotalRecords);
                result.Add("FailedCount", apiQueueFailed.TotalRecords);
                // Each entry becomes a string holding a JSON object with the keys Serviceintrator,
                // DraftCount, SuccessCount and FailedCount.
                var response = JsonSerializer.Serialize(result);
                sResult.Add(response);
            }

            // The list of strings is serialized once more into a JSON array of strings. With no
            // service integrators, Result is the text [].
            return new SelectResponse() { Result = JsonSerializer.Serialize(sResult) };
        }

        /// <summary>
        /// Options are filled only when IntegratorId is 0. When there are no matches, one "No Data
        /// found" option with an empty value is returned.
        /// </summary>
        public async Task<SelectResponse<List<Option>>> ServiceIntegratorAutoCompleteAsync(SelectRequest srequest, long IntegratorId, string term, string authtoken)
        {
            // Conditions are ANDed onto the caller's filter and stay on srequest after the call.
            Exp serviceIntegratorFilter = srequest.Filter();
            // A null, empty or literal "undefined" term adds no ServiceCode condition, so every
            // service integrator with IsUpdate set can match.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
                serviceIntegratorFilter &= Exp.Like(ServiceIntegrator.Property.ServiceCode.ToString(), term);
            // A non-zero IntegratorId narrows the query, but the option list below stays empty in
            // that case.
            if (IntegratorId != 0)
                serviceIntegratorFilter &= Exp.Eq(ServiceIntegrator.Property.IntegratorId.ToString(), IntegratorId);
            // Only service integrators with IsUpdate set are offered.
            serviceIntegratorFilter &= Exp.Eq(ServiceIntegrator.Property.IsUpdate.ToString(), 1);
            srequest.Filter(serviceIntegratorFilter);

            var data = await GetServiceIntegratorsAsync(srequest);
            List<Option> options = new List<Option>();

            // Example: IntegratorId 5 with three matches returns an empty list with TotalRecords
            // 0. No matches at all return the single No Data found option with TotalRecords 1.
            if (data.Result.Count > 0)
            {
                // Each option gets DisplayText as its first argument and the id as text as its
                // second. For example, id 42 gives "42".
                if (IntegratorId == 0)
                    options = data.Result.Select(obj => new Option(obj.DisplayText, obj.ServiceIntegratorId.ToString())).ToList();
            }
            else
                options.Add(new Option("No Data found", ""));

            var responseResult = new SelectResponse<List<Option>>()
            {
                Result = options,
                TotalRecords = options.Count
            };

            return responseResult;
        }

        public async Task<SelectResponse<ServiceIntegrator>> GetServiceIntegratorByIdAsync(SelectRequest request, long ServiceIntegratorId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(ServiceIntegrator.Property.ServiceIntegratorId.ToString(), ServiceIntegratorId);
            request.Filter(filter);
            return await GetSingleAsync<ServiceIntegrator>(request);
        }

        #endregion

        #region Settings
        /// <summary>
        /// Forwards to GetIntegratorSettingsAsync. The result holds the service's default settings
        /// with this service integrator's stored values placed on them.
        /// </summary>
        [SelectMethod(ApiName = "get integrator settings", ParamName1 = "serviceintegratorid", AppName = "integrations", Description = "get integrator settings", UniqueName = "ellano_integrations_integrator_getintegratorsettings", MethodName = "getsettings", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<SelectResponse<List<ServiceSetting>>> GetIntegratorSettingsApiAsync(SelectRequest request, long ServiceIntegratorId)
        {
            return await GetIntegratorSettingsAsync(request, ServiceIntegratorId);
        }

        /// <summary>
        /// Each item carries its own ServiceIntegratorId, so one call may store values for several
        /// service integrators and evict each of their cache entries.
        /// </summary>
        [ActionMethod(ApiName = "save setting", AppName = "integrations", Description = "save setting", UniqueName = "ellano_integrations_integrator_savesetting", MethodName = "savesetting", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<ActionResponse<Setting>> SaveSettingsApiAsync(ActionRequest request, List<Requests.Setting> Obj)
        {
            return await SaveSettingsAsync(request, Obj);
        }

        /// <summary>
        /// isInput is matched against the service setting's IsInput flag, so true and false return
        /// two separate subsets of the defaults.
        /// </summary>
        [SelectMethod(ApiName = "get input settings", ParamName1 = "serviceintegratorid", ParamName2 = "isinput", AppName = "integrations", Description = "get input settings", UniqueName = "ellano_integrations_integrator_inputsettings", MethodName = "inputsettings", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<SelectResponse<List<ServiceSetting>>> GetInputSettingsApiAsync(SelectRequest srequest, long ServiceIntegratorId, bool isInput)
        {
            return await GetInputSettingsAsync(srequest, ServiceIntegratorId, isInput);
        }

        [ActionMethod(ApiName = "reset integrator settings", ParamName1 = "serviceintegratorid", AppName = "integrations", Description = "reset integrator settings", UniqueName = "ellano_integrations_integrator_resetintegratorsettings", MethodName = "resetsettings", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<ActionResponse> ResetSettingsApiAsync(ActionRequest request, long ServiceIntegratorId)
        {
            return await ResetSettingsAsync(request, ServiceIntegratorId);
        }

        /// <summary>
        /// Saves settings in one transaction and stops at the first failure, which rolls everything
        /// back. Cache entries are evicted as each row is saved. A null list counts as success.
        /// </summary>
        public async Task<ActionResponse<Setting>> SaveSettingsAsync(ActionRequest request, List<Requests.Setting> Obj)
        {
            ICacheHelper cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            // Holds at most one message, because the loop stops at the first failed save.
            var errors = new List<String>();
            
            if (Obj != null)
            {
                using (var requestTrans = await request.BeginTransactionAsync())
                {
                    bool hasError = false;
                    foreach (var rcReq in Obj)
                    {
                        var srequest = SelectRequest.FromRequest(request);
                        SettingEntity entity;
                        // SettingId 0 creates a row. Any other id loads the stored row, so an
                        // unknown id goes to GetAsync and is not treated as a new row.
                        if (rcReq.SettingId == 0)
                        {
                            entity = new SettingEntity();
                            entity.__IsNewEntity = true;
                        }
                        else
                        {
                            entity = await _repository.GetAsync<SettingEntity>(srequest, rcReq.SettingId);
                        }
                        // These three fields are written on create and on update. Each row ties
                        // one service setting to one service integrator with its value.
                        entity.ServiceSettingId = rcReq.ServiceSettingId;
                        entity.SettingValue = rcReq.SettingValue;
                        entity.ServiceIntegratorId = rcReq.ServiceIntegratorId;

                        var settingResult = await _repository.SaveAsync<SettingEntity>(request, entity);
                        if (settingResult.Status == ResponseStatus.Failed)
                        {
                            errors.Add(settingResult.Message);
                            hasError = true;
                            break;
                        }

                        // Example: two items for service integrator 42 evict key 42 once. The
                        // second check finds the key gone and does nothing.
                        var key = new CacheKey() { Id = rcReq.ServiceIntegratorId.ToString(), UniqueKey = Resources.Variables.CacheUniqueKey, TenantId = request.Identity.TenantId };
                        if (cacheHelper.IsInCache(key)) cacheHelper.Remove(key);
                    }
                    if (!hasError)
                    {
                        if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    }
                    else
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    }
                }
            }
            // A null list skips the transaction, and an empty list opens and commits one with
            // nothing saved. Both return success, because errors come only from failed saves.
            if (errors.Count == 0)
                return ActionResponse<Setting>.CreateSuccessResponse("Settings Saved Successfully");
            else
                return ActionResponse<Setting>.CreateErrorResponse("Failed", errors);
        }

        /// <summary>
        /// Filters stored settings by ServiceId, not by ServiceIntegratorId.
        /// </summary>
        public async Task<SelectResponse<List<Setting>>> GetSettingsAsync(SelectRequest request, long ServiceId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(Setting.Property.ServiceId.ToString(), ServiceId);
            request.Filter(filter);
            return await GetListAsync<Setting>(request);
        }

        
        /// <summary>
        /// Returns the stored values of one service integrator. Both settings overlays use it, and
        /// ResetSettingsAsync uses it to check whether anything exists to delete.
        /// </summary>
        public async Task<SelectResponse<List<Setting>>> GetServiceIntegratorSettingsAsync(SelectRequest request, long ServiceIntegratorId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(Setting.Property.ServiceIntegratorId.ToString(), ServiceIntegratorId);
            request.Filter(filter);
            return await GetListAsync<Setting>(request);
        }

        /// <summary>
        /// Lays the integrator's own values over the service's default settings. Each default
        /// setting gets the stored SettingValue and SettingId when one exists. The default objects
        /// themselves are changed. With no stored values, the defaults are returned as they are.
        /// </summary>
        public async Task<SelectResponse<List<ServiceSetting>>> GetIntegratorSettingsAsync(SelectRequest request, long ServiceIntegratorId)
        {
            SelectResponse<List<ServiceSetting>> result = new SelectResponse<List<ServiceSetting>>();
            List<ServiceSetting> serviceSettingsList = new List<ServiceSetting>();
            IProviderManager _providerManager = DependencyConfig.Resolve<IProviderManager>();
            // The service integrator is needed only for its ServiceId, which selects the default
            // settings.
            SelectResponse<ServiceIntegrator> serviceIntegratorInfo = await GetServiceIntegratorAsync(request, ServiceIntegratorId);
            SelectResponse<List<ServiceSetting>> serviceSettings = await _providerManager.GetServiceSettingsAsync(request, serviceIntegratorInfo.Result.ServiceId);
            SelectResponse<List<Setting>> integratorsettings = await GetServiceIntegratorSettingsAsync(request, ServiceIntegratorId);

            // With no stored values, the provider's response is returned unchanged. With any
            // stored values, a new response is built that carries only Result.
            if (integratorsettings.Result.Count > 0)
            {
                foreach (var sSetting in serviceSettings.Result)
                {
                    // When several stored rows share a ServiceSettingId, the first in list order
                    // is used. Example: defaults 1 and 2 with one stored row for 2 holding x give
                    // setting 1 unchanged, and setting 2 with value x and that row's SettingId.
                    var iSetting = integratorsettings.Result.Where(a => a.ServiceSettingId == sSetting.ServiceSettingId).FirstOrDefault();
                    ServiceSetting serviceSettingObj = new ServiceSetting();
                    serviceSettingObj = sSetting;

                    if (iSetting != null)
                    {
                        
                        serviceSettingObj.SettingValue = iSetting.SettingValue;
                        serviceSettingObj.SettingId = iSetting.SettingId;
                    }
                    serviceSettingsList.Add(serviceSettingObj);
                }
                result.Result = serviceSettingsList;
                return result;
            }
            return serviceSettings;
        }

        /// <summary>
        /// Like GetIntegratorSettingsAsync, but limited to input or output settings. The overlay
        /// runs whenever the stored list is not null, even when it is empty.
        /// </summary>
        public async Task<SelectResponse<List<ServiceSetting>>> GetInputSettingsAsync(SelectRequest srequest, long ServiceIntegratorId, bool isInput)
        {
            SelectResponse<List<ServiceSetting>> result = new SelectResponse<List<ServiceSetting>>();
            List<ServiceSetting> serviceSettingsList = new List<ServiceSetting>();
            SelectResponse<ServiceIntegrator> serviceIntegratorInfo = await GetServiceIntegratorAsync(srequest, ServiceIntegratorId);
            IProviderManager _providerManager = DependencyConfig.Resolve<IProviderManager>();

            // IsInput is added before the defaults are loaded, so only defaults with the requested
            // IsInput value come back. Stored values of the other kind find nothing to attach to.
            Exp inputFilter = srequest.Filter();
            inputFilter &= Exp.Eq(ServiceSetting.Property.IsInput.ToString(), isInput);
            srequest.Filter(inputFilter);
            SelectResponse<List<ServiceSetting>> serviceSettings = await _providerManager.GetServiceSettingsAsync(srequest, serviceIntegratorInfo.Result.ServiceId);
            SelectResponse<List<Setting>> integratorsettings = await GetServiceIntegratorSettingsAsync(srequest, ServiceIntegratorId);
            if (integratorsettings.Result != null)
            {
                foreach (var sSetting in serviceSettings.Result)
                {
                    var iSetting = integratorsettings.Result.Where(a => a.ServiceSettingId == sSetting.ServiceSettingId).FirstOrDefault();
                    ServiceSetting serviceSettingObj = new ServiceSetting();
                    serviceSettingObj = sSetting;
                    if (iSetting != null)
                    {

                        serviceSettingObj.SettingValue = iSetting.SettingValue;
                        serviceSettingObj.SettingId = iSetting.SettingId;
                    }
                    serviceSettingsList.Add(serviceSettingObj);
                }
                result.Result = serviceSettingsList;
                return result;
            }
            return serviceSettings;
        }

        /// <summary>
        /// Deletes every stored setting row of the service integrator, so the service defaults
        /// apply again. It is an error if there are no rows to delete.
        /// </summary>
        public async Task<ActionResponse> ResetSettingsAsync(ActionRequest request, long ServiceIntegratorId)
        {
            ICacheHelper cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            // The existence check runs outside the request transaction.
            SelectRequest srequest =  new SelectRequest(null) { Identity = request.Identity };
            SelectResponse<List<Setting>> info = await GetServiceIntegratorSettingsAsync(srequest, ServiceIntegratorId);

            // A service integrator without stored rows returns the error without opening a
            // transaction.
            if (info.Result.Count != 0)
            {
                using (var requestTrans = await request.BeginTransactionAsync())
                {
                    SettingEntity settingEntity = new SettingEntity();
                    // The delete is keyed on the ServiceIntegratorId column of the settings table,
                    // so all stored rows of this service integrator go in one DeleteAsync call
                    // instead of one per SettingId.
                    EntityOptions entityOptions = new EntityOptions()
                    {
                        Id = ServiceIntegratorId,
                        PkColumn = "ServiceIntegratorId",
                        TableName = settingEntity.__TableName
                    };
                    var deleteRes = await _repository.DeleteAsync(request, entityOptions);
                    if (deleteRes.Status == ResponseStatus.Failed)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("Error", deleteRes.Message);
                    }

                    
                    // The cache entry is evicted here, before the commit.
                    // UpdateServiceIntegratorStatusAsync evicts only after committing.
                    var key = new CacheKey() { Id = ServiceIntegratorId.ToString(), UniqueKey = Resources.Variables.CacheUniqueKey, TenantId = request.Identity.TenantId };
                    if (cacheHelper.IsInCache(key)) cacheHelper.Remove(key);

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse.CreateSuccessResponse("Settings Reset Successfully");
                }
            }
            return ActionResponse.CreateErrorResponse("Error", "Service Integrator Settings are not exist");
        }

        #endregion

        #region Executor

        #region Execute Service

        /// <summary>
        /// PrimaryKeyId becomes the single parameter, named by the data API's ParamName1.
        /// </summary>
        [ActionMethod(ApiName = "Execute Service", AppName = "integrations", Description = "execute service", UniqueName = "ellano_integrations_serviceprovider_executeservicebycode", MethodName = "executeservice", ModuleName = "integrator", PackageName = "ellano",HasIdValue=false,ParamName1 = "serviceintegratorid",ParamName2="pkid")]
        public async Task<ActionResponse> ExcuteServiceApiAsync(ActionRequest request, long ServiceIntegratorId, String PrimaryKeyId)
        {
            return await ExcuteServiceAsync(request, ServiceIntegratorId, PrimaryKeyId);
        }

        /// <summary>
        /// Resolves the code through GetServiceIntegratorbyCodeAsync. Obj becomes Set_Options data
        /// for write types or Get_Options parameters for GET.
        /// </summary>
        [ActionMethod(ApiName = "Execute Service Request", AppName = "integrations", Description = "execute service request", UniqueName = "ellano_integrations_serviceprovider_executeservicebycode", MethodName = "executeservicebycode", ModuleName = "integrator", PackageName = "ellano", HasIdValue = true)]
        public async Task<ActionResponse> ExcuteServiceRequestApiAsync(ActionRequest request, String ServiceIntegratorCode, ExpandoObject Obj)
        {
            return await ExcuteServiceRequestAsync(request, ServiceIntegratorCode, Obj);
        }

        /// <summary>
        /// Matches ServiceCode among rows with IsUpdate false, and passes on the caller's headers
        /// and ParentResult.
        /// </summary>
        [ActionMethod(ApiName = "Execute Service Request", AppName = "integrations", Description = "execute service request", UniqueName = "ellano_integrations_serviceprovider_executerequestbyservicecode", MethodName = "executerequestbyservicecode", ModuleName = "integrator", PackageName = "ellano", HasIdValue = true)]
        public async Task<ActionResponse> ExecuteRequestByServiceCodeApiAsync(ActionRequest request, String ServiceCode, Requests.ExecuteService Obj)
        {
            return await ExecuteRequestByServiceCodeAsync(request, ServiceCode, Obj);
        }

        /// <summary>
        /// The caller supplies ServiceIntegratorId and any setting overrides. Only POST and PUT
        /// data APIs get Set_Options.
        /// </summary>
        [ActionMethod(ApiName = "Execute Service Request", AppName = "integrations", Description = "execute service request", UniqueName = "ellano_integrations_serviceprovider_executeservice", MethodName = "executeservicerequest", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<ActionResponse> ExcuteServiceRequestApiAsync(ActionRequest request, Requests.ExecuteService obj)
        {
            return await ExcuteServiceRequestAsync(request, obj);
        }

        /// <summary>
        /// Every top-level key of the ExpandoObject becomes a Get_Options parameter, whatever the
        /// request type.
        /// </summary>
        [ActionMethod(ApiName = "Execute Service by id", AppName = "integrations", Description = "execute service request by id", UniqueName = "ellano_integrations_serviceprovider_executeservicebyid", MethodName = "executeservicerequestbyid", ModuleName = "integrator", PackageName = "ellano", HasIdValue = true)]
        public async Task<ActionResponse> ExcuteServiceApiAsync(ActionRequest request, long ServiceIntegratorId, ExpandoObject obj)
        {
            return await ExcuteServiceAsync(request, ServiceIntegratorId, obj);
        }
        /// <summary>
        /// Runs one integration call end to end. It resolves the service integrator, then loads the
        /// service, settings, provider settings and data API, from cache or from the database. It
        /// works out the reference column values and then either queues the call or logs it and
        /// sends it by integrator type. The finally block updates the last sync date and the log
        /// row.
        /// </summary>
        public async Task<ActionResponse> ExecuteIntegratorServiceAsync(ActionRequest request, Requests.ExecuteService obj)
        {
            // The cache holds one IntegrationService per service integrator and tenant, made of
            // the service, its settings, the provider settings and the data API.
            ICacheHelper cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // This is taken before any lookup, so the stored LastSyncDate is when the call
            // started, not when it ended.
            DateTime LastSyncDate = DateTime.UtcNow;
            
            // These three flags steer the finally block. isApiQueue skips it entirely,
            // isUpdateIntegrator saves LastSyncDate, and isException updates the log row.
            bool isApiQueue = false;
            bool isUpdateIntegrator = false;
            bool isException = false;
            // obj.DataApiInfo is read here, before the try block starts, so callers must set it.
            // An exception thrown here runs neither the catch block nor the finally block.
            DataApiLog apiRequest = new DataApiLog()
            {
                RequestUrl = obj.RequestUrl,
                RequestTypeId = obj.DataApiInfo.RequestTypeId,
                DataApiId = obj.DataApiInfo.DataApiId
            };
            if (obj.Set_Options != null)
            {
                // Data is used before ListData, and with neither present RequestObject stays null.
                // For an array payload only ListData is set, so that is what gets logged.
                apiRequest.RequestObject = obj.Set_Options.Data != null ? System.Text.Json.JsonSerializer.Serialize(obj.Set_Options.Data) : obj.Set_Options.ListData != null ? System.Text.Json.JsonSerializer.Serialize(obj.Set_Options.ListData) : null;
                apiRequest.IsRefresh = obj.Set_Options.IsRefresh;
                apiRequest.IsQueueable = obj.Set_Options.IsQueue;
                apiRequest.SourceName = obj.Set_Options.SourceName;

            }
            try
            {
                // The inner try turns errors into a logged error response. The outer try exists
                // for its finally block.
                try
                {
                    ActionResponse result = new ActionResponse();
                    SelectResponse<ServiceIntegrator> integratorInfo = new SelectResponse<ServiceIntegrator>() ;
                    // With no id given, the integrator is found by the code
                    // "ModuleName_MethodName" of the data API. For example, module "order" and
                    // method "save" look up "order_save".
                    if (obj.ServiceIntegratorId == 0)
                    {
                        SelectResponse<List<ServiceIntegrator>> serviceIntegratorsInfo = await GetServiceIntegratorsAsync(srequest, obj.DataApiInfo.ModuleName + "_" + obj.DataApiInfo.MethodName);
                        // Checked before any cache lookup, so a code with no service integrator
                        // never reaches the cache.
                        if (serviceIntegratorsInfo.Result.Count == 0)
                        {
                            return ActionResponse.CreateErrorResponse("417", obj.DataApiInfo.MethodName + " - ServiceIntegrator does not exist");
                        }
                        else
                        {
                            // An integrator bound to the calling user is preferred. Otherwise a
                            // shared one (IsUser false) is used. The shared one is refused when
                            // the caller's identity name matches any integrator name.
                            ServiceIntegrator IntegratorService = serviceIntegratorsInfo.Result.Where(x => x.IsUser == true && x.UserId ==request.Identity.UserId).FirstOrDefault();
                            if (IntegratorService == null)
                            {
                                IntegratorService = serviceIntegratorsInfo.Result.Where(x => x.IsUser == false).FirstOrDefault();
                                if (IntegratorService == null)
                                {
                                    return ActionResponse.CreateErrorResponse("417", obj.DataApiInfo.MethodName + " - Service not added to login user");
                                }
                                else
                                {
                                    SelectResponse<List<Integrator>> integratorsInfo = await GetIntegratorsAsync(srequest);
                                    List<String> integratorExist = integratorsInfo.Result.Select(x => x.IntegratorName).ToList();
                                    if (integratorExist.Contains(request.Identity.Name))
                                    {
                                        return ActionResponse.CreateErrorResponse("417", obj.DataApiInfo.MethodName + " - Service not added to login user");
                                    }
                                }
                            }
                            // From here on integratorInfo holds the chosen row, although only a
                            // list was loaded.
                            integratorInfo.Result = IntegratorService;
                        }
                    }

                    if (integratorInfo.Result != null)
                    {
                        // When the caller gave an id, integratorInfo is still empty here and the
                        // id stays as given. Only a zero id is replaced.
                        obj.ServiceIntegratorId = obj.ServiceIntegratorId == 0 ? integratorInfo.Result.ServiceIntegratorId : obj.ServiceIntegratorId;
                    }

                    // The cache key is per service integrator id and tenant. ClearCache, status
                    // updates, settings save and settings reset all evict this same key.
                    var key = new CacheKey() { Id = obj.ServiceIntegratorId.ToString(), UniqueKey = Resources.Variables.CacheUniqueKey, TenantId = srequest.Identity.TenantId };
                    if (cacheHelper.IsInCache(key))
                    {
                        // A cache hit skips every status check and database read below, including
                        // the lookup of a caller-given id.
                        IntegrationService cachedObj = cacheHelper.Get<IntegrationService>(key);
                        obj.ServiceInfo = cachedObj.ServiceInfo;
                        // Values the caller supplies are written onto the cached setting objects
                        // before those objects are attached to this request. Settings the service
                        // does not define are ignored.
                        if (obj.ServiceSettings != null)
                        {
                            foreach (var inputParam in obj.ServiceSettings)
                            {
                                var cacheObj = cachedObj.ServiceSettings.FirstOrDefault(x => x.ServiceSettingId == inputParam.ServiceSettingId);

                                if (cacheObj != null)
                                {
                                    cacheObj.SettingValue = inputParam.SettingValue;
                                }
                            }
                        }
                        obj.ServiceSettings = cachedObj.ServiceSettings;
                        obj.ProviderSettings = cachedObj.ProviderSettings;
                        obj.DataApiInfo = cachedObj.DataApiInfo;
                        // Every execute entry point in this class fills ServiceIntegratorInfo
                        // before calling, so this path keeps the caller's row.
                        obj.ServiceIntegratorInfo = obj.ServiceIntegratorInfo == null ? integratorInfo.Result : obj.ServiceIntegratorInfo;
                    }
                    else
                    {
                        // A caller-given id is resolved here, and only on a cache miss.
                        if (obj.ServiceIntegratorId != 0 && integratorInfo.Result==null)
                        {
                            SelectResponse<ServiceIntegrator> integratorinfoResult = await GetServiceIntegratorAsync(srequest, obj.ServiceIntegratorId);
                            integratorInfo = integratorinfoResult;
                        }
                        // A missing row gives 417 first. A row whose StatusId is
                        // RowStatus.InActive is refused next, and any other status passes.
                        if (integratorInfo.Result == null)
                        {
                            return ActionResponse.CreateErrorResponse("417", obj.DataApiInfo.MethodName + " - ServiceIntegrator does not exist");
                        }
                        else if (integratorInfo.Result.StatusId == (int)RowStatus.InActive)
                        {
                            return ActionResponse.CreateErrorResponse("417", integratorInfo.Result.ServiceIntegratorName + " - Service Integrator is Not Active");
                        }
                        obj.ServiceIntegratorInfo = obj.ServiceIntegratorInfo == null ? integratorInfo.Result : obj.ServiceIntegratorInfo;

                        SelectResponse<Service> serviceInfo = await _providerManager.GetServiceAsync(srequest, integratorInfo.Result.ServiceId);

                        // A caller-supplied ServiceInfo is kept. The two ExcuteServiceAsync
                        // overloads supply one, while the ExcuteServiceRequestAsync and
                        // ExecuteRequestByServiceCodeAsync paths use the service loaded here.
                        obj.ServiceInfo = obj.ServiceInfo == null ? serviceInfo.Result : obj.ServiceInfo;
                        // Service and provider status are checked only on a cache miss. A cached
                        // entry is used without checking them again.
                        if (obj.ServiceInfo.StatusId == (int)RowStatus.InActive)
                        {
                            return ActionResponse.CreateErrorResponse("417", obj.ServiceInfo.ServiceName + " - Service is Not Active");
                        }
                        else if (obj.ServiceInfo.ProviderStatusId == (int)RowStatus.InActive)
                        {
                            return ActionResponse.CreateErrorResponse("417", obj.ServiceInfo.ProviderName + " - Please Install Provider to Execute the Service");
                        }
                        obj.ServiceIntegratorId = obj.ServiceIntegratorId != 0 ? obj.ServiceIntegratorId : integratorInfo.Result.ServiceIntegratorId;
                        // The settings are the service defaults overlaid with this service
                        // integrator's stored values, as built by GetIntegratorSettingsAsync.
                        SelectResponse<List<ServiceSetting>> integratorSettingInfo = await GetIntegratorSettingsAsync(srequest, obj.ServiceIntegratorId);

                        if (obj.ServiceSettings != null)
                        {
                            foreach (var inputParam in obj.ServiceSettings)
                            {

                                var cacheObj = integratorSettingInfo.Result.Where(x => x.ServiceSettingId == inputParam.ServiceSettingId).FirstOrDefault();

                                if (cacheObj != null)
                                {
                                    // A caller value overrides the stored one for this call only
                                    // when the service defines that setting. Other caller entries
                                    // are ignored.
                                    integratorSettingInfo.Result.Where(x => x.ServiceSettingId == inputParam.ServiceSettingId).FirstOrDefault().SettingValue = inputParam.SettingValue;
                                }
                            }
                        }
                        obj.ServiceSettings = integratorSettingInfo.Result == null ? null : integratorSettingInfo.Result;

                        SelectResponse<List<ProviderSetting>> providerSettingInfo = await _providerManager.GetProviderSettingsAsync(srequest, obj.ServiceInfo.ProviderId);

                        obj.ProviderSettings = providerSettingInfo.Result == null ? null : providerSettingInfo.Result;

                        var responselist = obj.ServiceInfo.ServiceResponses;
                        // A service with DataApiId 0 sets obj.DataApiInfo to null, replacing what
                        // the caller passed, and that null is what the cache entry stores.
                        SelectResponse<DataApi> dataApiInfo = obj.ServiceInfo.DataApiId == 0 ? null : await _dataApiManager.GetDataApiAsync(srequest, obj.ServiceInfo.DataApiId);
                        obj.DataApiInfo = dataApiInfo == null || dataApiInfo.Result == null ? null : dataApiInfo.Result;
                        var cacheModel = new IntegrationService() { ServiceInfo = obj.ServiceInfo, ServiceSettings = obj.ServiceSettings, ProviderSettings = obj.ProviderSettings, DataApiInfo = obj.DataApiInfo };
                        // The key is checked again before storing, so an entry another call stored
                        // in the meantime is not overwritten.
                        bool IsInCache = cacheHelper.IsInCache(key);
                        if (!IsInCache) cacheHelper.Set<IntegrationService>(key, cacheModel);
                    }
                    // Set before the RefColumn checks, so a call rejected by them still saves
                    // LastSyncDate in the finally block when IsUpdate is set.
                    isUpdateIntegrator = obj.ServiceIntegratorInfo.IsUpdate;
                    // The RefColumn setting names the payload node that supplies RemotePkId. An
                    // empty value leaves RemotePkId unset.
                    string RefColumn = obj.ServiceInfo.ServiceSettings.Where(s => s.SettingTypeId == (int)SettingType.RefColumn).Select(s => s.SettingValue).FirstOrDefault();
                    if (!string.IsNullOrEmpty(RefColumn))
                    {
                        // Only a non-empty Result is used here. Its status is not checked, unlike
                        // the RefColumn1 to RefColumn4 lookups below.
                        SelectResponse<string> refColValue = GetRefColumn(srequest, obj, RefColumn);
                        if (!string.IsNullOrEmpty(refColValue.Result))
                        {
                            apiRequest.RemotePkId = refColValue.Result;
                            obj.RemotePkId = refColValue.Result;
                        }
                    }

                    // Caller headers replace the values of Header-type settings that have the same
                    // name, both on the service and on the request.
                    if (obj.Headers != null)
                    {
                        // When headers are supplied, obj.ServiceSettings is replaced by the
                        // service's own settings list with the header values applied.
                        var sSetting = ReplaceHeaders(request, obj.ServiceInfo.ServiceSettings, obj.Headers);
                        obj.ServiceInfo.ServiceSettings = sSetting;
                        obj.ServiceSettings = sSetting;
                    }

                    // RefColumn1 to RefColumn4 record a setting name and a value taken from the
                    // payload. The log and the queue row carry these values so calls can be
                    // searched later. If a value cannot be resolved, the call is rejected before
                    // anything is logged.
                    var RefColumn1 = obj.ServiceInfo.ServiceSettings.Where(s => s.SettingTypeId == (int)SettingType.RefColumn1).FirstOrDefault();
                    if (RefColumn1 != null)
                    {
                        apiRequest.RefColumnName1 = RefColumn1.SettingName;
                        if (!string.IsNullOrEmpty(RefColumn1.SettingValue))
                        {
                            // A failed lookup returns 417 with the node message. For an array
                            // payload sent only as ListData, Set_Options.Data is null, so any
                            // RefColumn1 setting with a value fails this way.
                            SelectResponse<string> refColValue = GetRefColumn(srequest, obj, RefColumn1.SettingValue);
                            if (refColValue.Status == ResponseStatus.Failed)
                            {
                                return ActionResponse.CreateErrorResponse("417", refColValue.Message);
                            }
                            apiRequest.RefColumnValue1 = refColValue.Result;
                        }
                    }

                    // Same steps as RefColumn1, filling the second name and value slot.
                    var RefColumn2 = obj.ServiceInfo.ServiceSettings.Where(s => s.SettingTypeId == (int)SettingType.RefColumn2).FirstOrDefault();
                    if (RefColumn2 != null)
                    {
                        apiRequest.RefColumnName2 = RefColumn2.SettingName;
                        if (!string.IsNullOrEmpty(RefColumn2.SettingValue))
                        {
                            SelectResponse<string> refColValue = GetRefColumn(srequest, obj, RefColumn2.SettingValue);
                            if (refColValue.Status == ResponseStatus.Failed)
                            {
                                return ActionResponse.CreateErrorResponse("417", refColValue.Message);
                            }
                            apiRequest.RefColumnValue2 = refColValue.Result;
                        }
                    }

                    // Same steps as RefColumn1, filling the third name and value slot.
                    var RefColumn3 = obj.ServiceInfo.ServiceSettings.Where(s => s.SettingTypeId == (int)SettingType.RefColumn3).FirstOrDefault();
                    if (RefColumn3 != null)
                    {
                        apiRequest.RefColumnName3 = RefColumn3.SettingName;
                        if (!string.IsNullOrEmpty(RefColumn3.SettingValue))
                        {
                            SelectResponse<string> refColValue = GetRefColumn(srequest, obj, RefColumn3.SettingValue);
                            if (refColValue.Status == ResponseStatus.Failed)
                            {
                                return ActionResponse.CreateErrorResponse("417", refColValue.Message);
                            }
                            apiRequest.RefColumnValue3 = refColValue.Result;
                        }
                    }

                    // Same steps as RefColumn1, filling the fourth slot. On an FTP failure with an
                    // inner exception, the catch block later overwrites RefColumnName4 with the
                    // outer message.
                    var RefColumn4 = obj.ServiceInfo.ServiceSettings.Where(s => s.SettingTypeId == (int)SettingType.RefColumn4).FirstOrDefault();
                    if (RefColumn4 != null)
                    {
                        apiRequest.RefColumnName4 = RefColumn4.SettingName;
                        if (!string.IsNullOrEmpty(RefColumn4.SettingValue))
                        {
                            SelectResponse<string> refColValue = GetRefColumn(srequest, obj, RefColumn4.SettingValue);
                            if (refColValue.Status == ResponseStatus.Failed)
                            {
                                return ActionResponse.CreateErrorResponse("417", refColValue.Message);
                            }
                            apiRequest.RefColumnValue4 = refColValue.Result;
                        }
                    }

                    // A request already flagged IsQueue always runs directly and is never queued
                    // again. Otherwise the call is queued only when the service's EnableQL setting
                    // equals QueueStatus.Active. A missing setting converts to 0.
                    if (obj.Set_Options != null)
                    {
                        if (!obj.Set_Options.IsQueue)
                        {
                            // The EnableQL text is converted with Convert.ToInt32. A non-numeric
                            // value throws a FormatException, which the catch block below logs and
                            // returns.
                            var apiQueueEnabled = obj.ServiceInfo.ServiceSettings.Where(s => s.SettingTypeId == (int)SettingType.EnableQL).Select(s => s.SettingValue).FirstOrDefault();
                            if (Convert.ToInt32(apiQueueEnabled) == (int)QueueStatus.Active)
                            {
                                // Set before the queue row is saved, so the finally block is
                                // skipped even when that save throws. The queue row copies RefId
                                // and the Ref columns, which GetAllServiceIntegratorsAsync later
                                // filters on when it counts rows by status.
                                isApiQueue = true;
                                //Save to ApiQueue for Async Job
                                var apiQueue = new DataSources.Requests.ApiQueue()
                                {
                                    ApiStatusId = 1,
                                    RequestObject = obj.Set_Options != null ? System.Text.Json.JsonSerializer.Serialize(obj.Set_Options) : null,
                                    RequestUrl = obj.RequestUrl,
                                    MethodName = obj.ServiceIntegratorInfo.ServiceIntegratorName,
                                    RemotePkId = obj.RemotePkId,
                                    RefId = obj.ServiceIntegratorId,
                                    RefColumnName1 = apiRequest.RefColumnName1,
                                    RefColumnName2 = apiRequest.RefColumnName2,
                                    RefColumnName3 = apiRequest.RefColumnName3,
                                    RefColumnName4 = apiRequest.RefColumnName4,
                                    RefColumnValue1 = apiRequest.RefColumnValue1,
                                    RefColumnValue2 = apiRequest.RefColumnValue2,
                                    RefColumnValue3 = apiRequest.RefColumnValue3,
                                    RefColumnValue4 = apiRequest.RefColumnValue4,
                                };
                                // On the queue path the queue save result is returned, and the
                                // processing call's response is not used. Because isApiQueue is
                                // set, the finally block skips the sync date and log update.
                                var queueSaveResult = await _dataApiManager.SaveApiQueueAsync(request, apiQueue);
                                ActionResponse execResp = await _dataApiManager.ExecuteApiQueueAsync(request);
                                return queueSaveResult;
                            }
                        }
                    }

                    // The log row is saved with StatusCode 0 before sending. Its id is kept in
                    // DataApiLogid so the finally block updates that same row.
                    apiRequest.RefId = obj.ServiceIntegratorInfo.ServiceIntegratorId;
                    apiRequest.RefGuid = obj.ServiceIntegratorInfo.VersionGuid;
                    apiRequest.ApiTypeId = (int)DataSources.Enums.ApiType.Integration;
                    apiRequest.ApiName = obj.ServiceIntegratorInfo.ServiceIntegratorName;
                    apiRequest.StatusCode = 0;
                    apiRequest.IsNew = true;
                    ActionResponse saveApiRequest = await _dataApiManager.SaveDataApiLogAsync(request, apiRequest);
                    // Without a successful save that returns a non-null Result, DataApiLogid keeps
                    // its previous value, and the finally block updates the log with that value.
                    if (saveApiRequest.Status == ResponseStatus.Success)
                        if (saveApiRequest.Result!=null)
                        obj.DataApiLogid = saveApiRequest.Result.ToString();

                    // Sending depends on integrator type. Any other type leaves result as a new
                    // empty ActionResponse.
                    if (obj.ServiceIntegratorInfo.IntegratorType == (int)IntegratorType.Tegola)
                    {
                        // For Tegola, the provider manager builds and sends the request from the
                        // fully prepared obj, including settings, headers and options.
                        result = await _providerManager.BuildServiceRequestAsync(request, obj);
                        if (result.Result != null)
                        {
                            // A string Result is logged as is. Any other non-null Result causes
                            // the whole response, not just its Result, to be serialized into the
                            // log.
                            if (result.Result.GetType() == typeof(string))
                                apiRequest.ResponseObject = (string)result.Result;
                            else
                                apiRequest.ResponseObject = System.Text.Json.JsonSerializer.Serialize(result);
                        }
                        // isException marks the log row for an update in the finally block. For
                        // Tegola this happens only for Request-type services.
                        if (obj.ServiceInfo.ServiceTypeId == (int)ServiceType.Request)
                            isException = true;
                    }
                    else if (obj.ServiceIntegratorInfo.IntegratorType == (int)IntegratorType.FTP)
                    {
                        result = await _providerManager.ExecuteFTPRequestAsync(request, obj);
                        apiRequest.ResponseObject = System.Text.Json.JsonSerializer.Serialize(result);
                        // The FTP response goes only into the log. It is removed from the result
                        // before the result is returned.
                        result.Result = null;
                        isException = true;
                    }
                    else if (obj.ServiceIntegratorInfo.IntegratorType == (int)IntegratorType.Module_Registry)
                    {
                        // Module_Registry responses are returned unchanged and are not written to
                        // ResponseObject.
                        result = await _providerManager.ExecuteOfflineServiceAsync(request, obj);
                        isException = true;
                    }

                    // The outcome is written to apiRequest: StatusCode 0 for success and 2 for
                    // failure. The row is saved only if isException is set.
                    if (result.Status == ResponseStatus.Success)
                    {
                        apiRequest.ExceptionMessage = result.Message;
                        apiRequest.StatusCode = 0;
                    }
                    else
                    {
                        apiRequest.ExceptionMessage = result.Message;
                        apiRequest.StatusCode = 2;
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    // For FTP failures with an inner exception, the outer message is kept in
                    // RefColumnName4. The exception is then replaced by its inner one, so the
                    // logged message and stack trace come from the inner error.
                    if (obj.ServiceIntegratorInfo.IntegratorType == (int)IntegratorType.FTP && ex.InnerException != null)
                    {
                        apiRequest.RefColumnName4 = ex.Message;
                        string innerMessage = ex.InnerException != null ? ex.InnerException.Message : "";
                        ex = new Exception(innerMessage ?? "", ex.InnerException);
                    }
                    isException = true;
                    // This rolls back the whole request transaction, including work done by the
                    // caller before this call.
                    await request.RollbackTransactionAsync();
                    // The inner message is used when present, so a wrapped error is logged and
                    // returned with the text of its cause.
                    String exception = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                    apiRequest.ExceptionMessage = exception;
                    apiRequest.StackTrace = ex.InnerException == null ? ex.StackTrace : ex.InnerException.StackTrace;
                    apiRequest.InnerException = ex.InnerException == null ? "" : ex.InnerException.Message;
                    // The logged error code is built from ex.Message, while the returned code is
                    // built from the message chosen above. The two codes can differ when an inner
                    // exception exists.
                    apiRequest.ErrorCode = GetErrorCode(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                    apiRequest.StatusCode = 2;
                    return ActionResponse.CreateErrorResponse(GetErrorCode(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, exception), exception);
                }
            }
            finally
            {
                // This runs after every return inside the try, including the early error returns.
                // Only the queue path skips it.
                if (!isApiQueue)
                {

                    if (isUpdateIntegrator)
                    {
                        SelectRequest selectReq = SelectRequest.FromRequest(request);
                        // The service integrator is reloaded and saved through the caller's
                        // request after the main work. After a caught exception, this happens
                        // after the rollback.
                        ServiceIntegratorEntity integratorEntity = await _repository.GetAsync<ServiceIntegratorEntity>(selectReq, obj.ServiceIntegratorId);
                        integratorEntity.LastSyncDate = LastSyncDate;
                        ActionResponse<ServiceIntegratorEntity> data = await _repository.SaveAsync<ServiceIntegratorEntity>(request, integratorEntity);
                    }

                    if (isException)
                    {
                        // Updates the log row saved before sending with the final status code,
                        // message and response.
                        apiRequest.DataApiLogId = obj.DataApiLogid;
                        ActionResponse updatedApiLog =  await _dataApiManager.UpdateDataApiLogAsync(request, apiRequest);
                    }
                }
            }
        }

        /// <summary>
        /// The payload is passed through JSON into a parameter dictionary. For every request type
        /// listed, that dictionary is sent as Get_Options parameters.
        /// </summary>
        public async Task<ActionResponse> ExcuteServiceAsync(ActionRequest request, long ServiceIntegratorId, ExpandoObject obj)
        {
            ActionResponse result = new ActionResponse();

            SelectRequest srequest = SelectRequest.FromRequest(request);
            List<ServiceSetting> ServiceSettings = new List<ServiceSetting>();
           
            IProviderManager _providerManager = DependencyConfig.Resolve<IProviderManager>();
            DataApi dataApiInfo = new DataApi();
            IDataApiManager _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();

            // Starts with an empty override list. ExecuteIntegratorServiceAsync then loads the
            // stored settings itself, because obj.ServiceSettings only supplies overrides.
            Requests.ExecuteService executeRequest = new Requests.ExecuteService() { ServiceSettings = ServiceSettings };

            SelectResponse<ServiceIntegrator> serviceIntegratorInfo = await GetServiceIntegratorAsync(srequest, ServiceIntegratorId);
            if (serviceIntegratorInfo.Result != null)
            {
                executeRequest.ServiceIntegratorInfo = serviceIntegratorInfo.Result;

                SelectResponse<Service> serviceInfo = await _providerManager.GetServiceAsync(srequest, serviceIntegratorInfo.Result.ServiceId);
                if (serviceInfo.Result != null)
                {
                    executeRequest.ServiceIntegratorId = ServiceIntegratorId;
                    executeRequest.ServiceInfo = serviceInfo.Result;

                    executeRequest.PayLoad = obj;
                    if (serviceInfo.Result.DataApiId != 0)
                    {
                        SelectResponse<DataApi> dataApiInfoResult = await _dataApiManager.GetDataApiAsync(srequest, serviceInfo.Result.DataApiId);
                        dataApiInfo = dataApiInfoResult.Result;
                        executeRequest.DataApiInfo = dataApiInfo;
                        String jsonObj = System.Text.Json.JsonSerializer.Serialize(executeRequest.PayLoad);
                        // The ExpandoObject is serialized and parsed back as a dictionary, so each
                        // top-level key becomes one parameter. For example, {"id":7,"code":"A"}
                        // gives the parameters id and code.
                        IDictionary<string, object> parameters = JsonHelper.DeserializeJson(jsonObj, typeof(IDictionary<string, object>)) as IDictionary<string, object>;
                        // Set_Options stays null on both branches, so
                        // ExecuteIntegratorServiceAsync never queues this call and logs no
                        // RequestObject.
                        if (dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Get)
                        {
                            executeRequest.Get_Options = new Get_ApiOptions() { DataApiId = serviceInfo.Result.DataApiId, Parameters = parameters };
                        }
                        else if (dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Post
                            || dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Put
                            || dataApiInfo.RequestTypeId == (int)RequestType.Set_Data)
                        {
                            executeRequest.Get_Options = new Get_ApiOptions() { DataApiId = serviceInfo.Result.DataApiId, Parameters = parameters };
                        }
                    }
                    return await ExecuteIntegratorServiceAsync(request, executeRequest);
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("417", "Service Not Found");
                }
            }
            else
            {
                return ActionResponse.CreateErrorResponse("417", "ServiceIntegrator Not Found");
            }
        }

        /// <summary>
        /// The single parameter is named by the data API's ParamName1, and its value is
        /// PrimaryKeyId. GET calls use it as Get_Options, and the write types use it as
        /// Set_Options.
        /// </summary>
        public async Task<ActionResponse> ExcuteServiceAsync(ActionRequest request, long ServiceIntegratorId, string PrimaryKeyId)
        {
            ActionResponse result = new ActionResponse();

            SelectRequest srequest = SelectRequest.FromRequest(request);
            List<ServiceSetting> ServiceSettings = new List<ServiceSetting>();
            
            IProviderManager _providerManager = DependencyConfig.Resolve<IProviderManager>();
            DataApi dataApiInfo = new DataApi();
            IDataApiManager _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();

            Requests.ExecuteService executeRequest = new Requests.ExecuteService() { ServiceSettings = ServiceSettings };

            SelectResponse<ServiceIntegrator> serviceIntegratorInfo = await GetServiceIntegratorAsync(srequest, ServiceIntegratorId);
            if (serviceIntegratorInfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("417", "ServiceIntegrator Not Found");
            }
            executeRequest.ServiceIntegratorInfo = serviceIntegratorInfo.Result;
            SelectResponse<Service> serviceInfo = await _providerManager.GetServiceAsync(srequest, serviceIntegratorInfo.Result.ServiceId);
            if (serviceInfo.Result != null)
            {
                executeRequest.ServiceIntegratorId = ServiceIntegratorId;
                executeRequest.ServiceInfo = serviceInfo.Result;

                if (serviceInfo.Result.DataApiId != 0)
                {
                    SelectResponse<DataApi> dataApiInfoResult = await _dataApiManager.GetDataApiAsync(srequest, serviceInfo.Result.DataApiId);
                    dataApiInfo = dataApiInfoResult.Result;
                    executeRequest.DataApiInfo = dataApiInfo;
                    // Example: ParamName1 orderid with PrimaryKeyId 42 gives the single parameter
                    // orderid with the text 42.
                    IDictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add(dataApiInfo.ParamName1, PrimaryKeyId);
                    if (dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Get)
                    {
                        executeRequest.Get_Options = new Get_ApiOptions() { DataApiId = serviceInfo.Result.DataApiId, Parameters = parameters };
                    }
                    else if (dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Post 
                        || dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Put 
                        || dataApiInfo.RequestTypeId == (int)RequestType.Set_Data)
                    {
                        // Write types get Set_Options with Parameters only and no Data. RefColumn1
                        // to RefColumn4 settings with a value therefore make
                        // ExecuteIntegratorServiceAsync reject the call, and RequestObject is
                        // logged as null.
                        executeRequest.Set_Options = new Set_ApiOptions() { DataApiId = serviceInfo.Result.DataApiId, Parameters = parameters };
                    }
                }
                return await ExecuteIntegratorServiceAsync(request, executeRequest);
            }
            else
            {
                return ActionResponse.CreateErrorResponse("417", "Service Not Found");
            }
        }

        /// <summary>
        /// POST and PUT get Set_Options with no data or parameters. Settings come only from the
        /// caller.
        /// </summary>
        public async Task<ActionResponse> ExcuteServiceRequestAsync(ActionRequest request, Requests.ExecuteService obj)
        {
            ActionResponse result = new ActionResponse();
            // Built with a null transaction, so the lookups here do not take part in the caller's
            // transaction.
            SelectRequest srequest = new SelectRequest(null) { Identity = request.Identity };
            IProviderManager _providerManager = DependencyConfig.Resolve<IProviderManager>();
            IDataApiManager _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();

            SelectResponse<ServiceIntegrator> serviceIntegratorInfo = await GetServiceIntegratorAsync(srequest, obj.ServiceIntegratorId);
            if (serviceIntegratorInfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("417", "ServiceIntegrator Not Found");
            }
            DataApi dataApiInfo = new DataApi();

            // ServiceInfo is not set here, so ExecuteIntegratorServiceAsync loads the service on a
            // cache miss. IsDownload is copied from the caller.
            Requests.ExecuteService executeRequest = new Requests.ExecuteService()
            {
                ServiceSettings = obj.ServiceSettings,
                ServiceIntegratorId = obj.ServiceIntegratorId,
                ServiceIntegratorInfo = serviceIntegratorInfo.Result,
                IsDownload=obj.IsDownload

            };

            // The data API comes from the service integrator's DataApiId, not from the service's.
            if (serviceIntegratorInfo.Result.DataApiId != 0)
            {
                SelectResponse<DataApi> dataApiInfoResult = await _dataApiManager.GetDataApiAsync(srequest, serviceIntegratorInfo.Result.DataApiId);
                dataApiInfo = dataApiInfoResult.Result;
                executeRequest.DataApiInfo = dataApiInfo;
               
                // Only POST and PUT get a Set_Options, with no data or parameters. That makes
                // these calls eligible for queueing, while GET, Set_Data and other types get no
                // options and always run directly.
                if (dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Post
                    || dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Put)
                {
                    executeRequest.Set_Options = new Set_ApiOptions() { DataApiId = serviceIntegratorInfo.Result.DataApiId };
                }
            }


            result = await ExecuteIntegratorServiceAsync(request, executeRequest);
            return result;
        }

        /// <summary>
        /// The code here is matched against the service integrator's UniqueId, not its
        /// ServiceIntegratorCode.
        /// </summary>
        public async Task<ActionResponse> ExcuteServiceRequestAsync(ActionRequest request, String ServiceIntegratorCode, ExpandoObject Obj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // GetServiceIntegratorbyCodeAsync filters on the ServiceCode property, with no
            // IsUpdate condition.
            SelectResponse<ServiceIntegrator> serviceIntegratorInfo = await GetServiceIntegratorbyCodeAsync(srequest, ServiceIntegratorCode);
            if (serviceIntegratorInfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("417", ServiceIntegratorCode + " - ServiceCode does not exist");
            }
            List<ServiceSetting> ServiceSettings = new List<ServiceSetting>();

            DataApi dataApiInfo = new DataApi();

            IDataApiManager _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
            // ServiceIntegratorId stays 0, so ExecuteIntegratorServiceAsync looks the integrator
            // up again by the data API's ModuleName and MethodName. The row found here stays as
            // ServiceIntegratorInfo, because that field is filled there only when null.
            Requests.ExecuteService executeRequest = new Requests.ExecuteService() { ServiceSettings = ServiceSettings, ServiceIntegratorInfo = serviceIntegratorInfo.Result };

            String jsonObj = System.Text.Json.JsonSerializer.Serialize(Obj);
            // The dictionary is built for every request type, but only GET uses it. Write types
            // send the caller's object itself as Data.
            IDictionary<string, object> parameters = JsonHelper.DeserializeJson(jsonObj, typeof(IDictionary<string, object>)) as IDictionary<string, object>;
            if (serviceIntegratorInfo.Result.DataApiId != 0)
            {
                SelectResponse<DataApi> dataApiInfoResult = await _dataApiManager.GetDataApiAsync(srequest, serviceIntegratorInfo.Result.DataApiId);
                dataApiInfo = dataApiInfoResult.Result;
                executeRequest.DataApiInfo = dataApiInfo;
                if (dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Get)
                {
                    executeRequest.Get_Options = new Get_ApiOptions() { DataApiId = serviceIntegratorInfo.Result.DataApiId, Parameters = parameters };
                }
                else if (dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Post 
                    || dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Put 
                    || dataApiInfo.RequestTypeId == (int)RequestType.Set_Data)
                {
                    // Data holds the caller's object, so RefColumn nodes are read from it and it
                    // is logged as RequestObject.
                    executeRequest.Set_Options = new Set_ApiOptions() { DataApiId = serviceIntegratorInfo.Result.DataApiId, Data = Obj };
                }
            }
            return await ExecuteIntegratorServiceAsync(request, executeRequest);
        }

        /// <summary>
        /// Resolves the code among rows with IsUpdate false and returns that service integrator's
        /// data API. A DataApiId of 0 is passed on to GetDataApiAsync unchanged.
        /// </summary>
        public async Task<SelectResponse<DataApi>> GetDataApisbyCodeAsync(SelectRequest request, String ServiceIntegratorCode)
        {
            SelectResponse<DataApi> apiInfo = new SelectResponse<DataApi>();

            IDataApiManager _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
            SelectResponse<ServiceIntegrator> serviceIntegratorInfo = await GetServiceIntegratorAsync(request, ServiceIntegratorCode);
            if (serviceIntegratorInfo.Result == null)
            {
                return SelectResponse<DataApi>.CreateErrorResponse("417", ServiceIntegratorCode + " - ServiceCode does not exist");
            }
            apiInfo = await _dataApiManager.GetDataApiAsync(request, serviceIntegratorInfo.Result.DataApiId);
            return apiInfo;
        }

        /// <summary>
        /// The code is matched on ServiceIntegratorCode, only among rows with IsUpdate false.
        /// Set_Options parameters supplied by the caller replace the ones built here.
        /// </summary>
        public async Task<ActionResponse> ExecuteRequestByServiceCodeAsync(ActionRequest request, String ServiceCode, Requests.ExecuteService Obj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            SelectResponse<ServiceIntegrator> serviceIntegratorInfo = await GetServiceIntegratorAsync(srequest, ServiceCode);
            if (serviceIntegratorInfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("417", ServiceCode + " - ServiceCode does not exist");
            }
            List<ServiceSetting> ServiceSettings = new List<ServiceSetting>();
            DataApi dataApiInfo = new DataApi();

            IDataApiManager _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
            // Headers and ParentResult come from the caller, and the headers later replace
            // matching Header settings. ServiceIntegratorId stays 0, so
            // ExecuteIntegratorServiceAsync looks the integrator up again by the data API's module
            // and method names.
            Requests.ExecuteService executeRequest = new Requests.ExecuteService() { ServiceSettings = ServiceSettings, ServiceIntegratorInfo = serviceIntegratorInfo.Result, Headers = Obj.Headers, ParentResult = Obj.ParentResult };

            String jsonObj = System.Text.Json.JsonSerializer.Serialize(Obj.PayLoad);
            IDictionary<string, object> parameters = JsonHelper.DeserializeJson(jsonObj, typeof(IDictionary<string, object>)) as IDictionary<string, object>;
            // Starts empty, so a caller without Set_Options leaves the parameters built below in
            // place.
            IDictionary<string, object> param = new Dictionary<string, object>();
            if (Obj.Set_Options != null)
            {
                param = Obj.Set_Options.Parameters;
            }

            if (serviceIntegratorInfo.Result.DataApiId != 0)
            {
                SelectResponse<DataApi> dataApiInfoResult = await _dataApiManager.GetDataApiAsync(srequest, serviceIntegratorInfo.Result.DataApiId);
                dataApiInfo = dataApiInfoResult.Result;
                executeRequest.DataApiInfo = dataApiInfo;
                if (dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Get)
                {
                    executeRequest.Get_Options = new Get_ApiOptions() { DataApiId = serviceIntegratorInfo.Result.DataApiId, Parameters = parameters };
                }
                else if (dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Post 
                    || dataApiInfo.RequestTypeId == (int)RequestType.HTTP_Put 
                    || dataApiInfo.RequestTypeId == (int)RequestType.Set_Data)
                {
                    // Both Data and ListData are passed. For an array payload, such as the lead
                    // forms forwarded below, Data is null and ListData carries the rows.
                    executeRequest.Set_Options = new Set_ApiOptions() { DataApiId = serviceIntegratorInfo.Result.DataApiId, Data = Obj.PayLoad, ListData = Obj.ArrayPayLoad };
                }
                // Caller parameters replace the built ones only for write types. For GET,
                // Set_Options is null, so they are dropped.
                if (param.Count > 0 && executeRequest.Set_Options != null) executeRequest.Set_Options.Parameters = param;
                
            }
            return await ExecuteIntegratorServiceAsync(request, executeRequest);
        }

        /// <summary>
        /// Only Header-type settings whose name matches an input key are changed, and they are
        /// changed in place. A null input value clears the setting.
        /// </summary>
        public List<ServiceSetting> ReplaceHeaders(ActionRequest request, List<ServiceSetting> SourceSettings, Dictionary<string, object> InputParameters)
        {
            List<ServiceSetting> SettingsCollection = new List<ServiceSetting>();
            foreach (var setting in SourceSettings)
            {
                if (setting.SettingTypeId == (int)SettingType.Header)
                {
                    // On a dictionary, FirstOrDefault returns a default pair whose Key is null
                    // when nothing matches, and the check below treats a null Key as no match.
                    // Names are compared with exact, case-sensitive equality.
                    var inputParam = InputParameters.Where(a => a.Key == setting.SettingName).FirstOrDefault();
                    ServiceSetting SourceSetting = new ServiceSetting();
                    if (inputParam.Key != null)
                    {
                        // The value is stored as its ToString text, so the number 5 becomes "5".
                        setting.SettingValue = inputParam.Value == null ? null : inputParam.Value.ToString();
                    }
                }
                // Every setting, header or not, is added, so the returned list has the same count
                // and order as SourceSettings.
                SettingsCollection.Add(setting);
            }
            return SettingsCollection;
        }
        #endregion

        /// <summary>
        /// A node without '|' is read as a top-level key, and a missing key throws. A node with '|'
        /// is a path read one level at a time. For example, "order|id" first reads order as text,
        /// then parses that text and reads id. If the first segment does not appear anywhere in the
        /// serialized payload, the serialized payload itself is returned.
        /// </summary>
        private ActionResponse<string> _GetJsonProperty(string Node, ExpandoObject obj)
        {
            string refColumnValue = string.Empty;
            if (!Node.Contains('|'))
            {
                // A missing key throws KeyNotFoundException, and a key with a null value throws
                // NullReferenceException on ToString. Neither this method nor GetRefColumn catches
                // them, so from ExecuteIntegratorServiceAsync they end in its catch block.
                refColumnValue = ((IDictionary<string, object>)obj)[Node].ToString();
            }
            else
            {
                refColumnValue =System.Text.Json.JsonSerializer.Serialize(obj);
                string[] columnValues = Node.Split('|');
                // This is a plain substring test on the whole serialized text. The first segment
                // also passes when it appears only inside a value or as part of a longer key.
                if (refColumnValue.Contains(columnValues[0]))
                {
                    // Each segment, including the last, reads from the text left by the previous
                    // one. The first pass parses the full payload.
                    foreach (string val in columnValues)
                    {
                        try
                        {
                            object payLoad = JsonHelper.DeserializeJson(refColumnValue, typeof(ExpandoObject));
                            if (((IDictionary<string, object>)payLoad).ContainsKey(val))
                                refColumnValue = ((IDictionary<string, object>)payLoad)[val].ToString();
                            else
                                return ActionResponse<string>.CreateErrorResponse("417", val + " - Node not found in payload");
                        }
                        catch
                        {
                            // Any exception while parsing or reading a segment is reported the
                            // same way as a missing key.
                            return ActionResponse<string>.CreateErrorResponse("417", val + " - Node not found in payload");
                        }
                    }
                }
            }
            return ActionResponse<string>.CreateSuccessResponse("Success", refColumnValue);
        }

        /// <summary>
        /// Set_Options data is used before Get_Options parameters. If neither is present, or
        /// RefColumn is empty, RefColumn itself is returned as the value.
        /// </summary>
        public SelectResponse<string> GetRefColumn(SelectRequest request, Requests.ExecuteService obj, string RefColumn)
        {
            // Only the first branch that applies is used. When Set_Options is present, its Data
            // must be present too, even if Get_Options holds parameters.
            if (!string.IsNullOrEmpty(RefColumn))
                if (obj.Set_Options != null)
                {
                    // Data null gives an error with the code Error rather than 417.
                    // ExecuteIntegratorServiceAsync checks only the status, so it rejects both
                    // kinds with its own 417.
                    if (obj.Set_Options.Data != null)
                    {
                        ActionResponse<string> actionResponse = _GetJsonProperty(RefColumn, obj.Set_Options.Data);
                        if (actionResponse.Status == ResponseStatus.Failed)
                            return SelectResponse<string>.CreateErrorResponse("417", actionResponse.Message);
                        return SelectResponse<string>.CreateSuccessResponse("Success", actionResponse.Result);
                    }
                    else
                        return SelectResponse<string>.CreateErrorResponse("Error", RefColumn + " - RefColumn Data Not Found");
                }
                else if (obj.Get_Options != null)
                {
                    if (obj.Get_Options.Parameters != null)
                    {
                        // The parameters are passed through JSON into an ExpandoObject so the same
                        // node lookup used for Set_Options data works on them.
                        string parametersJson = System.Text.Json.JsonSerializer.Serialize(obj.Get_Options.Parameters);
                        ExpandoObject conv = JsonHelper.DeserializeJson(parametersJson, typeof(ExpandoObject)) as ExpandoObject;
                        ActionResponse<string> actionResponse = _GetJsonProperty(RefColumn, conv);
                        if (actionResponse.Status == ResponseStatus.Failed)
                            return SelectResponse<string>.CreateErrorResponse("417", actionResponse.Message);
                        return SelectResponse<string>.CreateSuccessResponse("Success", actionResponse.Result);
                    }
                    else
                        return SelectResponse<string>.CreateErrorResponse("Error", "No Data Found");

                }
            // Also reached when RefColumn is set but both option objects are null. The node name
            // itself then becomes the value, so RefColumn "orderid" with no options yields
            // "orderid".
            return SelectResponse<string>.CreateSuccessResponse("Success", RefColumn);

        }
        #endregion

        /// <summary>
        /// Turns social-media lead form entries into one dictionary per entry, mapping field name
        /// to value. They are forwarded as an array payload to the service code
        /// "facebooklead_saveleads".
        /// </summary>
        [ActionMethod(ApiName = "Facebookleads", AppName = "integrations", Description = "To get Code", UniqueName = "ellano_integrations_integrator_Facebookleads", MethodName = "facebookleads", ModuleName = "integrator", PackageName = "ellano", EnableLog = true)]
        public async Task<ActionResponse> FacebookAsync(ActionRequest request, ExpandoObject obj)
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            // leadObj collects one entry's fields and is replaced with a new dictionary after each
            // entry, so entries do not share fields.
            Dictionary<string, string> leadObj = new Dictionary<string, string>();
            try
            {
                IDictionary<string, object> dictObj = obj as IDictionary<string, object>;
                // A payload without a data key throws KeyNotFoundException, which the catch below
                // turns into an error response.
                var reobj = dictObj["data"];
                string jsonData = JsonSerializer.Serialize(reobj);
                // The data value is serialized and parsed back into typed FormEntry objects. Each
                // entry has field_data items, each with a name and a list of values.
                List<FormEntry> formEntries = JsonHelper.DeserializeJson<List<FormEntry>>(jsonData);

                for (int i = 0; i < formEntries.Count; i++)
                {
                    FormEntry entry = formEntries[i];

                    for (int j = 0; j < entry.field_data.Count; j++)
                    {
                        FieldData fieldData = entry.field_data[j];

                        // Example: an entry with the fields color ["red"] and size ["L"] becomes
                        // {"color":"red","size":"L"}.
                        for (int k = 0; k < fieldData.values.Count; k++)
                        {
                            string value = fieldData.values[k];
                            // Two values for the same field name make Add throw. The catch below
                            // turns that into an error response.
                            leadObj.Add(fieldData.name, value);
                        }

                    }
                    list.Add(leadObj);
                    leadObj = new Dictionary<string, string>();
                }


            }
            catch (Exception ex)
            {
                String exception = ex.InnerException == null ? ex.Message : ex.InnerException.Message;

                // Parsing errors return a failed response, with "Success" as the error code.
                return ActionResponse.CreateErrorResponse("Success", exception);
            }
           
            String leaddataObj = JsonSerializer.Serialize(list);

            // The dictionaries are passed through JSON to become ExpandoObjects, the element type
            // that ArrayPayLoad is given.
            List<ExpandoObject> expObj = JsonHelper.DeserializeJson(leaddataObj, typeof(List<ExpandoObject>)) as List<ExpandoObject>;
            // No PayLoad, headers or Set_Options are set, so only ArrayPayLoad reaches
            // ExecuteRequestByServiceCodeAsync.
            var executeService = new Requests.ExecuteService();
            executeService.ArrayPayLoad = expObj;
            var result=await ExecuteRequestByServiceCodeAsync(request, "facebooklead_saveleads", executeService);
            if (result.Status == ResponseStatus.Failed)
            {
                return ActionResponse.CreateErrorResponse("Errror", result.Message);
            }
            // The inner ActionResponse is placed as the Result of a new success response, so
            // callers find the service's result one level down.
            return ActionResponse.CreateSuccessResponse("Success",result);
        }

        #region Get Providers for All Apps

        /// <summary>
        /// The filter replaces any filter already on the request and is not added to it.
        /// </summary>
        [SelectMethod(ApiName = "get integrator providers", ParamName1 = "installedappid", AppName = "integrations", Description = "get providers by installedappid", UniqueName = "ellano_integrations_integrator_getProviders", MethodName = "getProviders", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<SelectResponse<List<Provider>>> GetIntegratorProvidersByInstalledAppAsync(SelectRequest request,long InstalledAppId)
        {
            Exp filter = Exp.Eq(Provider.Property.InstalledAppId.ToString(), InstalledAppId);
            request.Filter(filter);
            return await GetListAsync<Provider>(request);
        }

        [SelectMethod(ApiName = "get lead integrator provider data", ParamName1 = "providerid", AppName = "integrations", Description = "get lead provider data", UniqueName = "ellano_integrations_integrator_getLeadProviderdata", MethodName = "getprovidersdata", ModuleName = "integrator", PackageName = "ellano")]
        public async Task<SelectResponse<List<Service>>> GetServiceIntegratorsByProviderIdAsync(SelectRequest request, long ProviderId)
        {
            // Despite its name, this returns services, not service integrators: the provider's
            // services of type Request. The new filter replaces any filter already on the request.
            Exp filter = Exp.Eq(Service.Property.ProviderId.ToString(), ProviderId);
            filter &= Exp.Eq(Service.Property.ServiceTypeId.ToString(), (int)ServiceType.Request);
            request.Filter(filter);
            return await GetListAsync<Service>(request);
        }
        #endregion
    }
}
