/*
 * Manages active rules, the stored instances of a rule that carry a status, a next schedule date
 * and reference ids. Reads AND their own conditions onto any filter already on the request.
 * GetActiveRulesAsync prefers instances with status 1 and falls back to every instance of the rule
 * when none exist. Writes load or create an ActiveRuleEntity, save it through the repository, and
 * commit only when the transaction was opened here. The delete helper is driven by
 * DeleteRuleAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Automation;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Infos;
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
        /// change active rule status
        ///</summary>
        [ActionMethodAttribute(ApiName = "change active rule status", AppName = "notificationrule", Description = "change active rule status", UniqueName = "ellano_automation_activerulestatus_change", MethodName = "changeactiverulestatus", ModuleName = "platform", PackageName = "ellano", ParamName1 = "ActiveRuleId", ParamName2 = "Status")]
        public async Task<ActionResponse<ActiveRule>> ChangeActiveRuleStatusAsync(ActionRequest aRequest,
            long activeRuleId, RowStatus Status)
        {
            var identity = aRequest.Identity;

            // A request without an identity is refused before any transaction starts, with the
            // InvalidToken code and an empty message.
            if (identity is null)
            {
                return ActionResponse<ActiveRule>.CreateErrorResponse(ErrorCodes.InvalidToken, "");
            }

            using (var requestTrans = await aRequest.BeginTransactionAsync())
            {
                var selectRequest = SelectRequest.FromRequest(aRequest);

                // The stored row is loaded by id, and the new status is stored as the integer
                // value of the RowStatus.
                var entity = await _repository.GetAsync<ActiveRuleEntity>(selectRequest, activeRuleId);

                entity.statusid = (int)Status;

                await _repository.SaveAsync(aRequest, entity);
                // The commit comes before the read-back, so the returned ActiveRule reflects the
                // saved status when this call owns the transaction.
                if (requestTrans.StartedLocal) await aRequest.CommitTransactionAsync();

                // entity.__Id is the key of the saved row. It is used to return the ActiveRule
                // view record rather than the entity.
                var activeRuleInfoRes = await GetActiveRuleAsync(selectRequest, entity.__Id);
                var activeRuleInfo = activeRuleInfoRes.Result;
                return ActionResponse<ActiveRule>.CreateSuccessResponse($"ActiveRule Status Changed Successfully", activeRuleInfo);
            }
        }

        [SelectMethodAttribute(ApiName = "get active rules", AppName = "notificationrule", Description = "get active rules", UniqueName = "ellano_automation_activerules_getactiverules", MethodName = "getactiverules", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleId")]
        public async Task<SelectResponse<List<ActiveRule>>> GetActiveRulesAsync(SelectRequest request, long RuleId)
        {
            // The caller's filter is captured before it is combined, so the fallback query below
            // builds on the caller's own conditions without the status condition.
            var callerFilter = request.Filter();
            var filter = Exp.Eq(ActiveRule.Property.RuleId.ToString(), RuleId);
            // The first pass keeps only instances of the rule whose StatusId is 1.
            filter &= Exp.Eq(ActiveRule.Property.StatusId.ToString(), 1);
            filter = request.Filter() is null ? filter : request.Filter() & filter;

            //Get Latest records first
            request.SortBy(new SortList() { new Sort("CreatedDate", SortOrder.Descending) });
            SelectResponse<List<ActiveRule>> activeRuleInfo = await GetListAsync<ActiveRule>(request.Filter(filter));

            // Example: if rule 7 has instances in status 1 and 2, only the status 1 ones return.
            // If it has only status 2 instances, the first query is empty and the fallback returns
            // them all, newest first. Either way, only Result is set on the new response.
            if (activeRuleInfo.Result.Count > 0)
            {
                return new SelectResponse<List<ActiveRule>>
                {
                    Result = activeRuleInfo.Result
                };
            }
            else
            {
                // The fallback uses the same rule id and caller filter but has no status
                // condition.
                var filter1 = Exp.Eq(ActiveRule.Property.RuleId.ToString(), RuleId);
                filter1 = callerFilter is null ? filter1 : callerFilter & filter1;

                //Get Latest records first
                request.SortBy(new SortList() { new Sort("CreatedDate", SortOrder.Descending) });
                var activeRuleInfo1 = await GetListAsync<ActiveRule>(request.Filter(filter1));

                return new SelectResponse<List<ActiveRule>>
                {
                    Result = activeRuleInfo1.Result
                };
            }
        }

        ///<summary>
        /// get active rule
        ///</summary>
        public async Task<SelectResponse<ActiveRule>> GetActiveRuleAsync(SelectRequest request, long ActiveRuleId)
        {
            // This is a single-row lookup by ActiveRuleId, ANDed with any caller filter.
            // ChangeActiveRuleStatusAsync uses it to return the updated record.
            var filter = Exp.Eq(ActiveRule.Property.ActiveRuleId.ToString(), ActiveRuleId);

            filter = request.Filter() is null ? filter : request.Filter() & filter;

            return await GetSingleAsync<ActiveRule>(request.Filter(filter));
        }


        #region Support Methods

        /// <summary>
        /// _DeleteActiveRuleAsync
        /// </summary>
        private async Task<ActionResponse> _DeleteActiveRuleAsync(ActionRequest aRequest, long ruleId)
        {
            using (var requestTrans = await aRequest.BeginTransactionAsync())
            {
                // The caller (DeleteRuleAsync) passes the rule id; each active instance of that rule
                // is deleted.
                var activeRules = await GetListAsync<ActiveRule>(SelectRequest.FromRequest(aRequest).Filter(Exp.Eq(ActiveRule.Property.RuleId.ToString(), ruleId)));
                // Every instance found is deleted by its ActiveRuleId. When there are no instances
                // the loop does nothing and the method still reports success.
                foreach (var activeRule in activeRules.Result)
                    await _repository.DeleteAsync<ActiveRuleEntity>(aRequest, activeRule.ActiveRuleId);

                if (requestTrans.StartedLocal) await aRequest.CommitTransactionAsync();

                return ActionResponse.CreateSuccessResponse("Active rule Deleted Successfully");
            }
        }

        /// <summary>
        /// _SaveActiveRuleAsync
        /// </summary>
        private async Task<ActionResponse<ActiveRule>> _SaveActiveRuleAsync(ActionRequest aRequest, Requests.ActiveRule activeRuleRequest)
        {
            using (var requestTrans = await aRequest.BeginTransactionAsync())
            {
                ActiveRuleEntity entity = null;

                // An ActiveRuleId of 0 means insert. Any other value loads the existing row to
                // update.
                if (activeRuleRequest.ActiveRuleId == 0)
                {
                    entity = new ActiveRuleEntity()
                    {
                        __IsNewEntity = true
                    };
                }
                else
                {
                    var sRequest = SelectRequest.FromRequest(aRequest);
                    entity = await _repository.GetAsync<ActiveRuleEntity>(sRequest, activeRuleRequest.ActiveRuleId);
                }

                // All of these fields are overwritten from the request on both insert and update.
                // This includes lastupdateddate, which is taken from the request rather than set
                // here.
                entity.RuleId = activeRuleRequest.RuleId;
                entity.RefId = activeRuleRequest.RefId;
                entity.RefGuId = activeRuleRequest.RefGuId;
                entity.NextScheduleDate = activeRuleRequest.NextScheduleDate;
                entity.statusid = (int)activeRuleRequest.Status;
                entity.lastupdateddate = activeRuleRequest.LastUpdatedDate;
                await _repository.SaveAsync(aRequest, entity);
                if (requestTrans.StartedLocal) await aRequest.CommitTransactionAsync();
            }
            // The response carries only a message, not the saved ActiveRule.
            return ActionResponse<ActiveRule>.CreateSuccessResponse($"ActiveRule Saved Successfully");
        }

        #endregion Support Methods



    }
}
