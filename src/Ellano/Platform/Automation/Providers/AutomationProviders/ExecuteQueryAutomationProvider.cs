/*
 * Runs a rule action's statement through the rule manager, either as a plain query or as a stored
 * procedure, binding values from the triggering row as named parameters. ExecuteAsync opens or
 * joins a request transaction and builds a read request on it. It matches "@column" tokens against
 * the statement text to collect parameters, then picks the instruction type from String4. It
 * commits only when it started the transaction itself. The instant-reminder member just returns a
 * fixed success response.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Ellano.Data.Enums;
using Ellano.Dependency;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Automation.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Templates.Helpers;
using Event = Ellano.Platform.Automation.Infos.Event;
using ActiveRule = Ellano.Platform.Automation.Infos.ActiveRule;
using Parameter = Ellano.Data.Parameter;

namespace Ellano.Platform.Automation.Providers.AutomationProviders
{
    /// <summary>
    /// Registered as an internal action. ResultActions and GetResultActions both return null here,
    /// not empty collections, so callers must handle null.
    /// </summary>
    public class ExecuteQueryAutomationProvider : BaseActionProvider, IActionProvider
    {
        #region Properties
        public string ActionName { get { return "Execute Query"; } }
        public UniqueKey SystemName { get { return Resources.AutomationProviders.ExecuteQuery; } }
        public Package ClassPackage { get { return new Package("Ellano.Platform.Automation.Providers.AutomationProviders.ExecuteQueryAutomationProvider", "Ellano.Platform.Automation"); } }
        public Dictionary<int, string> ResultActions { get { return null; } }
        public string JsUrl { get { return "platform/automation/components/actions/actions.executequery.js"; } }
        public string JsVariableName { get { return "Ellano.Platform.Automation.Components.ExecuteQuery"; } }
        public bool IsInternalAction { get { return true; } }

        #endregion
        #region Public Methods
        public async Task<ActionResponse> ExecuteAsync(ActionRequest request, DataRow Tokens, Infos.RuleAction ruleActionInfo, List<Listener> Listeners, ActiveRule activeRuleInfo)
        {
            IRuleManager _ruleManager = DependencyConfig.Resolve<IRuleManager>();
           
            TemplateHelper helpers = new TemplateHelper();
            // When an outer caller already holds the transaction, StartedLocal is false and the
            // commit below is skipped, so that caller stays in control of it.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                // Default tokens come from the tenant and the rule's old and new values, and they
                // fill the template together with the row's columns.
                Dictionary<string, string> Defaulttokens = GetDefaultTokens(srequest, request.Identity.TenantId, activeRuleInfo.OldValue, activeRuleInfo.NewValue);
                string parameter = helpers.GetTemplatedText(srequest, ruleActionInfo.BString2, Defaulttokens, Tokens);
                List<Parameter> parameters = new List<Parameter>();
                // Each column is a candidate parameter. For a column "Amount" the token is
                // "@Amount", and it is added with that column's value only when BString1 contains
                // the token. The test is a substring check, so a statement using "@AmountDue" also
                // pulls in "@Amount" when both columns exist. A null or empty BString1 yields no
                // parameters.
                if (Tokens.Table.Columns.Count > 0)
                {
                    foreach (var item in Tokens.Table.Columns)
                    {
                        string token = "@" + item?.ToString();
                        if (!string.IsNullOrEmpty(ruleActionInfo.BString1))
                        {
                            if (ruleActionInfo.BString1.Contains(token))
                            {
                                parameters.Add(new Parameter(token, Tokens[item.ToString()]));
                            }
                        }
                    }

                }
                int result=0;
                bool IsAsync = false;
                // IsAsync is true only when BString2 is exactly "1"; any other value, including
                // null, leaves it false.
                if (ruleActionInfo.BString2 == "1")
                {
                    IsAsync = true;
                }

                // String4 equal to 1 runs the statement as a query; any other value, 0 included,
                // runs it as a stored procedure.
                if (ruleActionInfo.String4 == 1) { 

               result = await _ruleManager.ExecuteQueryActionAsync(request, ruleActionInfo.BString1, IsAsync, parameters,InstructionType.Query);
                }
                else
                {
                    result = await _ruleManager.ExecuteQueryActionAsync(request, ruleActionInfo.BString1, IsAsync, parameters,InstructionType.StoredProcedure);
                }

                // The result from the manager is passed back as the response payload. The
                // transaction this call started is committed first, as in the other providers.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Success", result);
            }
        }
        /// <summary>
        /// Ignores all of its arguments and reports "Sent" without opening a transaction.
        /// </summary>
        public async Task<ActionResponse> ExecuteInstantRemindersAsync(ActionRequest request, DataRow Tokens, InstantReminder instantreminderinfo)
        {
            return ActionResponse.CreateSuccessResponse("Sent");
        }
        public List<Event> GetResultActions()
        {
            return null;
        }
        #endregion

    }
}
