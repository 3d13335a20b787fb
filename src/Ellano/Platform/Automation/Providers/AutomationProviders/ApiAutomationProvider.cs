/*
 * Runs a rule action that calls a configured service integration. ExecuteAsync copies values from
 * the triggering row into a dynamic object and looks up the integrator by the id stored on the
 * rule action. It then hands the object to the integrator manager and turns the outcome into a
 * success or error ActionResponse. The fixed properties describe the action to the automation
 * framework and point the UI at its client-side component. Both managers are resolved from
 * DependencyConfig on every call rather than held in fields.
 */
using System.Collections.Generic;
using Ellano.Platform.Templates.Helpers;
using Resources = Ellano.Platform.Automation.Resources;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Managers;

namespace Ellano.Platform.Automation.Providers.AutomationProviders
{
    public class ApiAutomationProvider : BaseActionProvider, Automation.Providers.IActionProvider
    {
        public string ActionName
        {
            get
            {
                return "Api Integration";
            }
        }

        public Keys.UniqueKey SystemName
        {
            get
            {
                return Resources.AutomationProviders.ApiIntegration;
            }
        }

        public Keys.Package ClassPackage
        {
            get
            {
                // Type and assembly names are passed as two separate arguments here, unlike the
                // single comma-joined string the data list providers pass.
                return new Keys.Package("Ellano.Platform.Automation.Providers.AutomationProviders.ApiAutomationProvider", "Ellano.Platform.Automation");
            }
        }

        public Dictionary<int, string> ResultActions
        {
            get
            {
                return null;
            }
        }

        public string JsUrl
        {
            get
            {
                return "platform/automation/components/actions/actions.apiintegrator.js";
            }
        }

        public string JsVariableName
        {
            get
            {
                return "Ellano.Platform.Automation.Components.ApiIntegrator";
            }
        }

        public bool IsInternalAction
        {
            get
            {
                return true;
            }
        }

        #region Methods

        public async System.Threading.Tasks.Task<ActionResponse> ExecuteAsync(ActionRequest request, System.Data.DataRow Tokens, Infos.RuleAction ruleActionInfo, List<Infos.Listener> Listeners, Infos.ActiveRule activeRuleInfo)
        {

            var _integratormanager = DependencyConfig.Resolve<IIntegratorManager>();
            var _providermanager = DependencyConfig.Resolve<IProviderManager>();
            var helpers = new TemplateHelper();
            // The lookups and the integrator call all run inside this transaction. It is committed
            // only when this call started it (StartedLocal), so a transaction already open on the
            // request is left for its owner to commit.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                Dictionary<string, string> Defaulttokens = GetDefaultTokens(srequest, request.Identity.TenantId, activeRuleInfo.OldValue, activeRuleInfo.NewValue);
                var parameter = helpers.GetTemplatedText(srequest, ruleActionInfo.BString2, Defaulttokens, Tokens);
                System.Collections.Generic.IDictionary<string, object> dic = new System.Dynamic.ExpandoObject();
                if (!string.IsNullOrEmpty(ruleActionInfo.BString2))
                {
                    // BString2 holds adjacent placeholders such as "{{Email}}{{Name}}". The
                    // replacements turn this into "Email|Name", which gives the keys Email and
                    // Name. Only placeholders written back to back are split, so any text between
                    // two placeholders stays inside one key.
                    string paramtext = ruleActionInfo.BString2.Replace("}}{{", "|").Replace("{{", "").Replace("}}", "");
                    string[] parameterskey = paramtext.Split("|");
                    foreach (var param in parameterskey)
                    {
                        // Each key is read as a column of the Tokens row, so every placeholder
                        // name must match a column in that row, or the DataRow indexer throws.
                        dic[param] = Tokens[param];
                    }
                }
                
                // This is set after the placeholder loop, so it overwrites any token of the same
                // name.
                dic["executeactionid"] = ruleActionInfo.ExecuteActionId;

                // The ExpandoObject was written through IDictionary for keyed access; this cast
                // recovers the dynamic type that the integrator manager takes.
                System.Dynamic.ExpandoObject expobj = dic as System.Dynamic.ExpandoObject;

                long ServiceId = 0;
                var integratorinfo = new ActionResponse();
                // BString4 carries the service integrator id. When it is empty, the lookup runs
                // with 0; a non-numeric value makes Convert.ToInt64 throw.
                if (!string.IsNullOrEmpty(ruleActionInfo.BString4))
                {
                    ServiceId = System.Convert.ToInt64(ruleActionInfo.BString4);
                }
                var serviceinfo = await _integratormanager.GetServiceIntegratorAsync(srequest, ServiceId);
                // When no integrator is found, integratorinfo stays the new ActionResponse created
                // above and no service request is sent.
                if (serviceinfo.Result != null)
                {
                    integratorinfo = await _integratormanager.ExcuteServiceRequestAsync(request, serviceinfo.Result.ServiceIntegratorName, expobj);
                }

                // The commit comes before the status check, so work done in the transaction is
                // committed whether the integrator reported success or error.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                // Only an Error status maps to a failure response, which carries the integrator's
                // message; otherwise the integrator's Result is returned as success.
                if (integratorinfo.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse("Failed", integratorinfo.Message);
                }

                return ActionResponse.CreateSuccessResponse("Success", integratorinfo.Result);
            }
        }

        public async System.Threading.Tasks.Task<ActionResponse> ExecuteInstantRemindersAsync(ActionRequest request, System.Data.DataRow Tokens, Reminders.Infos.InstantReminder instantreminderinfo)
        {
            return ActionResponse.CreateSuccessResponse("Sent");

        }
        public List<Infos.Event> GetResultActions()
        {
            return null;
        }
        #endregion
    }


}
