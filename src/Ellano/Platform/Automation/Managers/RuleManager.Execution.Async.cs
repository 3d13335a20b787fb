/*
 * Runs every due automation rule for a tenant, together with its actions, inside one database
 * transaction. It first loads the active rules with `_GetActiveRulesAsync`, using the run's start
 * time. For each rule it picks an identity, loads the rule, its provider and its record data, and
 * then the actions that apply. Each action is handed to the provider named by its action
 * definition, once per data row that passes the action's SQL filter. Savepoints wrap each active
 * rule and each action, so one failure rolls back only its own writes, and scheduled rules then
 * get their next run date. The shared `IsTenantsExecuting` flag is updated for the tenant
 * throughout, and when `refid` is 0 and rules ran, the entry point `ExecuteRulesAsync` is called
 * again once everything is committed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Enums;
using Ellano.Platform.Membership.Managers;
using Ellano.Security.Principal;
using System.Text.Json;
using Action = Ellano.Platform.Automation.Infos.Action;
using ActiveRule = Ellano.Platform.Automation.Infos.ActiveRule;
using ExecuteAction = Ellano.Platform.Automation.Infos.ExecuteAction;
using ExecuteActionItem = Ellano.Platform.Automation.Infos.ExecuteActionItem;
using Microsoft.Extensions.Configuration;
using Rule = Ellano.Platform.Automation.Infos.Rule;
using RuleAction = Ellano.Platform.Automation.Infos.RuleAction;
using ActionRecipient = Ellano.Platform.Automation.Infos.ActionRecipient;
using RuleProvider = Ellano.Platform.Automation.Infos.RuleProvider;

namespace Ellano.Platform.Automation.Managers
{
    // ReSharper disable once UnusedMember.Global
    // ReSharper disable once UnusedType.Global
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        /// <summary>
        /// Returns a success response when no rules are due or when the whole run commits; any
        /// exception escaping the per-rule handling is logged and the transaction rolled back, then
        /// rethrown. A `refid` of 0 marks a run not tied to one reference: it selects status code 1
        /// rather than 3 for the event log update, and it is the only case that leads to the
        /// follow-up `ExecuteRulesAsync` call at the end.
        /// </summary>
        public async Task<ActionResponse<Rule>> _executeRulesAsync(ActionRequest request, long refid = 0)
        {
            // This one timestamp serves as the cut-off passed to the active-rule query, the start
            // date written to the event log, and the "now" used to catch up scheduled rules that
            // fell behind.
            DateTime executionStartDate = DateTime.UtcNow; // Don't use DateTime.Now because different time zones
            // Stays 0 on the early return; it is set inside the transaction and later decides
            // whether the follow-up `ExecuteRulesAsync` call is made.
            int activeRulesCount = 0;
            SelectRequest rulesrequest = SelectRequest.FromRequest(request);
            // Get list of Active Rules for Execution
            SelectResponse<List<ActiveRule>> activeRules = await _GetActiveRulesAsync(rulesrequest, executionStartDate, refid); // used of SelectRequest
            // With nothing due, the event log is still closed as complete and the tenant's busy
            // flag is cleared, with no transaction opened.
            if (activeRules.Result.Count == 0)
            {
                await _UpdateActiveEventLogStatusAsync(request, executionStartDate, EventLogStatus._Complete, "Text-sucess", refid == 0 ? 1 : 3);
                // The flag is only reset here if the tenant already has an entry, so no new entry
                // is created when nothing ran.
                if (IsTenantsExecuting.ContainsKey(request.Identity.TenantId))
                    IsTenantsExecuting[request.Identity.TenantId] = false; 
                Console.WriteLine("No Active rules for Tenant : " + request.Identity.TenantId.ToString() + " for ref no " + refid.ToString());
                return ActionResponse<Rule>.CreateSuccessResponse("No Active rules");
            }
            // Start manual transaction
            using (RequestTransaction requestTran = await request.BeginTransactionAsync())
            {
                try
                {
                    // This select request is rebuilt from `request` for each rule below; it
                    // carries the filters and identity used for that rule's lookups.
                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    activeRulesCount = activeRules.Result.Count;
                    // Keyed by rule action id followed by the record's RefGuId, it records which
                    // action has already been run for which record during this call, across all
                    // rules and groups.
                    Dictionary<string, string> executedRuleActionsList = new Dictionary<string, string>();
                    // Holds the identity carried from one active rule to the next; once an auth
                    // token swaps it, later rules start from that swapped identity too.
                    AppIdentity run_identity = request.Identity;
                    // 🔹 Execute Each Rule
                    var _activeRules = activeRules.Result.GroupBy(x => x.RuleId);
                    Console.WriteLine("Active rules count : " + _activeRules.Count().ToString());
                    foreach (var rulegroup in _activeRules)
                    {
                        Console.WriteLine("Active rule group count : " + rulegroup.Count().ToString());
                        foreach (ActiveRule activeRule in rulegroup)
                        {
                            Console.WriteLine("Active rule : " + activeRule.RuleName + " executing");
                            // Each active rule starts at a savepoint of the run's transaction, so a
                            // failing rule undoes only its own writes.
                            var ruleTran = request.Transaction?.dbTransaction() as System.Data.Common.DbTransaction;
                            // A savepoint is only set when this call opened the transaction
                            // itself; inside a caller's transaction, a failing rule's writes are
                            // not rolled back here.
                            if (requestTran.StartedLocal && ruleTran != null)
                                await ruleTran.SaveAsync("activerule");
                            try
                            {
                                // Each rule starts from the carried run identity, undoing any
                                // scheduler identity a previous rule put on the request.
                                request.Identity = run_identity;
                                srequest = SelectRequest.FromRequest(request);
                                // The identity is switched only when the active rule belongs to a
                                // different user and carries a token; the new identity then also
                                // becomes the run identity for the rules that follow.
                                if (request.Identity.UserId != activeRule.AuthUserId && !String.IsNullOrEmpty(activeRule.AuthenticationToken))
                                {
                                    AppIdentity identity = IdentityRegistry.GetIdentityByAuthToken(activeRule.AuthenticationToken);
                                    run_identity = identity;
                                    request.Identity = identity;
                                    srequest.Identity = identity;
                                }
                                // Get RuleProvider
                                SelectResponse<Rule> rule = await GetRuleAsync(srequest, activeRule.RuleId);
                                // `continue` skips the rest of this entry, including the scheduler
                                // update at the end, so its next schedule date is not moved
                                // forward.
                                if (rule.Result == null)
                                {
                                    Console.WriteLine("ERROR : rule is null for ID " + activeRule.RuleId.ToString());
                                    continue;
                                }
                                Console.WriteLine("rule : " + rule.Result.RuleName + " executing");
                                // Captured after any token swap, so for non-scheduler rules the
                                // else branch below leaves the identity as set above.
                                AppIdentity old_identity = request.Identity;
                                Console.WriteLine("Executing rule : " + rule.Result.RuleName);
                                //identity SCHEDULED
                                if (rule.Result.RuleTypeId == (int)RuleType.Scheduler)
                                {
                                    Console.WriteLine();
                                    Console.WriteLine("SCHEDULED rule : " + rule.Result.RuleName);
                                    SelectResponse<User> userinfo = await _membershipManager.GetUserAsync(srequest, rule.Result.IdentityUserId);
                                    if (userinfo.Result != null)
                                    {
                                        AppIdentity identity = await _identityManager.GetIdentityAsync(srequest, userinfo.Result.EllanoId);
                                        request.Identity = identity;
                                        srequest.Identity = identity;
                                    }
                                }
                                else
                                {
                                    request.Identity = old_identity;
                                    srequest.Identity = old_identity;
                                }
                                // A scheduler identity lookup can produce a null identity; the
                                // rule is then skipped without its savepoint being rolled back.
                                if (srequest.Identity == null)
                                {
                                    Console.WriteLine("IDENTITY is NULL ");
                                    continue;
                                }
                                // The provider supplies the document type and report id used to
                                // fetch the record data below.
                                SelectResponse<RuleProvider> rpinfo = await GetRuleProviderAsync(srequest, rule.Result.RuleProviderId);
                                if (rpinfo.Result == null)
                                {
                                    Console.WriteLine("ERROR : rule provider is null for ID " + rule.Result.RuleProviderId.ToString());
                                    continue;
                                }
                                Console.WriteLine("Connected Rule Provider : " + rpinfo.Result.RuleProviderName);
                                // Get Record Data 
                                var helper = _reflectionHelper;
                                DataTable data;
                                try
                                {
                                    // Fetches the records for this event using the active rule's
                                    // RefGuId, its LastUpdatedDate, the provider's DoctypeId and
                                    // ReportId, and the rule's own SqlWhere. Any exception here is
                                    // swallowed, logged to the console, and the entry is skipped.
                                    data = await GetDataTableAsync(srequest, activeRule.RefGuId, activeRule.LastUpdatedDate, rpinfo.Result.DoctypeId, rpinfo.Result.ReportId, rule.Result.SqlWhere);
                                }
                                catch (Exception)
                                {
                                    Console.WriteLine("EXCEPTION : while retriving data");
                                    continue;
                                }
                                if (data == null)
                                {
                                    Console.WriteLine("EXCEPTION : DATA is null");
                                    continue;
                                }
                                // Clears any filter on the select request before the rule-action
                                // query below sets its own.
                                srequest.Filter(null);
                                Console.WriteLine("Rule data records : " + data.Rows.Count);
                                //add for single action

                                SelectResponse<List<RuleAction>> ruleActions = new SelectResponse<List<RuleAction>>();

                                // A non-zero RuleActionId limits the run to that one action. It
                                // must be active, approved (ExecuteStatusId 2) and match the event. If
                                // nothing matches, ruleActions.Result stays null and no action
                                // runs.
                                if (activeRule.RuleActionId != 0)
                                {
                                    // StatusId 1 and ExecuteStatusId 2 are the constants this
                                    // query requires; together with RuleActionId and EventId they
                                    // narrow the list to one targeted action for this event.
                                    Exp exp = Exp.Eq(RuleAction.Property.StatusId.ToString(), 1);
                                    exp &= Exp.Eq(RuleAction.Property.ExecuteStatusId.ToString(), 2);
                                    exp &= Exp.Eq(RuleAction.Property.RuleActionId.ToString(), activeRule.RuleActionId);
                                    exp &= Exp.Eq(RuleAction.Property.EventId.ToString(), activeRule.EventId);
                                    srequest.Filter(exp);
                                    SelectResponse<List<RuleAction>> actions = await GetListAsync<RuleAction>(srequest);
                                    // The matched actions are collected into a new list holding
                                    // the same objects; with no match, `ruleActions.Result`
                                    // remains unset.
                                    if (actions.Result.Count > 0)
                                    {
                                        List<RuleAction> ruleActions_1 = new List<RuleAction>();
                                        foreach (var action in actions.Result)
                                        {
                                            RuleAction ruleAction = new RuleAction();
                                            ruleAction = action;
                                            ruleActions_1.Add(ruleAction);
                                        }
                                        ruleActions.Result = ruleActions_1;
                                    }
                                }
                                else
                                {
                                    // Otherwise only the rule's general actions, those with
                                    // no parent action, are loaded.
                                    srequest.Filter(Exp.Eq(RuleAction.Property.ParentActionId.ToString(), 0));
                                    // The ParentActionId filter set just above travels on
                                    // `srequest` into this call.
                                    ruleActions = await _GetActiveRuleActionsAsync(srequest, activeRule.RuleId); // used of SelectRequest
                                }
                                // A null result, such as a targeted action that was not found,
                                // skips straight to the scheduler update.
                                if (ruleActions.Result != null)
                                {
                                    foreach (RuleAction ruleAction in ruleActions.Result) // RuleActions.Result = action
                                    {
                                        // Create Error log if Invalid identity login to debug
                                        if (request.Identity.UserId == 0)
                                        {
                                            await SaveErrorLogAsync(request, request.Identity, rule.Result.RuleName, ruleAction.RuleActionName, activeRule.AuditId, activeRule.ActiveEventLogId);
                                        }
                                        // Marks the tenant as busy for the duration of the action
                                        // work; it is cleared on provider errors, on a failed run,
                                        // and after the transaction block.
                                        IsTenantsExecuting[request.Identity.TenantId] = true;
                                        // Each action starts at a savepoint of the run's
                                        // transaction, so a failing action undoes only its own
                                        // writes.
                                        var actionTran = request.Transaction?.dbTransaction() as System.Data.Common.DbTransaction;
                                        // As with the rule savepoint, this one is only set when
                                        // the transaction was started in this call, and it is
                                        // nested inside the rule's savepoint.
                                        if (requestTran.StartedLocal && actionTran != null)
                                            await actionTran.SaveAsync("ruleaction");
                                        try
                                        {
                                            long ruleActionId = ruleAction.RuleActionId;
                                            int filtercount = 0;
                                            // The recipients are attached to the rule action so
                                            // the action provider can read them from the object it
                                            // receives.
                                            SelectResponse<ActionRecipient> actionrecipientinfo = await GetActionRecipientAsync(srequest, ruleActionId);
                                            ruleAction.RecipientsData = actionrecipientinfo.Result;
                                            // Execute_Rule_Action Status to Executin
                                            Requests.ExecuteAction exactionobj = new Requests.ExecuteAction
                                            {
                                                RuleActionId = ruleActionId,
                                                StartDate = DateTime.UtcNow,
                                                EndDate = DateTime.UtcNow,
                                                ExecuteStatusId = ruleAction.ExecuteStatusId,
                                                ActionTypeName = ruleAction.ActionName,
                                                DataCount = data.Rows.Count,
                                                RefGuId = activeRule.RefGuId
                                            };
                                            // 🔹 Execute Rule Action 
                                            ActionResponse<ExecuteAction> ExeActionRes = await _SaveExecutedRuleActionAsync(request, exactionobj);
                                            // The saved record's id, start date and status are
                                            // reused for every item and for the closing update
                                            // below; if no record comes back, the use of
                                            // `ExeActiondata` after the loop throws and ends up in
                                            // the action's catch block.
                                            ExecuteAction ExeActiondata = ExeActionRes.Result;
                                            if (ExeActionRes.Result != null)
                                            {
                                                ruleAction.ExecuteActionId = ExeActiondata.ExecutedActionId;
                                            }

                                            // Example: rule action 12 with RefGuId "abc" gives the
                                            // key "12abc".
                                            string key = ruleActionId.ToString() + activeRule.RefGuId;
                                            // If another active rule for the same record already
                                            // ran this action during this call, the provider is
                                            // not invoked again, but the ExecuteAction record
                                            // above and the closing update below are still
                                            // written.
                                            var executableRuleActions = executedRuleActionsList.Where(x => x.Key == ruleActionId.ToString() + activeRule.RefGuId);
                                            if (executableRuleActions.Count() == 0)
                                            {
                                                executedRuleActionsList.Add(key, activeRule.RefGuId);
                                                SelectResponse<Action> actionInfo = await GetActionAsync(srequest, ruleAction.ActionId);
                                                if (actionInfo.Result != null)
                                                {
                                                    bool isexecute = true;
                                                    // Updated events on actions whose FromStage and
                                                    // ToStage are both set run only on that exact
                                                    // transition. Example: FromStage 2 and ToStage 5 run
                                                    // when OldValue is "2" and NewValue is "5"; a
                                                    // non-numeric value makes Convert.ToInt64 throw,
                                                    // which lands in the action's catch block.
                                                    if (activeRule.EventTypeId == (int)EventType.Updated && ruleAction.FromStage != 0 && ruleAction.ToStage != 0)
                                                        isexecute = ruleAction.FromStage == Convert.ToInt64(activeRule.OldValue) && ruleAction.ToStage == Convert.ToInt64(activeRule.NewValue);
                                                    if (isexecute)
                                                    {
                                                        Dictionary<string, string> Tokens = new Dictionary<string, string>();
                                                        // The provider is created once per action from the
                                                        // assembly name on the action definition and reused
                                                        // for every row.
                                                        IActionProvider actionProvider = helper.Create<IActionProvider>(actionInfo.Result.AssemblyName);
                                                        foreach (DataRow Row in data.Rows)
                                                        {
                                                            // Each row is copied into a one-row clone of the
                                                            // table, so the action's filter tests that row
                                                            // alone; `filtercount` is therefore 0 or 1.
                                                            DataTable tempDt = data.Clone();
                                                            tempDt.ImportRow(Row);
                                                            // Rule Action Filter SQL
                                                            string ActionsqlWhere = ruleAction.SqlWhere == null ? "" : ruleAction.SqlWhere;
                                                            // Converting != to <> before applying the sql where on Datatable as it is not compatible
                                                            ActionsqlWhere = ActionsqlWhere.Replace("!=", "<>");
                                                            // An empty filter string makes DataTable.Select
                                                            // return every row, so actions without SqlWhere run
                                                            // for each fetched record.
                                                            DataRow[] tempRows = tempDt.Select(ActionsqlWhere);
                                                            filtercount = tempRows.Count();
                                                            if (tempRows != null && tempRows.Count() > 0)
                                                            {
                                                                // A new empty listener list is passed for each row.
                                                                List<Listener> listeners = new List<Listener>();
                                                                Console.WriteLine("Executing rule provider : " + ruleAction.RuleActionName);
                                                                // The provider receives the original row from the
                                                                // full table, not the one-row copy.
                                                                ActionResponse result = await actionProvider.ExecuteAsync(request, Row, ruleAction, listeners, activeRule);

                                                                // Create Execute Action Item
                                                                if (result.Status == ResponseStatus._Error) // Error
                                                                {
                                                                    IsTenantsExecuting[request.Identity.TenantId] = false;
                                                                    string errors = "";
                                                                    if (result.Errors != null)
                                                                    {
                                                                        errors = result.Errors.ToString();
                                                                    }
                                                                    await SaveErrorLogAsync(request, ruleAction, result.Message, errors, activeRule.AuditId, activeRule.ActiveEventLogId);
                                                                }
                                                                else
                                                                {
                                                                    // The row is saved as JSON mapping each column name
                                                                    // to its value, alongside the serialized provider
                                                                    // response, so each successful row has its own item
                                                                    // record.
                                                                    var dict = Row.Table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => Row[c]);
                                                                    Requests.ExecuteActionItem exactionitemobj = new Requests.ExecuteActionItem
                                                                    {
                                                                        RuleActionId = ExeActiondata.RuleActionId,
                                                                        StartDate = ExeActiondata.StartDate,
                                                                        EndDate = DateTime.UtcNow,
                                                                        ExecutedActionId = ExeActiondata.ExecutedActionId,
                                                                        ExecuteStatusId = ExeActiondata.ExecuteStatusId,
                                                                        ActionName = ExeActiondata.ActionName,
                                                                        DataCount = data.Rows.Count,
                                                                        FilterDataCount = filtercount,
                                                                        ItemResponse = JsonSerializer.Serialize<ActionResponse>(result),
                                                                        ExecutedRow = JsonSerializer.Serialize<Dictionary<string, object>>(dict),
                                                                        RefGuId = activeRule.RefGuId
                                                                    };
                                                                    // Only rows the provider handled without error get
                                                                    // an item, which is what the FilterDataCount of the
                                                                    // closing update counts.
                                                                    await _SaveExecutedActionItemAsync(request, exactionitemobj);
                                                                }
                                                            }
                                                        }
                                                    }

                                                }

                                            }
                                            // 🔹 Execute Rule Action Update to Executed
                                            SelectResponse<List<ExecuteActionItem>> executeActionItemInfo = await _GetExecutedActionItemsAsync(srequest, ExeActiondata.ExecutedActionId);
                                            // The closing update reuses the start date of the
                                            // first record and sets FilterDataCount to the number
                                            // of items saved, which is the count of rows the
                                            // provider handled without error rather than the
                                            // number that passed the filter.
                                            exactionobj = new Requests.ExecuteAction
                                            {
                                                RuleActionId = ExeActiondata.RuleActionId,
                                                StartDate = ExeActiondata.StartDate,
                                                EndDate = DateTime.UtcNow,
                                                ExecuteActionId = ExeActiondata.ExecutedActionId,
                                                ExecuteStatusId = ExeActiondata.ExecuteStatusId,
                                                ActionTypeName = ExeActiondata.ActionName,
                                                DataCount = data.Rows.Count,
                                                FilterDataCount = executeActionItemInfo.Result.Count,

                                            };
                                            // This call writes the end time and counts onto the
                                            // execution record created for this action.
                                            await Requests.ExecuteAction.Execute_ActionAsync(request, exactionobj);
                                        }
                                        catch (Exception ex)
                                        {
                                            // In a transaction started here, rolls back this
                                            // action's work to its savepoint; the earlier work
                                            // stays. The error log and the admin notice are still
                                            // written afterwards, and the remaining actions go on.
                                            if (requestTran.StartedLocal && actionTran != null)
                                                await actionTran.RollbackAsync("ruleaction");
                                            // The inner exception's message is appended only when
                                            // it differs, e.g. "Save failed | Timeout" but never
                                            // "Timeout | Timeout".
                                            string msg = ex.Message;
                                            if (ex.InnerException != null)
                                            {
                                                if (ex.Message != ex.InnerException.Message)
                                                    msg = msg + " | " + ex.InnerException.Message;
                                            }
                                            // Create Execute Error log
                                            await SaveErrorLogAsync(request, ruleAction, msg, ex.StackTrace.ToString(), activeRule.AuditId, activeRule.ActiveEventLogId);
                                            // Errors in one action do not stop the loop; the next
                                            // rule action continues inside the same rule
                                            // savepoint.
                                            await SendErrorNotificationToAdminAsync(request, msg, ex.StackTrace.ToString());
                                        }
                                    }
                                }
                                // Update Rule Schduler  
                                long activeRuleId = Convert.ToInt64(activeRule.ActiveRuleId);
                                // Example: a scheduler rule with Iterations 3 and ExecutedCount 2
                                // becomes 3 and is rescheduled; at ExecutedCount 3 it becomes 4
                                // and no update is saved. Iterations 0 means no limit.
                                if (activeRuleId > 0)
                                {
                                    // The next date is computed from the scheduled time rather
                                    // than from the actual run time, so the schedule keeps its
                                    // time of day.
                                    DateTime previousSchedulerDate = activeRule.NextScheduleDate;
                                    if (rule.Result.RuleTypeId == (int)RuleType.Scheduler)
                                    {
                                        rule.Result.ExecutedCount = rule.Result.ExecutedCount + 1;
                                        if (rule.Result.ExecutedCount <= rule.Result.Iterations || rule.Result.Iterations == 0)
                                        {
                                            // RefId 0 and an empty RefGuId are written with the
                                            // Active status, and LastUpdatedDate becomes the
                                            // schedule date that has just been served.
                                            Requests.ActiveRule activeruleReq = new Requests.ActiveRule
                                            {
                                                ActiveRuleId = activeRuleId,
                                                Status = ActiveRuleStatus._Active,
                                                LastUpdatedDate = activeRule.NextScheduleDate,
                                                RuleId = activeRule.RuleId,
                                                RefId = 0,
                                                RefGuId = ""
                                            };
                                            DateTime lastDate = activeRule.NextScheduleDate;
                                            activeruleReq.NextScheduleDate = await _GetNextDateAsync(srequest, rule.Result.SchedulerId, lastDate);
                                            // If the next date is still in the past, the schedule
                                            // is moved to now. When the day of the month grew, the
                                            // date is pushed forward by whole days. Example:
                                            // previous on the 10th, next on the 11th, run on the
                                            // 15th gives 4 days, so `lastDate` becomes the 15th at
                                            // the next date's time. Otherwise `lastDate` is the
                                            // run time itself.
                                            if (activeruleReq.NextScheduleDate <= executionStartDate)
                                            {
                                                lastDate = executionStartDate;
                                                // This compares only the day-of-month numbers, so a
                                                // step across a month end, such as the 31st to the
                                                // 1st, gives a negative value and takes the run-time
                                                // branch.
                                                int schedulertype = activeruleReq.NextScheduleDate.Day - previousSchedulerDate.Day;
                                                if (schedulertype > 0)
                                                {
                                                    int daysDifferance = Convert.ToInt32((executionStartDate.Date - activeruleReq.NextScheduleDate.Date).Days);
                                                    lastDate = activeruleReq.NextScheduleDate.AddDays(daysDifferance);
                                                }
                                                activeruleReq.NextScheduleDate = await _GetNextDateAsync(srequest, rule.Result.SchedulerId, lastDate);
                                            }
                                            // Once the next run would fall after the rule's
                                            // EndDate, the active rule is saved as completed
                                            // instead of active.
                                            if (activeruleReq.NextScheduleDate > rule.Result.EndDate)
                                            {
                                                activeruleReq.Status = ActiveRuleStatus._Completed;
                                            }
                                            await _SaveActiveRuleAsync(request, activeruleReq);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any failure in this rule, outside the per-action handling, lands
                                // here; the next active rule still runs.
                                string msg = ex.Message;
                                if (ex.InnerException != null)
                                {
                                    if (ex.Message != ex.InnerException.Message)
                                        msg = msg + " | " + ex.InnerException.Message;
                                }
                                // As with action failures, an error log entry and an admin notice
                                // are written after the rollback, so they are recorded even though
                                // the rule's own writes are undone.
                                Console.WriteLine("ERROR : " + msg);
                                // Rolls back this rule's work to its savepoint; the earlier
                                // rules' work stays.
                                if (requestTran.StartedLocal && ruleTran != null)
                                    await ruleTran.RollbackAsync("activerule");
                                // Create Error log
                                await SaveErrorLogAsync(request, activeRule, msg, ex.StackTrace.ToString(), activeRule.AuditId, activeRule.ActiveEventLogId);
                                await SendErrorNotificationToAdminAsync(request, msg, ex.StackTrace.ToString());
                            }
                        }
                    }
                    // The event log is marked complete whenever the loop finishes, even if
                    // individual rules or actions failed and were logged.
                    string iconcolor = "Text-sucess";
                    await _UpdateActiveEventLogStatusAsync(request, executionStartDate, EventLogStatus._Complete, iconcolor, refid == 0 ? 1 : 3);
                    // Inside a caller's transaction nothing is committed here; the caller decides.
                    if (requestTran.StartedLocal)
                        await request.CommitTransactionAsync();  // if commit fails it's important to revert the database contents to previous state by issuing a rollback
                    // Called only after the commit succeeds, with the same start time used for the
                    // run.
                    request.RuleExecuted(request, executionStartDate);
                }
                catch (Exception ex)
                {
                    // Create Error log to debug
                    string msg = ex.Message;
                    // The same message building as in the inner handlers, so logs from all three
                    // levels have one format.
                    if (ex.InnerException != null)
                    {
                        if (ex.Message != ex.InnerException.Message)
                            msg = msg + " | " + ex.InnerException.Message;
                    }
                    Console.WriteLine(msg);
                    // This failure is not tied to one rule, so no rule, audit id or event log id
                    // is passed.
                    await SaveErrorLogAsync(request, null, msg, ex.StackTrace.ToString(), "", 0);
                    await SendErrorNotificationToAdminAsync(request, msg, ex.StackTrace.ToString());
                    // A full rollback undoes every rule and action in this run, including work
                    // kept by the savepoints.
                    if (requestTran.StartedLocal)
                        await request.RollbackTransactionAsync();
                    IsTenantsExecuting[request.Identity.TenantId] = false;
                    // Rethrowing means neither the follow-up `ExecuteRulesAsync` call nor the
                    // success response below is reached.
                    throw;
                }
            }
            // Reached only after the transaction block completed without an exception escaping.
            IsTenantsExecuting[request.Identity.TenantId] = false;

            // Rules that were due lead to `ExecuteRulesAsync` being called again with the same
            // request; runs for a specific reference, or runs that found nothing due, return right
            // away.
            if (activeRulesCount > 0 && refid == 0)
                await ExecuteRulesAsync(request);
            return ActionResponse<Rule>.CreateSuccessResponse("Success");
        }
    }
}
