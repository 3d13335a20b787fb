/*
 * Saves a rule condition and returns its stored state. The request is validated first. Inside a
 * transaction, the code loads an existing entity or creates a new one, copies the request fields
 * onto it and saves it. It then re-reads the condition by id to build the returned object.
 */
using System;
using System.Threading.Tasks;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Data;


namespace Ellano.Platform.Automation.Managers {
	partial class RuleManager {
        public async Task<ActionResponse<RuleCondition>> _SaveRuleConditionAsync(ActionRequest request, Requests.RuleCondition obj) {
            // A validation failure returns a "417" error carrying the validation message, before
            // any transaction is opened.
            var actionResponse = await obj.ValidateAsync(request);
            if (actionResponse.Status == ResponseStatus.Failure)
                return ActionResponse<RuleCondition>.CreateErrorResponse("417", actionResponse.Message);
            RuleCondition ruleCondition = null;
            using var transactionScope = await request.BeginTransactionAsync();
            try {
                var selectRequest = SelectRequest.FromRequest(request);

                RuleConditionEntity entity;
                // An id of zero means insert, so a new entity is flagged as new; any other id
                // loads the stored row to update.
                if (obj.RuleConditionId == 0) entity = new RuleConditionEntity { __IsNewEntity = true };
                else entity    = await _repository.GetAsync<RuleConditionEntity>(selectRequest, obj.RuleConditionId);
                entity.RuleId  = obj.RuleId;
                entity.PropertyName       = obj.PropertyName;
                // The operator enum is stored as its integer value.
                entity.OperatorId         = (int)obj.OperatorType;
                entity.FromValue          = obj.FromValue;
                entity.ToValue            = obj.ToValue;
                entity.IsAny              = obj.IsAny;
                entity.RuleActionId = obj.RuleActionId;

                request.DisableEventLog = true;
                var saveResponse = await _repository.SaveAsync(request, entity);
                // The returned entity replaces the local one, so the reload below uses the id
                // produced by the save.
                entity           = saveResponse.Result;

                var selectResponse = new SelectResponse<RuleCondition>();
                // Re-reading from the store means the result reflects persisted values, including
                // VersionGuid.
                selectResponse = await _GetRuleConditionAsync(selectRequest, entity.__Id);
                
                ruleCondition = new RuleCondition {
                    RuleId              = selectResponse.Result.RuleId,
                    RuleConditionId     = selectResponse.Result.RuleConditionId,
                    PropertyName = selectResponse.Result.PropertyName,
                    FromValue           = selectResponse.Result.FromValue,
                    ToValue             = selectResponse.Result.ToValue,
                    RuleActionId        = selectResponse.Result.RuleActionId,
                    VersionGuid         = selectResponse.Result.VersionGuid
                };

                // The commit happens only when the scope reports StartedLocal; otherwise the
                // transaction is left open.
                if (transactionScope.StartedLocal) {
                    await request.CommitTransactionAsync();
                }
            }
            catch (Exception) {
                // Exceptions propagate unchanged, and the using declaration still disposes the
                // scope without a commit.
                throw;
            }
            return ActionResponse<RuleCondition>.CreateSuccessResponse("RuleCondition Saved Successfully", ruleCondition);
        }
	}
}
