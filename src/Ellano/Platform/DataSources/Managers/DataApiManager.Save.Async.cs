/*
 * Saves method-provider and data-API records inside a request-scoped transaction, each as an
 * insert or update of an entity passed to the shared repository. Both methods follow the same
 * order: open or join a transaction, decide between new and existing, copy the request's fields
 * onto a fresh entity, save it, then reread the stored record so the response carries what the
 * read path returns. Commit or rollback runs only when this call started the transaction, so a
 * caller that already holds one keeps control of it. SaveDataApiAsync also validates first and
 * removes the cached data API after saving.
 */
using System;
using Newtonsoft.Json;
using Ellano.Platform.Data;
using Ellano.Platform.Entities;
using Ellano.Platform.Objects;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Entities;
using System.Threading.Tasks;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Managers;
using Ellano.Core;
using System.Text.Json;
using System.Security.AccessControl;

namespace Ellano.Platform.DataSources.Managers
{
    internal partial class DataApiManager:BaseManager,IDataApiManager
    {
        /// <summary>
        /// Upserts a method provider keyed by UniqueId, so two saves with the same UniqueId update
        /// one record rather than creating two.
        /// </summary>
        public async Task<ActionResponse<MethodProvider>> SaveMethodProviderAsync( ActionRequest request,  Requests. MethodProvider obj)
        {
            // BeginTransactionAsync may join an outer transaction, and StartedLocal tells whether
            // this call owns the commit or rollback.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync ())
            {
                try
                {
                    var methodproviderEntity = new MethodProviderEntity();
                    // One select request built from the same request serves both the existence
                    // check and the reread after saving.
                    var srequest = Ellano.Platform.Data.SelectRequest.FromRequest(request);
                    var methodproviderinfo = await  GetMethodProviderAsync(srequest, obj.UniqueId);
                    // A null Result means no stored provider has this UniqueId, so the entity is
                    // marked new; otherwise the stored MethodProviderId becomes its __Id and the
                    // repository updates that record.
                    if(methodproviderinfo.Result == null)
                        methodproviderEntity.__IsNewEntity = true;
                    else{
                        methodproviderEntity.__Id = methodproviderinfo.Result.MethodProviderId;
                        methodproviderEntity.__IsNewEntity = false;
                    }
                    methodproviderEntity.MethodName = obj.MethodName;
                    methodproviderEntity.UniqueId = obj.UniqueId;
                    methodproviderEntity.RequestTypeId = obj.RequestTypeId;
                    methodproviderEntity.ParamTypes = obj.ParamTypes;
                    methodproviderEntity.SystemName = obj.SystemName;
                    methodproviderEntity.RequestJson = obj.RequestJson;
                    methodproviderEntity.IsAsync = obj.IsAsync;
                    // For a new record __Id is never set here, so the entity returned in the
                    // result is what supplies the id used for the reread.
                    var _result = await DataApiManager._repository.SaveAsync<MethodProviderEntity> (request, methodproviderEntity);
                    if (_result.Status == ResponseStatus.Success)
                    {
                        methodproviderEntity = _result.Result;
                        // Rereads by the saved id before committing, so the response reflects the
                        // stored state seen inside the same transaction.
                        var dataapiInfo = await  GetMethodProviderAsync(srequest,methodproviderEntity.__Id);
                        if(requestTrans.StartedLocal) await request.CommitTransactionAsync();
                        return ActionResponse<MethodProvider>.CreateSuccessResponse ("Method Provider saved Successfuly",  dataapiInfo.Result);
                    }
                    else
                    {
                        if(requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        // A failed save returns code 417 with a fixed message rather than the
                        // repository's own message.
                        return ActionResponse<MethodProvider>.CreateErrorResponse ("417", "Method Provider Save failed");
                    }
                }catch(Exception ex){
                    // Any exception in the try block, including one from the lookups, rolls back a
                    // transaction this call owns and returns the exception message under code 417.
                    if(requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<MethodProvider>.CreateErrorResponse("417",ex.Message.ToString());
                }
            }
        }
        /// <summary>
        /// UniqueName joins the package, app, module and method names with underscores, and
        /// EnableLog turns on logging for this action.
        /// </summary>
        [ActionMethod (ApiName="Save DataApi",
                       PackageName="ellano",
                       AppName="platform",
                       ModuleName="dataapis",
                       MethodName="savedataapi",
                       Description="To save dataapi",
                       UniqueName="ellano_platform_dataapis_savedataapi",
                        EnableLog = true)]
        public async Task<ActionResponse<DataApi>> SaveDataApiAsync (ActionRequest request, Requests. DataApi obj)
        {
            // Validation runs before any transaction opens, so a failed check touches no data and
            // returns code 1 with the validator's message and status.
            var validateResult = await obj.ValidateAsync(request);
            if (validateResult.Status == ResponseStatus.Failure)
            return new ActionResponse<DataApi>()
            {
                Code = "1",
                Message = validateResult.Message,
                Status = validateResult.Status
            };

            using (RequestTransaction requestTrans = await  request.BeginTransactionAsync())
            {
                var srequest = Data.SelectRequest.FromRequest(request);
                var dataapiEntity = new DataApiEntity();
                // Here the caller's DataApiId decides insert versus update: 0 means a new record,
                // and any other value is used as the id to update without first checking that it
                // exists.
                if(obj.DataApiId == 0)
                    dataapiEntity.__IsNewEntity = true;
                else{
                    dataapiEntity.__Id = obj.DataApiId;
                    dataapiEntity.__IsNewEntity = false;
                }
                dataapiEntity.UniqueId = obj.UniqueId;
                dataapiEntity.RequestTypeId = obj.RequestTypeId;
                dataapiEntity.IdValue = obj.IdValue;
                dataapiEntity.PackageName = obj.PackageName;
                dataapiEntity.ApiName = obj.ApiName;
                dataapiEntity.AppName = obj.AppName;
                dataapiEntity.ModuleName = obj.ModuleName;
                dataapiEntity.MethodName = obj.MethodName;
                dataapiEntity.MethodProviderId = obj.MethodProviderId;
                dataapiEntity.Description = obj.Description;
                dataapiEntity.FromUrl = obj.FromUrl;
                dataapiEntity.InstalledAppId = obj.InstalledAppId;
                // Null parameter names are stored as empty strings, so none of the eight ParamName
                // fields is null on the entity; for example, a null ParamName3 is saved as "".
                dataapiEntity.ParamName1 = obj.ParamName1 ?? "";
                dataapiEntity.ParamName2 = obj.ParamName2 ?? "";
                dataapiEntity.ParamName3 = obj.ParamName3 ?? "";
                dataapiEntity.ParamName4 = obj.ParamName4 ?? "";
                dataapiEntity.ParamName5 = obj.ParamName5 ?? "";
                dataapiEntity.ParamName6 = obj.ParamName6 ?? "";
                dataapiEntity.ParamName7 = obj.ParamName7 ?? "";
                dataapiEntity.ParamName8 = obj.ParamName8 ?? "";
                dataapiEntity.MappingJson = obj.MappingJson;
                dataapiEntity.ExecutionTypeId = obj.ExecutionTypeId;
                dataapiEntity.StaticFilter = obj.StaticFilter;
                dataapiEntity.IsDefault = obj.IsDefault;
                dataapiEntity.HasIdValue = obj.HasIdValue;
                dataapiEntity.ApiTypeId = obj.ApiTypeId;
                dataapiEntity.EnableLog = obj.EnableLog;
                // A null or empty RemoteId leaves remoteid unset on the new entity.
                if(!string.IsNullOrEmpty(obj.RemoteId))
                    dataapiEntity.remoteid = obj.RemoteId;
                var _dataapiresult = await DataApiManager._repository.SaveAsync<DataApiEntity> (request, dataapiEntity);
                if (_dataapiresult.Status == ResponseStatus.Success)
                {
                    dataapiEntity = _dataapiresult.Result;
                    // Removes the cached entry for the saved id before the reread and commit, so
                    // that cache does not keep the copy from before this save.
                    RemoveCachedDataApi(request, dataapiEntity.__Id);
                    var dataapiInfo = await  GetDataApiAsync(srequest,dataapiEntity.__Id);
                    if(requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse<DataApi>.CreateSuccessResponse("Data Api saved Successfuly",  dataapiInfo.Result);
                }
                else
                {
                    // On failure a transaction this call owns is rolled back, and the response
                    // uses code 417 with a fixed message.
                    if(requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<DataApi>.CreateErrorResponse("417", "Data Api Save failed");
                }
            }
        }
    }
}
