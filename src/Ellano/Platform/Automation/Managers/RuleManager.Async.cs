/*
 * Holds the rule-level operations of RuleManager: reading one rule, saving a rule with its related
 * records, and deleting a rule with everything attached to it. The constructor resolves shared
 * services used across the class, such as the reflection helper used when refreshing providers.
 * SaveRuleAsync validates, writes the rule row, then saves the active instance, event group and
 * conditions under the same request transaction before reading the rule back. DeleteRuleAsync
 * removes events, conditions, actions and active instances before the rule row, and rolls back on
 * the first failure.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Automation;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Automation.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Managers;
using Action = System.Action;

namespace Ellano.Platform.Automation.Managers;

internal partial class RuleManager : BaseManager_Ext, IRuleManager
{
    /// <summary>
    /// These are filled once in the constructor from DependencyConfig. Being readonly, they cannot
    /// be replaced afterwards.
    /// </summary>
    private readonly IReflectionHelper _reflectionHelper = null;
    private readonly IDocTypeManager _doctypeManager = null;
    private readonly IDataListManager _datalistManager = null;
    private readonly IMembershipManager _membershipManager = null;
    private readonly IIdentityManager _identityManager = null;

    /// <summary>
    /// The parameterless constructor resolves every dependency from the container, so these
    /// services must be registered before a RuleManager is created.
    /// </summary>
    public RuleManager()
    {
        _doctypeManager = DependencyConfig.Resolve<IDocTypeManager>();
        _reflectionHelper = DependencyConfig.Resolve<IReflectionHelper>();
        _datalistManager = DependencyConfig.Resolve<IDataListManager>();
        _membershipManager = DependencyConfig.Resolve<IMembershipManager>();
        _identityManager = DependencyConfig.Resolve<IIdentityManager>();
    }

    /// <summary>
    /// Get rule
    /// </summary>
    [SelectMethodAttribute(ApiName = "get rule", AppName = "notificationrule", Description = "get rule", UniqueName = "ellano_rule_get", MethodName = "getrule", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleId")]
    public async Task<SelectResponse<Infos.Rule>> GetRuleAsync(SelectRequest sRequest, long ruleId)
    {
        // Ids of zero or below are rejected with code 404 before any query runs.
        if (ruleId <= 0) return SelectResponse<Infos.Rule>.CreateErrorResponse("404", "Invalid parameter : ruleId");

        var filter = Exp.Eq(Infos.Rule.Property.RuleId.ToString(), ruleId);

        filter = sRequest.Filter() is null ? filter : sRequest.Filter() & filter;
        return await GetSingleAsync<Infos.Rule>(sRequest.Filter(filter));
    }

    /// <summary>
    /// Save rule
    /// </summary>
    [ActionMethodAttribute(ApiName = "Save Rule", AppName = "notificationrule", Description = "save rule", UniqueName = "ellano_automation_rules_save", MethodName = "saverule", ModuleName = "platform", PackageName = "ellano")]
    public async Task<ActionResponse<Infos.Rule>> SaveRuleAsync(ActionRequest request, Requests.Rule ruleRequest)
    {
        // Validation runs before a transaction opens. A failure returns 417 with the validator's
        // message, and nothing is written.
        var validationResult = await ruleRequest.ValidateAsync(request);
        if (validationResult.Status == ResponseStatus.Failure)
            return ActionResponse<Infos.Rule>.CreateErrorResponse("417", validationResult.Message);

        using (var requestTrans = await request.BeginTransactionAsync())
        {
            var sRequest = SelectRequest.FromRequest(request);
            // For a new rule, lastStartDate is the requested start date; for an existing rule, it
            // becomes the stored one. This gives the active-rule save the date the rule had before
            // this update. Example: with stored start S1 and requested S2, lastStartDate is S1
            // while entity.StartDate becomes S2.
            DateTime lastStartDate = ruleRequest.StartDate;
            RuleEntity entity = null;
            if (ruleRequest.RuleId == 0)
            {
                entity = new RuleEntity
                {
                    __IsNewEntity = true
                };

                // The run count and status are set only on insert, so updates keep the stored
                // values.
                entity.ExecutedCount = 0;
                entity.statusid = ruleRequest.StatusId;
            }
            else
            {
                entity = await _repository.GetAsync<RuleEntity>(sRequest, ruleRequest.RuleId);
                lastStartDate = entity.StartDate;
            }

            entity.RuleName = ruleRequest.RuleName;
            entity.RuleTypeId = (int)ruleRequest.RuleType;
            entity.Notes = ruleRequest.Notes;
            entity.StartDate = ruleRequest.StartDate;
            entity.RuleProviderId = ruleRequest.RuleProviderId;
            entity.AutomationModeId = ruleRequest.AutomationModeId;
            entity.SqlWhere = ruleRequest.SqlWhere;
            entity.SqlWhereJson = ruleRequest.SqlWhereJson;
            // SchedulerId 0 stores scheduler 1 and sets the end date to now. SchedulerId 1 also
            // sets the end date to now but leaves entity.SchedulerId as it was. Any other id is
            // stored, and the request's EndDate is kept. EndDate is also written back into
            // ruleRequest, which the helpers below receive.
            if (ruleRequest.SchedulerId == 0)
            {
                entity.SchedulerId = 1;
                ruleRequest.EndDate = DateTime.UtcNow;
            }
            else if (ruleRequest.SchedulerId == 1)
            {
                ruleRequest.EndDate = DateTime.UtcNow;
            }
            else entity.SchedulerId = ruleRequest.SchedulerId;
            entity.EndDate = ruleRequest.EndDate;
            entity.Iterations = ruleRequest.Iterations;
            entity.IdentityUserId = ruleRequest.IdentityUserId;
            // A null RuleFlow leaves the stored flow unchanged.
            if (ruleRequest.RuleFlow is not null)
            {
                entity.RuleFlow = ruleRequest.RuleFlow;
            }
            // Event logging is turned off on this request object, so it also applies to the helper
            // saves that follow.
            request.DisableEventLog = true;

            var subres = await _repository.SaveAsync(request, entity);
            entity = subres.Result;
            // The save counts as done only when it reports success and the entity came back.
            if (subres.Status == ResponseStatus.Success && entity is not null)
            {
                // The saved id is written back into ruleRequest so the helpers below can link
                // their rows to this rule. For a new rule it was 0 until this point.
                ruleRequest.RuleId = entity.__Id;
                // Only scheduler rules get an active instance saved here, as in
                // updatescheduledrule; event rules run from their event logs.
                if (ruleRequest.RuleType == RuleType.Scheduler)
                {
                    await _SaveActiveRuleAsync(request, ruleRequest, lastStartDate);
                }
                // The event group and conditions are saved only when their data is supplied.
                if (ruleRequest.EventGroupData is not null)
                {
                    await _SaveEventGroupAsync(request, ruleRequest);
                }
                if (ruleRequest.RuleConditionData is not null)
                {
                    await _SaveRuleConditionsAsync(request, ruleRequest);
                }

                // The rule is read back before the commit, through the same request, so the
                // response holds the stored view of the row.
                var ruleInfo = await GetRuleAsync(sRequest, entity.__Id);

                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse<Infos.Rule>.CreateSuccessResponse($"Rule Saved Successfully", ruleInfo.Result);
            }
            else
            {
                // A failed save, or one that returned no entity, rolls back a locally started
                // transaction and returns 417.
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse<Infos.Rule>.CreateErrorResponse("417", "Rule Saving failed");
            }
        }
    }

    ///<summary>
    /// delete rule
    ///</summary>
    [ActionMethod(ApiName = "delete rule", AppName = "notificationrule", Description = "delete rule", UniqueName = "ellano_automation_rule_delete", MethodName = "deleterule", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleId")]
    public async Task<ActionResponse<Infos.Rule>> DeleteRuleAsync(ActionRequest request, long ruleId)
    {
        // The request is refused with code 1 when it has no identity, and with 404 for ids of zero
        // or below.
        if (request.Identity is null)
        {
            return ActionResponse<Infos.Rule>.CreateErrorResponse("1", "InvalidToken");
        }
        if (ruleId <= 0) return ActionResponse<Infos.Rule>.CreateErrorResponse("404", "Invalid parameter : ruleId");

        // Dependent records go first, in this order: events, conditions, actions, active
        // instances, then the rule row. The first failing step rolls back a local transaction and
        // returns 417 with that step's message, so no partial delete is committed by this method.
        using (var requestTrans = await request.BeginTransactionAsync())
        {
            var subresult = new ActionResponse();
            subresult = await _DeleteRuleEventAsync(request, ruleId);
            if (subresult.Status == ResponseStatus.Failure)
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse<Infos.Rule>.CreateErrorResponse("417", subresult.Message);
            }
            subresult = await _DeleteConditionsAsync(request, ruleId);
            if (subresult.Status == ResponseStatus.Failure)
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse<Infos.Rule>.CreateErrorResponse("417", subresult.Message);
            }
            subresult = await _DeleteRuleActionsAsync(request, ruleId);
            if (subresult.Status == ResponseStatus.Failure)
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse<Infos.Rule>.CreateErrorResponse("417", subresult.Message);
            }
            subresult = await _DeleteActiveRuleAsync(request, ruleId);
            if (subresult.Status == ResponseStatus.Failure)
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse<Infos.Rule>.CreateErrorResponse("417", subresult.Message);
            }
            // A failed delete of the rule row rolls back the whole delete like the steps above.
            var delres = await _repository.DeleteAsync<RuleEntity>(request, ruleId);
            if (delres.Status == ResponseStatus.Failure)
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse<Infos.Rule>.CreateErrorResponse("417", delres.Message);
            }
            // The commit is reached only after every delete step reported success.
            if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
            return ActionResponse<Infos.Rule>.CreateSuccessResponse($"Rule Deleted Successfully");
        }
    }

}
