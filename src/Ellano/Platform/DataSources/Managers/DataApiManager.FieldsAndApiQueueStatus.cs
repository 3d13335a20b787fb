/*
 * Counts rows in the API queue table and moves in-progress queue items back to Draft. A memory
 * cache helper is resolved when the field is initialized, and the constructor loads the URL list
 * from the shared resource variables and creates a reflection helper.
 * GetApiQueueCountByStatusAsync adds a status condition to the request's filter and passes the
 * request on to GetApiQueueCountAsync, which counts the matching rows. ChangeApiQueueStatusAsync
 * loads the in-progress items and saves each one as Draft. It then calls ExecuteApiQueueAsync
 * once.
 */
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Entities;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Resources;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Data;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Net.Http;
using System.Dynamic;
using System.ComponentModel;

using UrlOptions = Ellano.Platform.DataSources.Infos.UrlOptions;
using ApiQueue = Ellano.Platform.DataSources.Infos.ApiQueue;
namespace Ellano.Platform.DataSources.Managers
{
    internal partial class DataApiManager : BaseManager, IDataApiManager
    {
        private readonly ICacheHelper _cacheHelper = DependencyConfig.Resolve<ICacheHelper>("MemCacheHelper");
        private readonly List<UrlOptions> _urlList;
        private readonly IReflectionHelper _reflectionHelper;

        public DataApiManager()
        {
            _urlList = Resources.Variables.UrlList;
            _reflectionHelper = new ReflectionHelper();
        }

        [SelectMethod(UniqueName = "ellano_platform_dataapis_getapiqueuecountbystatus", AppName = "platform", Description = "get api queue count", MethodName = "getapiqueuecountbystatus", PackageName = "ellano", ApiName = "get api queue count", ModuleName = "dataapis", HasIdValue = true)]
        public async Task<SelectResponse> GetApiQueueCountByStatusAsync(SelectRequest request, int ApiStatusId)
        {
            Exp exp = request.Filter();

            // A status of zero adds no condition, so the count uses the request's filter as it
            // stands; with status 3 and filter F, the count uses F AND ApiStatusId == 3.
            if (ApiStatusId != 0)
                exp &= Exp.Eq(ApiQueue.Property.ApiStatusId.ToString(), ApiStatusId);

            // The combined filter is written back into the request because GetApiQueueCountAsync
            // reads its filter from the request, not from a parameter.
            request.Filter(exp);

            return await GetApiQueueCountAsync(request);
        }

        [SelectMethod(UniqueName = "ellano_platform_dataapis_getapiqueuecount", AppName = "platform", Description = "get api queue count", MethodName = "getapiqueuecount", PackageName = "ellano", ApiName = "get api queue count", ModuleName = "dataapis")]
        public async Task<SelectResponse> GetApiQueueCountAsync(SelectRequest request)
        {
            Exp exp = request.Filter();

            // The instance is only used for its table name.
            ApiQueue info = new ApiQueue();
            var connection = GetConnection(request);

            // A request with no filter counts every row in the table.
            if (exp is null) exp = Exp.True;

            long count = await _nsdbContext.CountAsync(connection, info.__TableName, exp);

            // Only TotalRecords is set, so callers get a count and no records.
            var response = new SelectResponse();

            response.TotalRecords = count;

            return response;
        }

        [ActionMethod(UniqueName = "ellano_platform_dataapis_changeapiqueuestatus", ApiName = "ChangeApiQueueStatus", AppName = "platform", PackageName = "ellano", ModuleName = "dataapis", MethodName = "changeapiqueuestatus", Description = "To Change the InProgress items to Draft Stage")]
        public async Task<ActionResponse> ChangeApiQueueStatusAsync(ActionRequest request)
        {
            // The action request is copied into a select request so the status filter can be
            // applied to it for the lookups that follow.
            SelectRequest req = SelectRequest.FromRequest(request);

            // Only in-progress items are reset.
            req.Filter(Exp.Eq(ApiQueue.Property.ApiStatusId.ToString(), (int)ApiStatus.Inprogress));

            SelectResponse<List<ApiQueue>> apiQueueInfo = await GetApiQueueItemsAsync(req);

            // An empty result returns error code "417" and does not trigger queue execution.
            if (apiQueueInfo.Result.Count != 0)
            {
                foreach (ApiQueue item in apiQueueInfo.Result)
                {
                    // Each item is reloaded as an entity by its id, and any item that is no longer
                    // found is skipped.
                    ApiQueueEntity apiQueueEntity = await _nsRepository.GetAsync<ApiQueueEntity>(req, item.ApiQueueId);

                    if (!(apiQueueEntity is null))
                    {
                        apiQueueEntity.ApiStatus = ApiStatus.Draft.ToString();
                        apiQueueEntity.ApiStatusId = (int)ApiStatus.Draft;
                        // The queue id is copied into __Id before the entity is saved with the
                        // original action request.
                        apiQueueEntity.__Id = apiQueueEntity.ApiQueueId;

                        ActionResponse<ApiQueueEntity> finalStatus = await _nsRepository.SaveAsync<ApiQueueEntity>(request, apiQueueEntity);
                    }
                }

                // Queue execution runs once, after all items are reset, and is not awaited here.
                ExecuteApiQueueAsync(request);

                return ActionResponse.CreateSuccessResponse("Success", "Inprogress items are moved to Draft stage");
            }
            else
                return ActionResponse.CreateErrorResponse("417", "No Data Found");
        }
    }
}
