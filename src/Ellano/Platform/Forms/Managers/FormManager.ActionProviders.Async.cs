/*
 * Serves the links between forms and action providers. It reads them, saves and deletes them, and
 * runs the providers attached to a form. Query methods either add an equality condition to the
 * caller's SelectRequest filter and write it back into the request, or apply their condition only
 * when that filter is still Exp.Empty, and then call GetListAsync or GetSingleAsync. Write methods
 * open a request transaction, then commit or roll back only when that transaction was started here
 * (StartedLocal), so an outer caller's transaction is left for that caller to finish.
 * ExecuteActionProvidersAsync loads the active providers of one type for a form, creates each from
 * its AssemblyName through reflectionHelper, and passes each one's output object and primary-key
 * value on to the next.
 */
using System.Linq;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.DataSources.Attributes;
using ActionProvider = Ellano.Platform.Forms.Infos.ActionProvider;
using FormActionProvider = Ellano.Platform.Forms.Infos.FormActionProvider;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager
    {
        [SelectMethod(
        ApiName = "get  action Providers", ParamName1 = "formid",
        AppName = "platform", Description = "get  action Providers",
        UniqueName = "ellano_platform_forms_getactionproviders",
        MethodName = "getactionproviders", ModuleName = "forms",
        PackageName = "ellano")]
        public async Task<SelectResponse<List<FormActionProvider>>> GetActionProvidersAsync(SelectRequest request, long FormId)
        {
            // The form condition is used only when the caller sent no filter; a caller-supplied
            // filter replaces it entirely, so the list is then not limited to FormId.
            if (request.Filter() == Exp.Empty)
                request.Filter(
                        Exp.Eq(FormActionProvider.Property.FormId.ToString(), FormId)
                    );

            return await GetListAsync<FormActionProvider>(request);
        }

        /// <summary>
        /// Appends to any existing filter with AND, so only active links of one action type on one
        /// form remain. For FormId 42 and type 3 the filter becomes (caller filter) AND FormId=42
        /// AND ActionType=3 AND IsActive=true. ExecuteActionProvidersAsync relies on this overload.
        /// </summary>
        public async Task<SelectResponse<List<FormActionProvider>>> GetActionProvidersAsync(SelectRequest request, long FormId, int actionprovidertypeid)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(FormActionProvider.Property.FormId.ToString(), FormId);
            exp &= Exp.Eq(FormActionProvider.Property.ActionType.ToString(), actionprovidertypeid);
            exp &= Exp.Eq(FormActionProvider.Property.IsActive.ToString(), true);
            // The combined filter is stored back on the request object, so reusing the same
            // SelectRequest for another query carries these conditions into it.
            request.Filter(exp);
            return await GetListAsync<FormActionProvider>(request);
        }

        public List<Providers.IFormActionProvider> GetActionProvidersAsync()
        {
            // Returns every IFormActionProvider implementation reflectionHelper resolves; it runs
            // synchronously and returns a plain list rather than a task.
            return reflectionHelper.ResolveAll<Providers.IFormActionProvider>().ToList();
        }

        [SelectMethod(
        ApiName = "get AllFormActionProviders",
        AppName = "platform", Description = "get all FormActionProviders",
        UniqueName = "ellano_platform_forms_AllFormActionProviders",
        MethodName = "getallformactionproviders", ModuleName = "forms",
        PackageName = "ellano")]
        public async Task<SelectResponse<List<FormActionProvider>>> GetAllFormActionProvidersAsync(SelectRequest request)
        {
            // No condition is added: only the caller's filter and paging decide which links come
            // back.
            return await GetListAsync<FormActionProvider>(request);
        }
        [SelectMethod(
        ApiName = "get form action", ParamName1 = "actionprovidertype",
        AppName = "platform", Description = "get all form action",
        UniqueName = "ellano_platform_forms_getformaction",
        MethodName = "getformaction", ModuleName = "forms",
        PackageName = "ellano")]
        public async Task<SelectResponse<List<ActionProvider>>> GetFormActionAsync(SelectRequest request, int ActionProviderType)
        {
            // Narrows the catalogue of ActionProvider definitions, not form links, to one
            // ActionProviderType on top of the caller's filter.
            var exp = request.Filter();
            exp &= Exp.Eq(ActionProvider.Property.ActionProviderType.ToString(), ActionProviderType);
            request.Filter(exp);
            return await GetListAsync<ActionProvider>(request);
        }

        /// <summary>
        /// This overload differs from the list version only by taking a long. The id is matched
        /// against ActionProvider.ActionProviderId and a single record is returned.
        /// </summary>
        [SelectMethod(
        ApiName = "get form  action Provider", ParamName1 = "formactionproviderid",
        AppName = "platform", Description = "get form action Provider",
        UniqueName = "ellano_platform_forms_getformactionprovider",
        MethodName = "getformactionproviderbyid", ModuleName = "forms",
        PackageName = "ellano")]
        public async Task<SelectResponse<ActionProvider>> GetFormActionAsync(SelectRequest srequest, long FormActionProviderId)
        {
            var exp = srequest.Filter();
            exp &= Exp.Eq(ActionProvider.Property.ActionProviderId.ToString(), FormActionProviderId);
            srequest.Filter(exp);
            return await GetSingleAsync<ActionProvider>(srequest);
        }
        [SelectMethod(
        ApiName = "get formactions autocomplete",
        AppName = "platform", ParamName1 = "actionprovidertypeid", ParamName2 = "term", ParamName3 = "authtoken",
        Description = "to get formactionproviders",
        UniqueName = "ellano_platform_forms_getformactionsautocomplete",
        MethodName = "formactionsautocomplete", ModuleName = "forms",
        PackageName = "ellano")]
        public async Task<SelectResponse<List<Option>>> FormActionsAutoCompleteAsync(SelectRequest srequest, int ActionProviderTypeId, string term, string authtoken)
        {
            var exp = srequest.Filter();
            // A null or empty term adds nothing, and so does the literal text "undefined", so an
            // unset client value does not become a LIKE condition.
            if (!string.IsNullOrEmpty(term) && term != "undefined") exp &= Exp.Like(ActionProvider.Property.ActionName.ToString(), term);
            srequest.Filter(exp);
            // Paging (0, 10) is set on the same request that GetFormActionAsync reads next.
            srequest.SetPaging(0, 10);

            // ActionProviderTypeId is an int, so this binds to the list overload, which ANDs the
            // type condition onto the term filter set above.
            var result = await GetFormActionAsync(srequest, ActionProviderTypeId);
            List<Option> options = new();
            // The label is built from ActionProviderId twice, the second argument is ActionName,
            // and the value is the id as text. For id 7 the label reads "7 (7)".
            if (result.Result.Count > 0)
                options = result.Result.Select(obj => new Option($"{obj.ActionProviderId.ToString()} ({obj.ActionProviderId.ToString()})", obj.ActionName, obj.ActionProviderId.ToString())).ToList();
            else
            {
                // When nothing matches, a single placeholder with value "0" is returned, so
                // callers always receive at least one option.
                options.Add(new Option("No item found", "", "0"));
            }
            SelectResponse<List<Option>> autoCompleteoption = new() { Result = options };
            return autoCompleteoption;

        }
        /// <summary>
        /// Exact match on UniqueId, returning a single ActionProvider definition.
        /// </summary>
        public async Task<SelectResponse<ActionProvider>> GetActionProviderByUnqueIdAsync(SelectRequest srequest, string actionproviderUniqueId)
        {
            var exp = srequest.Filter();
            exp &= Exp.Eq(ActionProvider.Property.UniqueId.ToString(), actionproviderUniqueId);
            srequest.Filter(exp);
            return await GetSingleAsync<ActionProvider>(srequest);
        }
        /// <summary>
        /// Same rule as the form-id lookup above: the id condition applies only to an empty filter.
        /// SaveActionProviderAsync uses this to reload the row it just saved.
        /// </summary>
        public async Task<SelectResponse<List<FormActionProvider>>> GetActionProviderAsync(SelectRequest request, long FormActionProviderId)
        {
            if (request.Filter() == Exp.Empty)
                request.Filter(
                        Exp.Eq(FormActionProvider.Property.FormActionProviderId.ToString(), FormActionProviderId)
                    );

            return await GetListAsync<FormActionProvider>(request);
        }

        /// <summary>
        /// Lists every form link that points at one ActionProvider, with the condition ANDed onto
        /// the caller's filter.
        /// </summary>
        public async Task<SelectResponse<List<FormActionProvider>>> GetFormActionProvidersAsync(SelectRequest srequest, long actionProviderId)
        {

            var exp = srequest.Filter();
            exp &= Exp.Eq(FormActionProvider.Property.ActionProviderId.ToString(), actionProviderId);
            srequest.Filter(exp);
            return await GetListAsync<FormActionProvider>(srequest);
        }

        public async Task<SelectResponse<List<ActionProvider>>> GetActionProvidersByActionProviderTypeAsync(SelectRequest srequest, int ProviderType)
        {
            var exp = srequest.Filter();
            exp &= Exp.Eq(ActionProvider.Property.ActionProviderType.ToString(), ProviderType);
            srequest.Filter(exp);
            return await GetListAsync<ActionProvider>(srequest);
        }

        /// <summary>
        /// Exact, case as stored, match on ActionName, returning one ActionProvider.
        /// </summary>
        public async Task<SelectResponse<ActionProvider>> GetruleFormActionAsync(SelectRequest srequest, string actionprovidername)
        {
            var exp = srequest.Filter();
            exp &= Exp.Eq(ActionProvider.Property.ActionName.ToString(), actionprovidername);
            srequest.Filter(exp);
            return await GetSingleAsync<ActionProvider>(srequest);
        }
        /// <summary>
        /// Inserts when FormActionProviderId is 0, otherwise updates the stored row. Zero ids and
        /// indexes and an empty RemoteId keep the stored values, so these fields cannot be set to 0
        /// or blank here. For an existing row with FormId 42, a request with FormId 0 and
        /// ActionProviderIndex 5 keeps FormId 42 and sets the index to 5.
        /// </summary>
        public async Task<ActionResponse<List<FormActionProvider>>> SaveActionProviderAsync(ActionRequest request, Requests.ActionProvider obj)
        {
            var srequest= SelectRequest.FromRequest(request);
            var actionEntity = new FormActionProviderEntity();

            // The transaction handle is disposed when the method returns on any path.
            using var requestTrans = await request.BeginTransactionAsync();

            if (obj.FormActionProviderId == 0)
                actionEntity.__IsNewEntity = true;
            else
            {
                // A missing row ends the call with a "417" error before any field is copied.
                actionEntity = await _repository.GetAsync<FormActionProviderEntity>(srequest, obj.FormActionProviderId);
                if (actionEntity == null)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<List<FormActionProvider>>.CreateErrorResponse("417", "Form Action Provider Does not Exist");
                }
            }
            actionEntity.__Id = obj.FormActionProviderId != 0 ? obj.FormActionProviderId : actionEntity.__Id;
            actionEntity.ActionProviderId = obj.ActionProviderId != 0 ? obj.ActionProviderId : actionEntity.ActionProviderId;
            actionEntity.FormId = obj.FormId != 0 ? obj.FormId : actionEntity.FormId;
            actionEntity.ActionProviderIndex = obj.ActionProviderIndex != 0 ? obj.ActionProviderIndex : actionEntity.ActionProviderIndex;
            actionEntity.remoteid = !string.IsNullOrEmpty(obj.RemoteId) ? obj.RemoteId : actionEntity.remoteid;
            // IsActive is always taken from the request, unlike the fields above, so omitting it
            // writes its default value.
            actionEntity.IsActive = obj.IsActive;

            var result = await _repository.SaveAsync(request, actionEntity);

            if (result.Status == ResponseStatus.Success)
            {
                // The entity returned by the repository replaces the local one, so __Id below is
                // the value the save produced.
                actionEntity = result.Result;
                // The saved row is reloaded inside the still-open transaction, before commit. If
                // srequest already carries a filter, the id condition is skipped and that filter
                // decides the list.
                var actioninfo = await GetActionProviderAsync(srequest, actionEntity.__Id);

                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse<List<FormActionProvider>>.CreateSuccessResponse("Action Provider Save Successfuly", actioninfo.Result);
            }
            else
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse<List<FormActionProvider>>.CreateErrorResponse("417", "Action Provider Save failed");
            }
        }

        /// <summary>
        /// Runs, in query order, the active providers of ProviderType configured for FormId. The
        /// result holds the final expando object and primary-key value.
        /// </summary>
        private async Task<ActionResponse<ExecuteActionProvider>> ExecuteActionProvidersAsync(ActionRequest request, long FormId, Enums.FormActionProvider ProviderType, System.Dynamic.ExpandoObject ExpObj, List<DocParameter> docParametersList, long defaultPKValue, FormSaveObject FormObj,bool isCreateForm)
        {
            var srequest = SelectRequest.FromRequest(request);
            var formActionProvidersInfo = await GetActionProvidersAsync(srequest, FormId, (int)ProviderType);
            var formActionProviders = formActionProvidersInfo.Result as List<FormActionProvider>;
            // With no configured providers, the caller's object and key value come back unchanged
            // as a success.
            if (formActionProviders == null || formActionProviders.Count == 0)
            {
                return new ActionResponse<ExecuteActionProvider>() { Code = "200", Status = ResponseStatus.Success, Message = "Success", Result = new ExecuteActionProvider { ExpandoObject = ExpObj, defaultPKValue = defaultPKValue } };
            }
            // When every row is skipped below, this initial response is the one whose Message the
            // method returns.
            var controlResult = new ActionResponse<Providers.FormActionResponse>();
            var obj = new System.Dynamic.ExpandoObject();
            dynamic actionProvExpando = new System.Dynamic.ExpandoObject();
            // Post actions (EmailDocument) all get this one wrapper, holding the doc parameters
            // and the original request object. Because of that, output from an earlier provider
            // never reaches them as input. Types other than these and PreAction get no
            // RequestObject at all.
            if (ProviderType == Enums.FormActionProvider.EmailDocument)
            {
                actionProvExpando.DocParameters = docParametersList;
                actionProvExpando.RequestObj = ExpObj;
            }
            if (formActionProviders != null && formActionProviders.Count > 0)
            {
                // PreAction providers start from the caller's object, and each later one receives
                // the previous provider's Obj.
                obj = ExpObj;
                foreach (var actionProp in formActionProviders)
                {
                    // Rows with no AssemblyName, or whose type reflectionHelper cannot create, are
                    // skipped without error.
                    if (!string.IsNullOrEmpty(actionProp.AssemblyName))
                    {
                        var providerObj = reflectionHelper.Create<Providers.IFormActionProvider>(actionProp.AssemblyName);
                        if (providerObj != null)
                        {
                            // IdValue is filled with FormId as well. The key value passed is the
                            // one produced by the previous provider.
                            var formActionProviderObject = new Providers.FormActionProviderObject()
                            {
                                DefaultPKValue = defaultPKValue,
                                DocParametersList = docParametersList,
                                FormId = FormId,
                                IdValue = FormId,
                                IsCreateForm = isCreateForm,
                                InstalledAppId = FormObj.FormInstalledAppId
                            };
                            if (ProviderType == Enums.FormActionProvider.EmailDocument)
                            {
                                formActionProviderObject.RequestObject = actionProvExpando;
                            }
                            else if (ProviderType == Enums.FormActionProvider.PreAction)
                            {
                                formActionProviderObject.RequestObject = obj;
                            }

                            controlResult = await providerObj.ExecuteAsync(request, formActionProviderObject);
                            // The chain stops at the first failure or null result. With three
                            // providers where the second fails, the third never runs. The response
                            // has no object, and its key value is the one the first provider
                            // produced.
                            if (controlResult.Status == ResponseStatus.Failure || controlResult.Result == null)
                            {
                                return new ActionResponse<ExecuteActionProvider>() { Code = "417", Status = ResponseStatus.Failure, Message = controlResult.Message.ToString(), Result = new ExecuteActionProvider { ExpandoObject = null, defaultPKValue = defaultPKValue } };
                            }
                            // Both values are carried forward for every type. For EmailDocument
                            // the returned object still changes even though each provider's input
                            // wrapper does not.
                            obj = controlResult.Result.Obj;
                            defaultPKValue = controlResult.Result.PkValue;
                        }
                    }
                }
            }
            // Returns the object and key value produced by the last provider that ran.
            return new ActionResponse<ExecuteActionProvider>() { Code = "200", Status = ResponseStatus.Success, Message = controlResult.Message.ToString(), Result = new ExecuteActionProvider { ExpandoObject = obj, defaultPKValue = defaultPKValue } };
        }


        /// <summary>
        /// Loads the link row, sets only IsActive, and saves it. Because the typed lookup filters
        /// on IsActive=true, an inactive link is no longer run by ExecuteActionProvidersAsync.
        /// </summary>
        [ActionMethod(
        ApiName = "Update Action Provider Status",
        AppName = "platform", ParamName1 = "formActionproviderid", ParamName2 = "isactive", Description = "update action provider status",
        UniqueName = "ellano_forms_updateactionproviderstatus",
        MethodName = "updateactionproviderstatus",
        ModuleName = "forms",
        PackageName = "ellano")]
        public async Task<ActionResponse> UpdateActionProviderStatusAsync(ActionRequest request, Int64 formActionProviderId, bool isActive)
        {
            var srequest = SelectRequest.FromRequest(request);
            var actionEntity = new FormActionProviderEntity();

            using var requestTrans = await request.BeginTransactionAsync();

            actionEntity = await _repository.GetAsync<FormActionProviderEntity>(srequest, formActionProviderId);
            // A missing row returns "417" and rolls back a locally started transaction.
            if (actionEntity == null)
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse.CreateErrorResponse("417", "Form Action Provider Does not Exist");
            }

            actionEntity.IsActive = isActive;
            var result = await _repository.SaveAsync(request, actionEntity);
            if (result.Status == ResponseStatus.Success)
            {
                // The form's stored JSON is refreshed only when the link belongs to a form (FormId
                // not 0), and this happens inside the transaction before commit.
                if (actionEntity.FormId != 0)
                {
                    await UpdateFormJsonsAsync(request, true, true, actionEntity.FormId);
                }

                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Action Provider Saved Successfuly", result.Result);
            }
            else
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse.CreateErrorResponse("417", "Action Provider Save failed");
            }
        }

        /// <summary>
        /// The ActionProviderId argument is used as the FormActionProviderEntity key, so the row
        /// removed is the form link. The ActionProvider definition stays.
        /// </summary>
        [ActionMethod(
        ApiName = "Delete ActionProviders",
        AppName = "platform", ParamName1 = "actionproviderid", Description = "Deleting ActionProviders",
        UniqueName = "ellano_forms_deleteActionProviders",
        MethodName = "deleteactionprovider",
        ModuleName = "forms",
        PackageName = "ellano")]
        public async Task<ActionResponse<FormActionProvider>> DeleteActionProvidersAsync(ActionRequest request, Int64 ActionProviderId)
        {
            using var requestTrans = await request.BeginTransactionAsync();

            var result = await _repository.DeleteAsync<FormActionProviderEntity>(request, ActionProviderId);
            // Only a Failure status rolls back. Any other status commits and reports success with
            // a null result.
            if (result.Status == ResponseStatus.Failure)
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse<FormActionProvider>.CreateErrorResponse("417", $"Error while Deleting Action Provider : {result.Message}");
            }

            if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
            return ActionResponse<FormActionProvider>.CreateSuccessResponse("ActionProvider Deleted Successfully", null);
        }
    }
}
