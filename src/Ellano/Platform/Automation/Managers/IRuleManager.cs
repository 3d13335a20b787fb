/*
 * Declares the async contract for rule automation. It covers rule providers, rules with their
 * actions and conditions, and events with their logs and templates. It also covers recipient
 * providers, executed actions, active rules and error logs. Reads take a SelectRequest and return
 * a SelectResponse, except ExportRulesAsync and the two DataTable reads. Writes and runs take an
 * ActionRequest and return an ActionResponse, except ExecuteQueryActionAsync and the error-log
 * saves. Rule imports and rule-provider imports each come as an object overload and a File
 * overload that returns a list of strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using File = Ellano.Core.Helpers.Files.Infos.File;
namespace Ellano.Platform.Automation.Managers
{
    public interface IRuleManager : IManager
    {
        #region Rule

        /// <summary>
        /// refid defaults to 0. Optional defaults are compiled into each call site, so changing the
        /// default means rebuilding the callers. This method returns ActionResponse&lt;Rule&gt;,
        /// while ExecuteRulesAsync returns an untyped one.
        /// </summary>
        Task<ActionResponse<Ellano.Platform.Automation.Infos.Rule>> _executeRulesAsync(ActionRequest request, long refid = 0);
        Task<SelectResponse<Ellano.Platform.Automation.Infos.RuleProvider>> GetRuleProviderAsync(SelectRequest request, long RuleProviderId);

        Task<SelectResponse<Ellano.Platform.Automation.Infos.RuleProvider>> GetRuleProviderAsync(SelectRequest request, string RuleProviderName);

        Task<ActionResponse<Ellano.Platform.Automation.Infos.RuleProvider>> ImportRuleProviderAsync(ActionRequest request, Ellano.Platform.Automation.Providers.RuleProvider item, string logProcessId = "");
        Task<SelectResponse<List<Ellano.Platform.Automation.Infos.RuleProvider>>> GetRuleProvidersAsync(SelectRequest request);

        Task<ActionResponse<List<string>>> ImportRuleProvidersAsync(ActionRequest request, Ellano.Core.Helpers.Files.Infos.File FilePath);
        Task<SelectResponse<Ellano.Platform.Automation.Infos.Action>> GetActionAsync(SelectRequest sRequest, long actionId);

        Task<ActionResponse> RefreshActionProvidersAsync(ActionRequest request);

        /// <summary>
        /// Runs a query string with Ellano.Data parameters, an isasync flag and an instruction
        /// type. It returns a bare int with no response wrapper.
        /// </summary>
        Task<int> ExecuteQueryActionAsync(ActionRequest request, string query, bool isasync, List<Ellano.Data.Parameter> parameters, Ellano.Data.Enums.InstructionType instructionType);
        Task<SelectResponse<Ellano.Platform.Automation.Infos.Rule>> GetRuleAsync(SelectRequest request, long RuleId);

        Task<SelectResponse<Ellano.Platform.Automation.Infos.Rule>> GetRuleAsync(SelectRequest request, string RuleName);
        Task<ActionResponse> ExecuteRulesAsync(ActionRequest request);
        /// <summary>
        /// ExportRulesAsync returns the NotificationRules type that this overload accepts. An
        /// export for one installed app therefore fits here by type.
        /// </summary>
        Task<ActionResponse<Ellano.Platform.Automation.Providers.NotificationRules>> ImportRulesAsync(ActionRequest request, Ellano.Platform.Automation.Providers.NotificationRules notificationRules);
        Task<Ellano.Platform.Automation.Providers.NotificationRules> ExportRulesAsync(SelectRequest srequest, long InstalledAppId);

        Task<ActionResponse<List<string>>> ImportRulesAsync(ActionRequest aRequest, Ellano.Core.Helpers.Files.Infos.File filePath);


        #endregion

        #region RuleAction

        Task<SelectResponse<Ellano.Platform.Automation.Infos.RuleAction>> GetRuleActionAsync(SelectRequest request, long RuleActionId);

        Task<SelectResponse<Ellano.Platform.Automation.Infos.RuleAction>> GetRuleActionAsync(SelectRequest request, long RuleId, string RuleActionName);

        Task<SelectResponse<List<Ellano.Platform.Automation.Infos.RuleCondition>>> GetRuleConditionsAsync(SelectRequest request, long RuleId);

        #endregion

        #region Event

        Task<SelectResponse<Ellano.Platform.Automation.Infos.Event>> GetOrCreateEventAsync(SelectRequest request, string SystemName);
        /// <summary>
        /// Adds an EventType and a DoctypeId to the SystemName that the other overload uses alone.
        /// </summary>
        Task<SelectResponse<Ellano.Platform.Automation.Infos.Event>> GetOrCreateEventAsync(SelectRequest request, string SystemName, EventType EventType, long DoctypeId);


        /// <summary>
        /// Event logs and active event logs each have two save overloads: one with an extra
        /// entityobj string and one without.
        /// </summary>
        Task<ActionResponse<Ellano.Platform.Automation.Infos.EventLog>> SaveEventLogAsync(ActionRequest request, Ellano.Platform.Automation.Requests.Eventlog obj, string entityobj);
        Task<ActionResponse<Ellano.Platform.Automation.Infos.EventLog>> SaveEventLogAsync(ActionRequest request, Ellano.Platform.Automation.Requests.Eventlog obj);
        Task<ActionResponse<Ellano.Platform.Automation.Infos.ActiveEventLog>> SaveActiveEventLogAsync(ActionRequest request, Ellano.Platform.Automation.Requests.ActiveEventLog obj, string entityobj);
        Task<ActionResponse<Ellano.Platform.Automation.Infos.ActiveEventLog>> SaveActiveEventLogAsync(ActionRequest request, Ellano.Platform.Automation.Requests.ActiveEventLog obj);


        Task<ActionResponse<Ellano.Platform.Automation.Infos.EventTemplate>> SaveEventTemplateAsync(ActionRequest request, Ellano.Platform.Automation.Requests.EventTemplate obj);


        Task<SelectResponse<Ellano.Platform.Automation.Infos.EventTemplate>> GetEventTemplateByEventIdAsync(SelectRequest request, long EventId);

        Task<SelectResponse<Ellano.Platform.Automation.Infos.EventTemplateNote>> GetEventTemplateNoteAsync(SelectRequest request, string NotesText);

        Task<SelectResponse<List<Ellano.Platform.Automation.Infos.EventTemplateKey>>> GetAllEventTemplateKeysAsync(SelectRequest request);
        Task<ActionResponse> ImportEventTemplatesAsync(ActionRequest request, Ellano.Core.Helpers.Files.Infos.File filePath);
        Task<ActionResponse> CreateEventTemplatesAsync(ActionRequest request, long EventId);
        #endregion
        /// <summary>
        /// Returns a raw System.Data.DataTable, not a SelectResponse. It takes a ref id, a
        /// last-updated date, doc-type and report ids, and a SqlWhere string.
        /// </summary>
        Task<DataTable> GetDataTableAsync(SelectRequest request, string RefId, DateTime LastUpdatedDate, long DocTypeId, long ReportId, string SqlWhere);

        Task<ActionResponse> RefreshRecipientProvidersAsync(ActionRequest request);

        Task<SelectResponse<List<Ellano.Platform.Automation.Infos.RecipientProvider>>> GetRecipientProvidersAsync(SelectRequest request);

        /// <summary>
        /// This method and GetActionRecipientAsync both take a rule-action id and return one
        /// ActionRecipient.
        /// </summary>
        Task<SelectResponse<Ellano.Platform.Automation.Infos.ActionRecipient>> GetExternalRecipientsAsync(SelectRequest request, long ruleactionid);

        Task<SelectResponse<Ellano.Platform.Automation.Infos.ActionRecipient>> GetActionRecipientAsync(SelectRequest request, long RuleActionId);

        #region Executed Rule Action        
        Task<ActionResponse<Ellano.Platform.Automation.Infos.ExecuteAction>> _SaveExecutedRuleActionAsync(ActionRequest request, Ellano.Platform.Automation.Requests.ExecuteAction obj);
        #endregion
        Task<SelectResponse<List<Ellano.Platform.Automation.Infos.ActiveRule>>> GetActiveRulesAsync(SelectRequest request, long RuleId);

        /// <summary>
        /// Returns a plain Task, so a failure reaches the caller only through the task itself. This
        /// overload takes loose fields with optional auditid and eventlogid; the other takes a
        /// Requests.ErrorLog.
        /// </summary>
        Task SaveErrorLogAsync(ActionRequest request, object obj, string error, string trace, string auditid = "", long eventlogid = 0);
        Task SaveErrorLogAsync(ActionRequest request, Ellano.Platform.Automation.Requests.ErrorLog errorLog);
        Task<DataTable> GetExternalReportAsync(SelectRequest request, string RefGuId,long reportid);
        /// <summary>
        /// Looks up an action by system name, where GetActionAsync takes a numeric action id.
        /// </summary>
        Task<SelectResponse<Ellano.Platform.Automation.Infos.Action>> _GetActionAsync(SelectRequest sRequest, string systemName);
        Task<ActionResponse> _ArchieveActiveEventLogsAsync(ActionRequest request);
        Task<ActionResponse> _DeleteActiveEventLogsAsync(ActionRequest request);
    }

}
