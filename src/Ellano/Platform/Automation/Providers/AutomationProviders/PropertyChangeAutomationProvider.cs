/*
 * A property change action provider that is registered as an internal action with its client
 * script path, but performs no work of its own. ExecuteAsync and ExecuteInstantRemindersAsync
 * return fixed success responses, "Success" and "sent". They read none of their arguments and open
 * no transaction. ResultActions returns null while GetResultActions returns an empty list, so the
 * two report "no result actions" in different shapes.
 */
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
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Keys;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Templates.Helpers;
using Event = Ellano.Platform.Automation.Infos.Event;
using ActiveRule = Ellano.Platform.Automation.Infos.ActiveRule;
using Ellano.Platform.Communications.Requests;
using Ellano.Platform.Membership.Infos;
using Recipient = Ellano.Platform.Communications.Requests.Recipient;

namespace Ellano.Platform.Automation.Providers.AutomationProviders
{
   public class PropertyChangeAutomationProvider : BaseActionProvider, IActionProvider
    {
        #region Properties

        public string ActionName { get { return "Property Change"; } }
        public UniqueKey SystemName { get { return Resources.AutomationProviders.PropertyChange; } }
        public Package ClassPackage { get { return new Package("Ellano.Platform.Automation.Providers.AutomationProviders.PropertyChangeAutomationProvider", "Ellano.Platform.Automation"); } }
        public Dictionary<int, string> ResultActions { get { return null; } }
        public string JsUrl { get { return "platform/automation/components/actions/actions.propertychange.js"; } }
        public string JsVariableName { get { return "Ellano.Platform.Automation.Components.PropertyChange"; } }
        public bool IsInternalAction { get { return true; } }

        #endregion
        #region Public Methods

        /// <summary>
        /// Callers get success on every call, whatever tokens, listeners or rule action are passed,
        /// because nothing here inspects them.
        /// </summary>
        public async Task<ActionResponse> ExecuteAsync(ActionRequest request, DataRow Tokens, Infos.RuleAction ruleactioninfo, List<Listener> listeners, ActiveRule activeRuleInfo)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }


        /// <summary>
        /// The message is lowercase "sent", whereas the other providers return "Sent"; any caller
        /// that compares messages must allow for the case.
        /// </summary>
        public async Task<ActionResponse> ExecuteInstantRemindersAsync(ActionRequest request, DataRow Tokens, InstantReminder instantreminderinfo)
        {
            return ActionResponse.CreateSuccessResponse("sent");
        }
        /// <summary>
        /// A new empty list is returned on each call, so callers can enumerate it without a null
        /// check, unlike ResultActions, which returns null.
        /// </summary>
        public List<Event> GetResultActions()
        {
            return new List<Event>();
        }
        #endregion
    }
}
