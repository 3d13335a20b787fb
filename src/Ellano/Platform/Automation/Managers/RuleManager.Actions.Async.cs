/*
 * Reads action records and keeps them in line with the action provider classes found at runtime.
 * Lookups by id or system name AND one equality condition onto any filter already on the request,
 * and return a single row through GetSingleAsync. RefreshActionProvidersAsync calls
 * _GetActionAsync for each provider to decide between insert and update, then makes sure every
 * event the provider reports exists, all inside one request transaction. ExecuteQueryActionAsync
 * runs a raw statement through a database context resolved from the container.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Providers;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Automation;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        ///<summary>
        /// get action by actionid
        ///</summary>
        [SelectMethodAttribute(ApiName = "get action by actionid", AppName = "notificationrule", Description = "get action by actionid", UniqueName = "ellano_actions_getactionbyactionid", MethodName = "getaction", ModuleName = "platform", PackageName = "ellano", ParamName1 = "ActionId")]
        public async Task<SelectResponse<Infos.Action>> GetActionAsync(SelectRequest sRequest, long actionId)
        {
            // The ActionId condition picks one record, and GetSingleAsync returns at most one
            // Action.
            var filter = Exp.Eq(Infos.Action.Property.ActionId.ToString(), actionId);

            // A caller filter is kept and ANDed with the id condition. For example, a caller
            // filter on SystemName plus actionId 5 matches only a row meeting both. With no caller
            // filter the id condition is used alone.
            filter = sRequest.Filter() is null ? filter : sRequest.Filter() & filter;
            return await GetSingleAsync<Infos.Action>(sRequest.Filter(filter));
        }

        /// <summary>
        /// get actions
        /// </summary>
        [SelectMethodAttribute(ApiName = "get actions", AppName = "notificationrule", Description = "get actions", UniqueName = "ellano_actions_getactions", MethodName = "getactions", ModuleName = "platform", PackageName = "ellano")]
        public async Task<SelectResponse<List<Infos.Action>>> GetActionsAsync(SelectRequest sRequest)
        {
            // The request is passed through unchanged, so the caller's own filter and sort decide
            // which actions come back.
            return await GetListAsync<Infos.Action>(sRequest);
        }

        /// <summary>
        /// refresh action providers
        /// </summary>
        public async Task<ActionResponse> RefreshActionProvidersAsync(ActionRequest aRequest)
        {
            // The commit and rollback below run only when StartedLocal is true, so a caller that
            // already opened a transaction keeps control of finishing it.
            using (var requestTrans = await aRequest.BeginTransactionAsync())
            {
                try
                {
                    var sRequest = SelectRequest.FromRequest(aRequest);
                    // Every class implementing IActionProvider that the reflection helper finds is
                    // synced. The second CreateInstance argument also allows non-public
                    // parameterless constructors.
                    IEnumerable<System.Type> actionProviders = _reflectionHelper.FindClassesOfType<IActionProvider>();
                    foreach (System.Type actionProvider in actionProviders)
                    {
                        IActionProvider provider = (IActionProvider)System.Activator.CreateInstance(actionProvider, true);
                       
                        var entity = new ActionEntity();
                        // Stored actions are matched by the provider's SystemName, so that value
                        // links provider classes to rows. A null Result means the provider has no
                        // row yet and gets a new entity.
                        var actionInfoRes = await _GetActionAsync(sRequest, provider.SystemName.ToString());
                        var actionInfo = actionInfoRes.Result;
                        if (actionInfo is null)
                        {
                            entity.SystemName = provider.SystemName.ToString();
                            entity.__IsNewEntity = true;
                        }
                        else
                        {
                            // An existing row is reloaded as an entity by its ActionId, so the
                            // save below updates it instead of inserting.
                            entity = await _repository.GetAsync<ActionEntity>(sRequest, actionInfo.ActionId);
                        }
                        // These fields are overwritten from the provider on every refresh, so
                        // values changed in storage are replaced each time this runs.
                        entity.ActionName = provider.ActionName;
                        entity.AssemblyName = provider.ClassPackage.ToString();
                        entity.JsUrl = provider.JsUrl;
                        entity.JsVariableName = provider.JsVariableName;
                        await _repository.SaveAsync(aRequest, entity);

                        // Events the provider can raise are created if absent, with type
                        // ProviderEvent. A null list is skipped.
                        var dependantEvents = provider.GetResultActions();
                        if (dependantEvents != null)
                        {
                            foreach (var dependantEvent in dependantEvents)
                            {
                                await _GetOrCreateEventAsync(sRequest, dependantEvent.SystemName, dependantEvent.EventName, EventType.ProviderEvent, 0);
                            }
                        }
                    }
                    if (requestTrans.StartedLocal) await aRequest.CommitTransactionAsync();

                }
                catch (System.Exception ex)
                {
                    // Any exception from a provider, lookup or save aborts the whole refresh. Work
                    // already done for earlier providers is rolled back when the transaction is
                    // local, and the error returns with code 1 and the exception message.
                    if (requestTrans.StartedLocal) await aRequest.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("1", ex.Message);
                }
            }
            return ActionResponse.CreateSuccessResponse("Providers successfully refreshed");
        }


        /// <summary>
        /// ExecuteQueryActionAsync
        /// </summary>
        public async Task<int> ExecuteQueryActionAsync(ActionRequest request, string query, bool isasync, List<Ellano.Data.Parameter> parameters,Ellano.Data.Enums.InstructionType instructionType)
        {
            // The database context is resolved on every call rather than held in a field.
            Ellano.Data.IDbContext _dbContext = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Data.IDbContext>();
            var connection = GetConnectionAsync(request);
            int result = 0;
            // When isasync is true the affected count is not kept and the method returns 0.
            // Otherwise it returns the value ExecuteAsync reports.
            if (isasync)
            {
                await _dbContext.ExecuteAsync(connection, query,instructionType, parameters);
            }
            else
            {
                result = await _dbContext.ExecuteAsync(connection, query,instructionType, parameters);
            }
            return result;
        }



        #region Support Methods

        /// <summary>
        /// _GetActionAsync
        /// </summary>
        public async Task<SelectResponse<Infos.Action>> _GetActionAsync(SelectRequest sRequest, string systemName)
        {
            // This is a lookup by SystemName that ANDs onto the caller filter in the same way as
            // GetActionAsync. RefreshActionProvidersAsync treats a null Result as meaning no
            // stored action has that name.
            var filter = Exp.Eq(Infos.Action.Property.SystemName.ToString(), systemName);

            filter = sRequest.Filter() is null ? filter : sRequest.Filter() & filter;
            return await GetSingleAsync<Infos.Action>(sRequest.Filter(filter));
        }

        #endregion Support Methods



    }
}
