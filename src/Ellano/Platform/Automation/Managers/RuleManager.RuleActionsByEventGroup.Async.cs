/*
 * Finds the rule actions whose EventGroupId matches a given group and deletes them one at a time
 * inside a request transaction, stopping at the first failed delete.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Managers;
using Ellano.Data.Expressions;
using System;

namespace Ellano.Platform.Automation.Managers
{
    partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        private async Task<SelectResponse<List<RuleAction>>> GetRuleActionsByEventGroupIdAsync(SelectRequest request, long EventGroupId)
        {
            Exp filter = Exp.Eq(RuleAction.Property.EventGroupId.ToString(), EventGroupId);
            // A filter already on the request is ANDed with the group match, so a caller can
            // narrow the list but never include actions of another group.
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await base.GetListAsync<RuleAction>(request.Filter(filter));
        }

        private async Task<ActionResponse> _DeleteRuleActionsByEventGroupIdAsync(ActionRequest request, long EventGroupId)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                SelectResponse<List<RuleAction>> info = await GetRuleActionsByEventGroupIdAsync(srequest, EventGroupId);
                // With no matching actions the loop is skipped, and the method still commits and
                // reports success.
                if (info.Result.Count > 0)
                {
                    foreach (var act in info.Result)
                    {
                        ActionResponse result = await _repository.DeleteAsync<RuleActionEntity>(request, act.RuleActionId);
                        if (result.Status == ResponseStatus.Failed)
                        {
                            // Rollback and commit run only when this call's BeginTransactionAsync
                            // reported StartedLocal; otherwise the transaction is left to the
                            // caller, which gets code 417 and the repository message.
                            if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                            return ActionResponse.CreateErrorResponse("417", result.Message);
                        }
                    }
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("RuleAction Deleted successfully", null);
            };
        }
    }
}
