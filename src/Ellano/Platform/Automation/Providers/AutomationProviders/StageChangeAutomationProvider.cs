/*
 * Moves a record to the rule action's approval stage when a rule fires. ExecuteAsync resolves the
 * rule and its provider to find the installed app. It reads the latest task for the record's
 * version guid and action and uses that task's remarks as the reason. It builds a ChangeStage
 * request from the row's current StageId and VersionGuId, tags the identity with the rule action
 * id, and hands the request to the stage manager. Instant reminders do nothing and report success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Automation.Resources;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Communications.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Reminders.Infos;
using Event = Ellano.Platform.Automation.Infos.Event;
using ActiveRule = Ellano.Platform.Automation.Infos.ActiveRule;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Requests;

namespace Ellano.Platform.Automation.Providers.AutomationProviders
{
    public class StageChangeAutomationProvider : BaseActionProvider, IActionProvider
    {
        #region Properties
        public string ActionName { get { return "Stage Change"; } }
        public UniqueKey SystemName { get { return Resources.AutomationProviders.StageChange; } }
        public Package ClassPackage { get { return new Package("Ellano.Platform.Automation.Providers.AutomationProviders.StageChangeAutomationProvider", "Ellano.Platform.Automation"); } }
        /// <summary>
        /// A new empty dictionary is returned on each read rather than null.
        /// </summary>
        public Dictionary<int, string> ResultActions { get { return new Dictionary<int, string>(); } }
        public string JsUrl { get { return "platform/automation/components/actions/actions.stagechange.js"; } }
        public string JsVariableName { get { return "Ellano.Platform.Automation.Components.StageChange"; } }
        public bool IsInternalAction { get { return true; } }

        #endregion
        #region Public Methods
        public async Task<ActionResponse> ExecuteAsync(ActionRequest request, DataRow Tokens, Infos.RuleAction ruleActionInfo, List<Listener> listeners, ActiveRule activeRuleInfo)
        {
            IRuleManager manager = DependencyConfig.Resolve<IRuleManager>();
            ITaskManager taskmanager= DependencyConfig.Resolve<ITaskManager>();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                long ruleId = ruleActionInfo.RuleId;
                // Default tokens are built from the tenant and the rule's old and new values, as
                // in the other providers.
                Dictionary<string, string> Defaulttokens = GetDefaultTokens(srequest, request.Identity.TenantId, activeRuleInfo.OldValue, activeRuleInfo.NewValue);
                var ruleinfo = await manager.GetRuleAsync(srequest, ruleId);
                var ruleproviderinfo = await manager.GetRuleProviderAsync(srequest, ruleinfo.Result.RuleProviderId);
                var StageManager = DependencyConfig.Resolve<IStageManager>();
                string reasonDescription = "";
                // The lookup is keyed by the active rule's version guid and rule action id. With
                // no task, the reason stays an empty string rather than null.
                var taskinfo = await taskmanager.GetLatestTaskAsync(srequest, activeRuleInfo.RefGuId, activeRuleInfo.RuleActionId);
                if (taskinfo.Result != null)
                {
                    reasonDescription = taskinfo.Result.Remarks;
                }
                // Tokens["StageId"] must hold a boxed Int64 and Tokens["VersionGuId"] a string; a
                // DBNull value in either column throws an InvalidCastException. IsFromTask marks
                // the change as coming from this path.
                ChangeStage req = new ChangeStage
                {
                    InstalledAppId = ruleproviderinfo.Result.InstalledAppId,
                    StageId = ruleActionInfo.ApproveStageId,
                    OldStageId = (long)Tokens["StageId"],
                    VersionGuid = (string)Tokens["VersionGuId"],
                    Description = reasonDescription,
                    IsFromTask=true
                };
                // The rule action id is set on the shared identity before the change so the stage
                // manager receives it through request.Identity. This method does not reset it
                // afterwards.
                request.Identity.SetWorkFlow(ruleActionInfo.RuleActionId);
                ActionResponse result = await StageManager.ChangeStageAsync(request, req);
                // The commit happens only when this call opened the transaction, and it follows a
                // successful stage change; a failed one is rolled back.
                if (requestTrans.StartedLocal && result.Status == ResponseStatus.Error) await request.RollbackTransactionAsync();
                else if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return result;
            }
        }
        /// <summary>
        /// Returns "Sent" without touching its arguments or opening a transaction.
        /// </summary>
        public async Task<ActionResponse> ExecuteInstantRemindersAsync(ActionRequest request, DataRow Tokens, InstantReminder instantreminderinfo)
        {
            return ActionResponse.CreateSuccessResponse("Sent");
        }
        /// <summary>
        /// Returns a new empty list each call, matching the empty ResultActions dictionary.
        /// </summary>
        public List<Event> GetResultActions()
        {
            return new List<Event>();
        }
        #endregion
    }
}
