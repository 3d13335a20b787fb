using Ellano.Platform.Keys;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Data;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Data;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Reminders.Infos;
using Event = Ellano.Platform.Automation.Infos.Event;
using ActiveRule = Ellano.Platform.Automation.Infos.ActiveRule;


namespace Ellano.Platform.Automation.Providers
{
    /// <summary>
    /// Implement this to define the parameters provided while configuring the provider through RuleWizard.
    /// </summary>
    public interface IActionProvider
    {
        /// <summary>
        /// This is the action name that would display on the RuleWizard.
        /// </summary>
        string ActionName { get; }

        /// <summary>
        /// This is the unique key which would identify the action uniquely. If two actions uses the same system name, then one of them will be exchanged with the other to maintain uniqueness.
        /// </summary>
        UniqueKey SystemName { get; }

        /// <summary>
        /// This is the package for the action which groups all the actions together in the rule wiazrd
        /// </summary>
        Package ClassPackage { get; }

        /// <summary>
        /// Bu implementing this, the provider can control the way of handling the events received. Dictionary contains the id of the event as key and name of the event as its value. The id should be unique for the action. So ids are used as flags by bitwise operations combined to provide a single integer holding more than 1 event received by the provider.
        /// 
        /// When events are complex, this option can be used to provide more information of the event from the provider by combining different properties of the event. Eg: If it is a waiting request event, it can provide details like the time left to timeout through this emthod.
        /// </summary>
        Dictionary<int, string> ResultActions { get; }

        /// <summary>
        /// If bitwise operations are used to handle the events in the provider, this method can return the events by separating them with the combined flag.
        /// </summary>
        /// <returns>Returns the events supported by our provider</returns>
        List<Event> GetResultActions();

        /// <summary>
        /// This method provides the action execution process.
        /// </summary>
        /// <param name="request">Request object provides the token generated with the claims containing information about the user who is executing the action.</param>
        /// <param name="Tokens">This param provides the field details like tokens, target value etc. as a data row inorder to be processed in this action.</param>
        /// <param name="ruleactioninfo">This param provides the details of the rule which has been implemented and is going to be executed for the same case and field. If it is instant action or reminder this parameter will be null.</param>
        /// <param name="listeners">This parameter contains the list of listeners registered for the action</param>
        /// <param name="activeRuleInfo">This parameter contains the details of the rule which has been executed before executing this action and which has encountered an error which is not recoverable. In such cases, this will be send to "HandleErrorRecovery" action for the user to take decision to either retry or recover the same with some other value or cancel the error reporting. This param will be null at all other cases.</param>
        /// <returns>Dictionary which combines the events together</returns>
        Task<ActionResponse> ExecuteAsync(ActionRequest request, DataRow Tokens, Infos.RuleAction ruleactioninfo, List<Listener> listeners, ActiveRule activeRuleInfo);
        /// <summary>
        /// This method provides the action execution process for the instant actions.
        /// </summary>
        /// <param name="request">Request object provides the token generated with the claims containing information about the user who is executing the action.</param>
        /// <param name="Tokens">This param provides the field details like tokens, target value etc. as a data row inorder to be processed in this action.</param>
        /// <param name="instantreminderinfo">Contains the details of the reminder in which the instant action has been implemented.</param>
        /// <returns>Dictionary which combines the events together</returns>

        Task<ActionResponse> ExecuteInstantRemindersAsync(ActionRequest request, DataRow Tokens, InstantReminder instantreminderinfo);
        /// <summary>
        /// If JavaScript controls are to be provided by the action, this URL should be provided so that the configuration controller can fetch it to configure in UI
        /// </summary>
        string JsUrl { get; }

        /// <summary>
        /// If javascript based controls are supplied in the JsUrl, then this variable name is referred to get the object.
        /// </summary>
        string JsVariableName { get; }

        /// <summary>
        /// Some of the system actions are provided importance. However the system actions with javascript based routines can be provided as part of app with this flag.
        /// </summary>
        bool IsInternalAction { get; }
    }
}
