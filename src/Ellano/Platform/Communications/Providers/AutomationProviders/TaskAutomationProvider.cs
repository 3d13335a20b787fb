/*
 * Turns an automation rule action into approval tasks. ExecuteAsync renders the subject and body
 * templates from the triggering row, then looks up the rule, its provider and its document type to
 * find the record's key. It builds one task request and saves a copy for each recipient. All saves
 * run inside a transaction that this method commits or rolls back only when it opened that
 * transaction itself. Failures are logged with the partly built task and returned as an error
 * response rather than thrown, and instant reminders are treated as no-ops.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Communications.Managers;
using Ellano.Platform.Communications.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Keys;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Templates.Helpers;
using R = Ellano.Platform.Communications.Resources.Resources;
using Event = Ellano.Platform.Automation.Infos.Event;
using ActiveRule = Ellano.Platform.Automation.Infos.ActiveRule;
using RuleAction = Ellano.Platform.Automation.Infos.RuleAction;

namespace Ellano.Platform.Communications.Providers.AutomationProviders
{
    public class TaskAutomationProvider : BaseActionProvider, IActionProvider
    {
        public string ActionName => "Send Task";
        public UniqueKey SystemName => R.AutomationProviders.SendTask;
        public Package ClassPackage => new("Ellano.Platform.Communications.Providers.AutomationProviders.TaskAutomationProvider", "Ellano" + ".Platform.Communications.Tasks");

        /// <summary>
        /// Outcome codes 1 and 2 carry the same Approve and Reject names as the events that
        /// GetResultActions returns.
        /// </summary>
        public Dictionary<int, string> ResultActions => new() { { 1, "Approve" }, { 2, "Reject" } };
        public string JsUrl => "platform/automation/components/actions/actions.task.js";
        public string JsVariableName => "Ellano.Platform.Automation.Components.SendTask";
        public bool IsInternalAction => true;

        public async Task<ActionResponse> ExecuteAsync(ActionRequest request, DataRow Tokens, RuleAction ruleActionInfo, List<Listener> Listeners, ActiveRule activeRuleInfo)
        {
            var manager = DependencyConfig.Resolve<IRuleManager>();
            var doctypemanager = DependencyConfig.Resolve<IDocTypeManager>();
            var taskManager = DependencyConfig.Resolve<ITaskManager>();
            var helpers = new TemplateHelper();
            Ellano.Platform.Communications.Requests.Task taskReq = null;

            // Starts as success and is replaced only on the catch path, so an action with zero
            // recipients still reports Sent.
            ActionResponse result = ActionResponse.CreateSuccessResponse("Sent");

            // Commit and rollback below run only when StartedLocal is set, so a transaction the
            // caller already opened is left for the caller to finish.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    var srequest = SelectRequest.FromRequest(request);
                    var Points = ruleActionInfo.String3;
                    var refColumnName = ruleActionInfo.String1;
                    long ruleId = ruleActionInfo.RuleId;
                    string versionGuid = activeRuleInfo.RefGuId;
                    var Defaulttokens = GetDefaultTokens(srequest, request.Identity.TenantId, activeRuleInfo.OldValue, activeRuleInfo.NewValue);

                    var subject = helpers.GetTemplatedText(srequest, ruleActionInfo.BString1, Defaulttokens, Tokens);
                    var body = helpers.GetTemplatedText(srequest, ruleActionInfo.BString2, Defaulttokens, Tokens);

                    // Rule, then rule provider, then document type are looked up in turn to learn
                    // which row column holds the record's primary key.
                    var ruleinfo = await manager.GetRuleAsync(srequest, ruleActionInfo.RuleId);
                    var rpinfo = await manager.GetRuleProviderAsync(srequest, ruleinfo.Result.RuleProviderId);
                    var doctypeinfo = await doctypemanager.GetDocTypeAsync(srequest, rpinfo.Result.DoctypeId);
                    // The cast requires the key column to hold a long; any other value throws and
                    // is handled by the catch below.
                    long refid = (long)Tokens[doctypeinfo.Result.PrimaryKeyColumn];

                    // A null or empty version guid leaves refGuid at Guid.Empty, and a malformed
                    // one makes Guid.Parse throw.
                    Guid refGuid = Guid.Empty;
                    if (!string.IsNullOrEmpty(versionGuid))
                    {
                        refGuid = Guid.Parse(versionGuid.ToString());
                    }

                    long ApprovalFormId = 0;
                    long ApprovalFormPkId = 0;
                    long rejectFormId = 0;
                    long rejectFormPkId = 0;

                    // BString8 and BString10 hold form ids directly, while BString9 and BString11
                    // name row columns whose values become the form record ids. For example,
                    // BString9 = "OrderId" with Tokens["OrderId"] = 42 gives ApprovalFormPkId 42,
                    // and a blank setting leaves its id at 0.
                    if (!string.IsNullOrEmpty(ruleActionInfo.BString8))
                    {
                        ApprovalFormId = Convert.ToInt64(ruleActionInfo.BString8);
                    }

                    if (!string.IsNullOrEmpty(ruleActionInfo.BString9))
                    {
                        ApprovalFormPkId = Convert.ToInt64(Tokens[ruleActionInfo.BString9]);
                    }

                    if (!string.IsNullOrEmpty(ruleActionInfo.BString10))
                    {
                        rejectFormId = Convert.ToInt64(ruleActionInfo.BString10);
                    }

                    if (!string.IsNullOrEmpty(ruleActionInfo.BString11))
                    {
                        rejectFormPkId = Convert.ToInt64(Tokens[ruleActionInfo.BString11]);
                    }

                    // One request object is built here and reused for every recipient. The due,
                    // start and accepted dates all take the current UTC time, and the current user
                    // is recorded as both sender and acceptor.
                    taskReq = new Ellano.Platform.Communications.Requests.Task
                    {
                        TaskId = 0,
                        DueDate = DateTime.UtcNow,
                        TaskType = TaskType.Approval.ToString(),
                        TaskTypeId = (int)TaskType.Approval,
                        StartDate = DateTime.UtcNow,
                        AcceptedBy = request.Identity.UserId,
                        AcceptedDate = DateTime.UtcNow,
                        Points = Convert.ToInt32(ruleActionInfo.String4),
                        RuleId = ruleId,
                        TaskStatusId = 1,
                        RuleActionId = ruleActionInfo.RuleActionId,
                        RefId = refid.ToString(),
                        Body = body,
                        IsSystemGenerated = true,
                        Subject = subject,
                        RefGuid = refGuid.ToString(),
                        GroupName = ruleActionInfo.BString3,
                        FromUserId = request.Identity.UserId,
                        ExecutedActionId = ruleActionInfo.ExecuteActionId,
                        InstalledAppId = rpinfo.Result.InstalledAppId,
                        ApprovalFormId = ApprovalFormId,
                        ApprovalFormPkId = ApprovalFormPkId,
                        RejectFormId = rejectFormId,
                        RejectFormPkId = rejectFormPkId,
                        ConfirmKeyText = ruleActionInfo.BString12,
                        RejectKeyText = ruleActionInfo.BString13,
                    };

                    // For parent actions, String2 and String3 name row columns that override RefId
                    // and supply ParentRefGuid; a blank name leaves that field unchanged.
                    if (ruleActionInfo.IsParent)
                    {
                        if (!string.IsNullOrEmpty(ruleActionInfo.String2))
                        {
                            taskReq.RefId = Tokens[ruleActionInfo.String2].ToString();
                        }
                        if (!string.IsNullOrEmpty(ruleActionInfo.String3))
                        {
                            taskReq.ParentRefGuid = Tokens[ruleActionInfo.String3].ToString();
                        }
                    }

                    var recipients = await GetReceipientsAsync(srequest, ruleActionInfo, Tokens, Listeners);
                    // Saves go through a fresh request that carries only the caller's identity.
                    var duplicaterequest = new ActionRequest
                    {
                        Identity = request.Identity
                    };

                    // Only AssignedTo changes between iterations, so each recipient gets a save of
                    // the same task content; with no recipients nothing is saved.
                    foreach (Recipient recipient in recipients)
                    {
                        taskReq.AssignedTo = recipient.ToUserId;
                        await taskManager.SaveTaskAsync(duplicaterequest, taskReq);
                    }

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return result;
                }

                catch (Exception ex)
                {
                    // Outer and inner messages are combined only when they differ, e.g. "Save
                    // failed" with inner "Timeout" gives "Save failed | Timeout".
                    string msg = ex.Message;
                    if (ex.InnerException != null)
                    {
                        if (ex.Message != ex.InnerException.Message)
                            msg = msg + " | " + ex.InnerException.Message;
                    }

                    // taskReq is still null here if the failure came before the request was built,
                    // such as during template rendering or the rule lookups.
                    await manager.SaveErrorLogAsync(request, taskReq, msg, ex.StackTrace, "", 0);
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    // The returned error carries only the outer message, while the log above gets
                    // the combined text.
                    return result = ActionResponse.CreateErrorResponse("201", ex.Message);
                }
            }
        }
        /// <summary>
        /// This provider does not act on instant reminders; both variants report success without
        /// touching the reminder.
        /// </summary>
        public ActionResponse ExecuteInstantReminders(ActionRequest request, DataRow Tokens, InstantReminder instantreminderinfo)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }

        public async Task<ActionResponse> ExecuteInstantRemindersAsync(ActionRequest request, DataRow Tokens, InstantReminder instantreminderinfo)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }

        /// <summary>
        /// Builds new Approve and Reject events on each call, both sharing one event type id and
        /// named by the task approved and rejected resources.
        /// </summary>
        public List<Event> GetResultActions()
        {
            var resultActions = new List<Event>(){
                   new Event{
                       EventName = "Approve",
                       SystemName = R.ResultActions.TaskApproved.ToString(),
                       EventTypeId = 9,
                   },
                   new Event{
                       EventName = "Reject",
                       SystemName = R.ResultActions.TaskRejected.ToString(),
                       EventTypeId = 9,
                   },
            };
            return resultActions;
        }
    }
}
