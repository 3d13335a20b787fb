/*
 * Handles the rule-update actions of the automation rule manager: changing a rule's status,
 * replacing its flow and rescheduling it. It also provides read helpers for rules, rule counts and
 * due scheduled work. Each update method opens a request transaction, loads the RuleEntity through
 * the repository, edits fields and saves. It commits or rolls back only when it opened the
 * transaction itself. Rescheduling hands off to the active-rule helper, which keeps the first
 * pending active-rule row for a rule and retires the others with one SQL update. The due-work
 * query marks event logs in progress before it reads positional columns from a unioned SQL result.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Objects;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Dependency;
using Newtonsoft.Json;
using Ellano.Platform.Automation.Resources;
using System.Transactions;
using Ellano.Data;
using System.Data;
using System;
using Ellano.Helpers;
using Ellano.Platform.Managers;
using Ellano.Platform.Reminders.Managers;
using ActiveRule = Ellano.Platform.Automation.Infos.ActiveRule;
using RuleProvider = Ellano.Platform.Automation.Infos.RuleProvider;
using Event = Ellano.Platform.Automation.Infos.Event;


namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {

        #region ChangeRuleStatus

		/// <summary>
		/// Validation runs before any transaction opens. A missing identity yields an InvalidToken
		/// error, and a ruleId of zero or below yields a "404" error. Example: ruleId -3 returns
		/// "Invalid parameter : ruleId" without touching the repository.
		/// </summary>
		[ActionMethod(ApiName = "change rule status", AppName = "notificationrule", MethodName = "changerulestatus", ModuleName = "platform", PackageName = "ellano", UniqueName = "ellano_automation_rulestatus_change", Description = "change rule status", ParamName1 = "RuleId", ParamName2 = "NewStatus")]
        public async Task<ActionResponse<Infos.Rule>> ChangeRuleStatusAsync(ActionRequest request, long ruleId, Ellano.Platform.Data.RowStatus newStatus)
        {
            if (request.Identity == null)
            {
                return ActionResponse<Infos.Rule>.CreateErrorResponse(ErrorCodes.InvalidToken, "");
            }

            if (ruleId <= 0)
            {
                return ActionResponse<Infos.Rule>.CreateErrorResponse("404", "Invalid parameter : ruleId");
            }

            // StartedLocal is true only when this call began the transaction. Commit and rollback
            // are skipped otherwise, so an enclosing caller that owns the transaction decides its
            // outcome.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest selectRequest = SelectRequest.FromRequest(request);
                // GetAsync returns null for an unknown id, which is answered with an error
                // response.
                var entity = await _repository.GetAsync<RuleEntity>(selectRequest, ruleId);
                if (entity == null)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();

                    return ActionResponse<Infos.Rule>.CreateErrorResponse("404", "Rule Does Not Exist");
                }

                // The RowStatus enum is stored as its integer value in statusid, the same cast the
                // active-configuration query below uses when filtering by status.
                entity.statusid = (int)newStatus;

                await _repository.SaveAsync<RuleEntity>(request, entity);

                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                // The rule is read again after the commit, so the response carries the rule info
                // as GetRuleAsync returns it rather than the raw entity.
                var ruleInfo = await GetRuleAsync(selectRequest, entity.__Id);

                return ActionResponse<Infos.Rule>.CreateSuccessResponse("Rule Status Changed Successfully", ruleInfo.Result);

            }

        }


        #endregion

        /// <summary>
        /// Overwrites only the RuleFlow field of the rule named by ruleRequest.RuleId. When no rule
        /// has that id nothing is saved, and the commit and success response still follow.
        /// </summary>
        [ActionMethod(ApiName = "update ruleflow", AppName = "notificationrule", MethodName = "updateruleflow", ModuleName = "platform", PackageName = "ellano", UniqueName = "ellano_automation_ruleflow_update", Description = "update rule flow")]
        public async Task<ActionResponse> UpadateRuleFlowAsync(ActionRequest request, Requests.Rule ruleRequest)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                var rule = await _repository.GetAsync<RuleEntity>(sRequest, ruleRequest.RuleId);
                if (rule != null)
                {

                    rule.RuleFlow = ruleRequest.RuleFlow;
                    await _repository.SaveAsync<RuleEntity>(request, rule);
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                return ActionResponse.CreateSuccessResponse("Rule Flow Saved successfully", null);
            }
        }

        /// <summary>
        /// Updates the start date, end date and IdentityUserId of a rule and, for schedule-based
        /// rules, re-syncs its pending active-rule row. An unknown RuleId rolls back a locally
        /// started transaction and returns a "404" error.
        /// </summary>
        [ActionMethod(ApiName = "update scheduled rule", AppName = "notificationrule", MethodName = "updatescheduledrule", ModuleName = "platform", PackageName = "ellano", UniqueName = "ellano_automation_scheduledrule_update", Description = "update scheduled rule")]
        public async Task<ActionResponse> UpadateScheduledRuleAsync(ActionRequest request, Requests.Rule ruleRequest)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {

                SelectRequest sRequest = SelectRequest.FromRequest(request);
                var rule = await _repository.GetAsync<RuleEntity>(sRequest, ruleRequest.RuleId);
                if (rule != null)
                {

                    // The previous start date is captured before it is overwritten. This lets
                    // _SaveActiveRuleAsync tell whether the schedule moved and whether the pending
                    // row needs a new NextScheduleDate.
                    DateTime lastStartDate = Convert.ToDateTime(rule.StartDate);
                    rule.StartDate = ruleRequest.StartDate;
                    rule.EndDate = ruleRequest.EndDate;
                    rule.IdentityUserId = ruleRequest.IdentityUserId;


                    await _repository.SaveAsync<RuleEntity>(request, rule);

                    // Rules of other types leave their active-rule rows untouched; only
                    // ScheduleBased rules are rescheduled here.
                    if (ruleRequest.RuleType == Enums.RuleType.ScheduleBased)
                    {
                        await _SaveActiveRuleAsync(request, ruleRequest, lastStartDate);
                    }

                    // The rule is read back inside the still-open transaction, before the commit,
                    // so the returned info reflects the save just made.
                    var ruleInfo = await GetRuleAsync(sRequest, rule.__Id);

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                    return ActionResponse.CreateSuccessResponse("Rule Flow Saved successfully", ruleInfo.Result);
                }


                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();

                return ActionResponse.CreateErrorResponse("404", "Rule Does Not Exist");
            }
        }



        /// <summary>
        /// Returns three counts in fixed order: rule events, rule conditions whose EventGroupId is
        /// 0, and rule actions, all for the given ruleId. Example: a rule with 2 events, 1
        /// ungrouped condition and 4 actions yields [2, 1, 4].
        /// </summary>
        [SelectMethod(ApiName = "get rule count", AppName = "notificationrule", MethodName = "getrulecount", ModuleName = "platform", PackageName = "ellano", UniqueName = "ellano_automation _rulecount_get", Description = "get rule count", ParamName1 = "RuleId")]
        public async Task<int[]> GetRuleCountAsync(SelectRequest request, long ruleId)
        {
            Exp filter = Exp.Eq(Infos.RuleEvent.Property.RuleId.ToString(), ruleId);
            // Only the events query combines the rule filter with a filter already on the request.
            // The condition and action queries below build their filters from the rule id alone.
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            var eventinfo = await GetListAsync<Infos.RuleEvent>(request.Filter(filter));
            int eventCount = eventinfo.Result.Count;


            // Only conditions with EventGroupId 0 are counted, so conditions tied to an event
            // group are left out of the second count.
            filter = Exp.Eq(Infos.RuleEvent.Property.RuleId.ToString(), ruleId) & Exp.Eq(Infos.RuleEvent.Property.EventGroupId.ToString(), 0);
            var conditioninfo = await GetListAsync<Infos.RuleCondition>(request.Filter(filter));
            int conditionCount = conditioninfo.Result.Count;

            filter = Exp.Eq(Infos.RuleEvent.Property.RuleId.ToString(), ruleId);
            var actioninfo = await GetListAsync<Infos.RuleAction>(request.Filter(filter));
            int actionCount = actioninfo.Result.Count;
            return new int[] { Convert.ToInt32(eventCount), Convert.ToInt32(conditionCount), Convert.ToInt32(actionCount) };
        }

        #region Get Rule

        /// <summary>
        /// Looks up a single rule by exact RuleName, AND-ed with any filter the caller already set
        /// on the request. When the request has no filter, the name filter is used alone.
        /// </summary>
        public async Task<SelectResponse<Infos.Rule>> GetRuleAsync(SelectRequest sRequest, string ruleName)
        {
            Exp filter = Exp.Eq(Infos.Rule.Property.RuleName.ToString(), ruleName);
            filter = sRequest.Filter() == null ? filter : sRequest.Filter() & filter;

            return await GetSingleAsync<Infos.Rule>(sRequest.Filter(filter));
        }

        #endregion


        #region Get Rules 

        private async Task<SelectResponse<List<Infos.Rule>>> _GetRulesAsync(SelectRequest sRequest)
        {
            return await GetListAsync<Infos.Rule>(sRequest);
        }

        #endregion

        #region Getrules for cache


        /// <summary>
        /// Supplies the rule cache with rules whose status equals the integer of RowStatus.Active.
        /// The filter is set on the caller's SelectRequest and is not combined here with any filter
        /// it may already carry.
        /// </summary>
        private async Task<SelectResponse<List<Infos.Rule>>> _GetActiveRuleConfigurationsAsync(SelectRequest sRequest)
        {
            var filter = Exp.Eq(Infos.Rule.Property.StatusId.ToString(), (int)Ellano.Platform.Data.RowStatus.Active);
            sRequest.Filter(filter);
            return await GetListAsync<Infos.Rule>(sRequest);
        }

        #endregion

        #region Get Rule

        /// <summary>
        ///  gets the rules of a rule provider
        /// </summary>
        private async Task<SelectResponse<List<Infos.Rule>>> _GetRulesAsync(SelectRequest request, long RuleProviderId)
        {
            // Follows the same pattern as the name lookup: the provider filter is AND-ed onto any
            // existing request filter, so callers can narrow the provider's rules further.
            Exp filter = Exp.Eq(Infos.Rule.Property.RuleProviderId.ToString(), RuleProviderId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;

            return await GetListAsync<Infos.Rule>(request.Filter(filter));
        }


        #endregion



        #region Save Scheduled Rule
        /// <summary>
        /// Looks up the rule's pending active-rule rows (status 1). With none, a new row is built
        /// at the request's start date. With several, the first one returned is kept and the rest
        /// are retired. Example: pending rows 5, 7 and 9 keep 5 and give 7 and 9 status 3.
        /// </summary>
        private async Task _SaveActiveRuleAsync(ActionRequest aRequest, Requests.Rule ruleRequest, DateTime lastStartDate)
        {
            long ruleId = ruleRequest.RuleId;
            Exp filter = Exp.Eq(ActiveRule.Property.RuleId.ToString(), ruleId);
            filter &= Exp.Eq(ActiveRule.Property.StatusId.ToString(), 1);
            SelectRequest sRequest = SelectRequest.FromRequest(aRequest);

            var activeRulelistRes = await GetListAsync<ActiveRule>(sRequest.Filter(filter));

            List<ActiveRule> activeRulelist = activeRulelistRes.Result;
            ActiveRuleEntity activeRuleEntity = null;
            if (activeRulelist == null || activeRulelist.Count == 0)
            {


                // The new row is Active, and both NextScheduleDate and lastupdateddate start at
                // the rule's start date, so its first run falls due at that moment.
                activeRuleEntity = new ActiveRuleEntity()
                {
                    __Id = 0,
                    RefId = 0,
                    RefGuId = "",
                    RuleId = ruleId,
                    statusid = (int)Ellano.Platform.Data.RowStatus.Active,
                    NextScheduleDate = ruleRequest.StartDate,
                    lastupdateddate = ruleRequest.StartDate,
                };
            }
            else
            {

                // Collects every pending id other than the first row's. These are retired, so only
                // activeRulelist[0] stays pending.
                var activerules = activeRulelistRes.Result.Where(x => x.ActiveRuleId != activeRulelist[0].ActiveRuleId).Select(x => x.ActiveRuleId).ToList();
                if (activerules.Count > 0)
                {
                    // The returned ActionResponse is not inspected, so a failed bulk update does
                    // not stop the rescheduling below.
                    await UpdateSchedulerStatus(aRequest, activerules);
                }

                // When the start date is unchanged, activeRuleEntity stays null and nothing is
                // saved, leaving the existing NextScheduleDate as it was.
                if (lastStartDate != ruleRequest.StartDate)
                {
                    // The entity is loaded by id because the list holds ActiveRule info objects,
                    // while the save takes an ActiveRuleEntity.
                    activeRuleEntity = await _repository.GetAsync<ActiveRuleEntity>(sRequest, activeRulelist[0].ActiveRuleId);
                    activeRuleEntity.NextScheduleDate = ruleRequest.StartDate;

                    activeRuleEntity.lastupdateddate = ruleRequest.StartDate;
                }
            }

            if (activeRuleEntity != null)
            {
                await _repository.SaveAsync<ActiveRuleEntity>(aRequest, activeRuleEntity);
            }
        }

        private async Task<ActionResponse> UpdateSchedulerStatus(ActionRequest request, List<long> activerules)
        {
            try
            {
                // Sets statusid to 3 for every listed activeruleid in one SQL UPDATE with an IN
                // filter. Its caller checks Count > 0 before calling.
                Ellano.Data.Sql.Update updateactiverules = new Ellano.Data.Sql.Update("ellanoautomation_activerules")
                                                                    .Value("statusid", 3)
                                                                    .Where(Exp.In("activeruleid", activerules));
                await _repository.ExecuteAsync(request, updateactiverules);
                return ActionResponse.CreateSuccessResponse("updated succesfully");
            }

            catch (Exception ex)
            {
                // Any exception is turned into a "501" error response carrying the exception
                // message instead of propagating.
                return ActionResponse.CreateErrorResponse("501", ex.Message);
            }

        }

        #endregion

        #region Save Rule Eventgroup

        /// <summary>
        /// Handles each event group in turn. It saves the group with the rule id, resolves or
        /// creates each of the group's events and saves the rule event, then saves the group's
        /// actions. All of these are bound to the group id returned by the group save. A group with
        /// null RuleEventData or RuleActionData skips that part.
        /// </summary>
        private async Task _SaveEventGroupAsync(ActionRequest request, Requests.Rule ruleRequest)
        {
            SelectRequest sRequest = SelectRequest.FromRequest(request);

            foreach (Requests.EventGroup eventGroup in ruleRequest.EventGroupData)
            {
                eventGroup.EventGroupId = eventGroup.EventGroupId;
                eventGroup.RuleId = ruleRequest.RuleId;
                // The EventGroup overload saves the group and returns its info; that EventGroupId
                // is stamped on every event and action below.
                var eventGroupInfoRes = await _SaveEventGroupAsync(request, eventGroup);

                Infos.EventGroup eventGroupInfo = eventGroupInfoRes.Result;

                if (eventGroup.RuleEventData != null)
                {
                    foreach (Requests.RuleEvent ruleEvent in eventGroup.RuleEventData)
                    {
                        ruleEvent.RuleId = ruleRequest.RuleId;
                        ruleEvent.EventGroupId = eventGroupInfo.EventGroupId;

                        // The rule provider is fetched again for each event, so that its DoctypeId
                        // can scope the event name and the event lookup.
                        var ruleProviderInfoRes = await GetRuleProviderAsync(sRequest, ruleRequest.RuleProviderId);
                        RuleProvider ruleProviderInfo = ruleProviderInfoRes.Result;




                        // The event name is built from the column name, the event type text and
                        // the provider's DoctypeId. The event is then looked up or created with
                        // that name.
                        ruleEvent.EventName = await _GetUniqueEventNameAsync(sRequest, ruleEvent.EventColumnName, ruleEvent.EventType.ToString(), ruleProviderInfo.DoctypeId);

                        var eventInfoRes = await GetOrCreateEventAsync(sRequest, ruleEvent.EventName, ruleEvent.EventType, ruleProviderInfo.DoctypeId);

                        Event eventInfo = eventInfoRes.Result;

                        if (eventInfo != null)
                        {
                            ruleEvent.EventId = eventInfo.EventId;
                        }

                        // An existing rule event for the same rule, event and group supplies its
                        // RuleEventId, so the save carries that id rather than the one sent in the
                        // request.
                        var reinfo = await _GetRuleEventAsync(sRequest, ruleRequest.RuleId, eventInfo.EventId, eventGroupInfo.EventGroupId);

                        if (reinfo.Result != null)
                        {
                            ruleEvent.RuleEventId = reinfo.Result.RuleEventId;
                        }

                        await SaveRuleEventAsync(request, ruleEvent);
                    }
                }

                if (eventGroup.RuleActionData != null)
                {
                    foreach (Requests.RuleAction ruleaction in eventGroup.RuleActionData)
                    {
                        ruleaction.RuleId = ruleRequest.RuleId;
                        ruleaction.EventGroupId = eventGroupInfo.EventGroupId;

                        // Actions are not looked up first. They carry whatever ids the request
                        // sent, plus the rule and group ids stamped here.
                        await SaveRuleActionAsync(request, ruleaction);
                    }
                }
            }

        }
        #endregion

        #region Save Rule Condition
        /// <summary>
        /// Stamps the request's RuleId onto each condition and saves the conditions one at a time
        /// in list order.
        /// </summary>
        private async Task _SaveRuleConditionsAsync(ActionRequest aRequest, Requests.Rule ruleRequest)
        {
            foreach (Requests.RuleCondition ruleCondition in ruleRequest.RuleConditionData)
            {
                ruleCondition.RuleId = ruleRequest.RuleId;
                await _SaveRuleConditionAsync(aRequest, ruleCondition);

            }

        }
        #endregion

        /// <summary>
        /// Counts follow-up items of an executed action by its ActionName. "Send Sms" and "Send
        /// Email" give 0. "Send Notification" and "Send Task" ask the reminder manager, with the
        /// flag false and true respectively. "Api Integration", "Stage Change" and "Execute Query"
        /// count the executed action items. Any other name gives 0.
        /// </summary>
        private async Task<long> _GetReminderCountAsync(SelectRequest request, string ExecutedActionId)
        {
            // The reminder manager is resolved from the dependency container on each call rather
            // than held as a field.
            IReminderManager _reminderManager = DependencyConfig.Resolve<IReminderManager>();

            long remcount = 0;
            // Any exception, including one raised when the lookup result is null, is swallowed,
            // and the count reached so far is returned, which is 0 unless a count was already
            // assigned.
            try
            {

                var exeactioninfo = await _GetExecutedActionAsync(request, ExecutedActionId);

                if (exeactioninfo.Result.ActionName == "Send Sms")
                {
                    return remcount;

                }

                if (exeactioninfo.Result.ActionName == "Send Email")
                {
                    return remcount;
                }

                if (exeactioninfo.Result.ActionName == "Send Notification")
                {
                    remcount = await _reminderManager.GetReminderCountAsync(request, ExecutedActionId, false);

                }
                else if (exeactioninfo.Result.ActionName == "Send Task")
                {
                    remcount = await _reminderManager.GetReminderCountAsync(request, ExecutedActionId, true);

                }
                else if (exeactioninfo.Result.ActionName == "Api Integration")
                {
                    var res = await _GetExecutedActionItemsAsync(request, ExecutedActionId);

                    remcount = res.Result.Count;
                }
                else if (exeactioninfo.Result.ActionName == "Stage Change")
                {
                    var res = await _GetExecutedActionItemsAsync(request, ExecutedActionId);

                    remcount = res.Result.Count;
                }
                else if (exeactioninfo.Result.ActionName == "Execute Query")
                {
                    var res = await _GetExecutedActionItemsAsync(request, ExecutedActionId);

                    remcount = res.Result.Count;
                }


            }
            catch (Exception)
            {

            }
            return remcount;

        }

        /// <summary>
        /// Returns due scheduled work for one pass. A refid of 0 selects priority 1 rows across all
        /// references; any other refid selects priority 3 rows for that reference only. Example:
        /// refid 42 appends " Where q.refid=42 and q.priority=3" to the union query.
        /// </summary>
        private async Task<SelectResponse<List<ActiveRule>>> _GetActiveRulesAsync(SelectRequest request, DateTime CurrentDate, long refid)
        {
            var arequest = new ActionRequest() { Identity = request.Identity, Transaction = request.Transaction };
            int priority = refid == 0 ? 1 : 3;
            var iconcolor = "text-warning";
            // The event log status is set to Inprogress for this priority before the read, and the
            // same Inprogress value is passed to the query as @eventlogstatusid.
            await _UpdateActiveEventLogStatusAsync(arequest, CurrentDate, EventLogStatus.Inprogress, iconcolor, priority);

            Exp filter = Exp.Eq(ActiveRule.Property.StatusId.ToString(), 1);  //select from pending activerules
            // The current date is formatted as text to whole seconds and passed into each of the
            // three query builders.
            string currentDateString = CurrentDate.ToString("yyyy-MM-dd HH:mm:ss");
            filter &= Exp.Le(ActiveRule.Property.NextScheduleDate.ToString(), currentDateString);

            // The parent, child and scheduled rule queries are unioned into subquery q, so all
            // three must return the same column list in the same order.
            string GET_ACTIVE_RULEEVENTS = "select * from (" + _GetParentRules(currentDateString) + " union "
                                                            + _GetChildRules(currentDateString) + " union "
                                                            + _GetScheduledRules(currentDateString) + ")q";
            // refid and priority are numbers appended directly to the query text, while the tenant
            // and status values are passed as named parameters.
            GET_ACTIVE_RULEEVENTS += refid != 0 ? " Where q.refid=" + refid + " and q.priority=" + priority : " where q.priority=" + priority;
            List<Parameter> parameters = new List<Parameter>();
            parameters.Add(new Parameter("@tenantid", request.Identity.TenantId));
            parameters.Add(new Parameter("@eventlogstatusid", (int)EventLogStatus.Inprogress));
            parameters.Add(new Parameter("@rowstatus", (int)RowStatus.Active));
            parameters.Add(new Parameter("@activerulestatus", (int)RowStatus.Active));
            Select select = new Select().AllColumns().FromQuery(GET_ACTIVE_RULEEVENTS);
            DataTable dt = await GetDataTableAsync(request, select, parameters);
            SelectResponse<List<ActiveRule>> activeRulesinfo = new SelectResponse<List<ActiveRule>>() { Result = new List<ActiveRule>() };

            // Columns are read by position, so the union's column order must stay fixed. Column 0
            // is RuleId, 1 RefId, 2 RefGuId, 3 and 4 the old and new values, 5 ActiveRuleId, 6
            // CreatedBy, 8 to 16 the event log, action, event, auth and audit fields, and 17
            // NextScheduleDate. Column 7 is not read, and LastUpdatedDate is set to the current
            // UTC time rather than read from the row.
            foreach (DataRow dr in dt.Rows)
            {
                activeRulesinfo.Result.Add(new ActiveRule()
                {
                    LastUpdatedDate = DateTime.UtcNow,
                    RuleId = Convert.ToInt64(dr[0].ToString()),
                    RefId = Convert.ToInt64(dr[1].ToString()),
                    RefGuId = dr[2].ToString(),
                    OldValue = dr[3].ToString(),
                    NewValue = dr[4].ToString(),
                    ActiveRuleId = Convert.ToInt64(dr[5].ToString()),
                    CreatedBy = Convert.ToInt64(dr[6].ToString()),
                    ActiveEventLogId = Convert.ToInt64(dr[8].ToString()),
                    ActiveRuleActionId = Convert.ToInt64(dr[9].ToString()),
                    RuleActionId = Convert.ToInt64(dr[10].ToString()),
                    EventId = Convert.ToInt64(dr[11].ToString()),
                    AuthenticationToken = dr[12].ToString(),
                    EventTypeId = Convert.ToInt32(dr[13].ToString()),
                    AuthUserId = Convert.ToInt64(dr[14].ToString()),
                    AuthEllanoId = dr[15].ToString(),
                    AuditId = dr[16].ToString(),
                    NextScheduleDate = DateTime.Parse(dr[17].ToString())
                });
            }
            return activeRulesinfo;
        }
    }
}
