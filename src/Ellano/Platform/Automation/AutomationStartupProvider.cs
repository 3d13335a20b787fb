/*
 * Wires the automation module into startup by subscribing Action_Executed to the static
 * ExecuteAction.OnExecutedAction event. The handler acts only on "Send Notification" actions. For
 * those, it reads a reminder count through the reminder manager, stores it on the action, and then
 * passes the request and action to the rule manager. Other action types do nothing.
 */
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Dependency;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Automation
{
    public class AutomationStartupProvider : IStartupProvider
    {
        /// <summary>
        /// Each call adds another subscription, so calling this twice runs the handler twice for
        /// every executed action.
        /// </summary>
        public void Initialize()
        {
            // Subscription for executing an action //
            ExecuteAction.OnExecutedAction += Action_Executed;
        }
        public async Task InitializeAsync()
        {
           
        }

        /// <summary>
        /// On Executing an action
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        public void Action_Executed(ActionRequest request, ExecuteAction obj)
        {
            var selectRequest = SelectRequest.FromRequest(request);
            var ruleManager = DependencyConfig.Resolve<IRuleManager>();
            if (obj.ActionTypeName == "Send Notification")
            {
                var _reminderManager = DependencyConfig.Resolve<Platform.Reminders.Managers.IReminderManager>();
                // Waits synchronously for the count. The count is assigned before the rule manager
                // call so that the action passed on already carries it.
                obj.ReminderCount =  _reminderManager.GetReminderCountAsync(selectRequest, obj.ExecuteActionId, false
                                                    ).GetAwaiter().GetResult();
                ruleManager._SaveExecutedRuleActionAsync( request,obj);
            }

           
        }


       
    }
}
