/*
 * Builds an exportable Rule from a stored rule record. It fetches the rule, then its provider. If
 * the provider is missing, it writes an error log and returns code 501. Otherwise it converts the
 * stored numeric ids to enum names and copies the plain fields. It then exports event groups by
 * automation mode, and rule actions only for non-Normal modes. If no rule record comes back, the
 * response carries an empty Rule and no Code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Dynamic;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Automation.Enums;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        //..........................
        //..........Export Methods
        //..........................


        //Consumer Export Method
        public async Task<SelectResponse<Rule>> _ExportRuleAsync(SelectRequest sRequest, long ruleId)
        {
            // The action request is only used to save the error log when the provider lookup
            // fails.
            var aRequest = ActionRequest.FromRequest(sRequest);
            var ruleEvents = new List<RuleAction>();

            //Get rule info

            var ruleInfoResponse = await GetRuleAsync(sRequest, ruleId);
            var ruleInfo = ruleInfoResponse.Result;
            // Created up front so a missing rule record still returns a non-null, empty Rule
            // rather than null.
            Rule rule = new Rule();



            //fill the rule info
            if (ruleInfo != null)
            {
                // Get rule provider
                var ruleProviderResponse = await ExportRuleProviderDataAsync(sRequest, ruleInfo.RuleProviderId);
                var ruleProvider = ruleProviderResponse.Result;

                //Managing Provider not found status
                if (ruleProvider == null)
                {

                    // The log is an ExpandoObject, so its shape is whatever
                    // saveImportErrorLogAsync reads; each failure gets a new ProcessId Guid.
                    dynamic oLog = new ExpandoObject();
                    //Rule Provider Id
                    oLog.ProcessId = Guid.NewGuid();
                    oLog.Message = "Failed to Export " + ruleInfo.RuleProviderName + " RuleProvider ";
                    oLog.LogType = Convert.ToInt32(ImportLogType.Error);


                    //Save import result
                    await saveImportErrorLogAsync(aRequest, oLog);

                    // Returns before anything is copied, so no partial rule is exported when its
                    // provider is missing.
                    return new SelectResponse<Rule>
                    {
                        Code = "501",
                        Message = "Failed to get RuleProvider"
                    };


                }
                rule.RuleProvider = ruleProvider;

                //Get automation mode
                var eAutomationMode = (AutomationMode)Enum.Parse(typeof(AutomationMode), ruleInfo.AutomationModeId.ToString());

                //Get rule type
                var eRuleType = (RuleType)Enum.Parse(typeof(RuleType), ruleInfo.RuleTypeId.ToString());

                //Get Scheduler type
                var eSchedulerType = (SchedulerType)Enum.Parse(typeof(SchedulerType), ruleInfo.SchedulerId.ToString());

                //Get rule info
                rule.RuleName = ruleInfo.RuleName;
                rule.StartDate = ruleInfo.StartDate;
                rule.EndDate = ruleInfo.EndDate;
                // The enums were parsed from the ids' decimal text, so an id with no matching
                // member still parses and exports as digits, e.g. "7".
                rule.AutomationMode = eAutomationMode.ToString();
                rule.RuleType = eRuleType.ToString();
                rule.Scheduler = eSchedulerType.ToString();
                rule.RuleCondition = ruleInfo.SqlWhere;
                rule.RuleProviderName = ruleInfo.RuleProviderName;
                rule.Ruleflow = ruleInfo.RuleFlow;
                rule.StatusId = ruleInfo.StatusId;
                rule.ScheduleUserEmail = ruleInfo.ScheduleUserEmail;


                //Get rule sequence

                if (eAutomationMode == AutomationMode.Normal)
                {

                    // create eventGroup of normal mode
                    rule.EventGroups = await _ExportEventGroupsForNormalModeAsync(sRequest, ruleInfo);




                }
                else
                {

                    // Every mode other than Normal takes this branch, and only this branch also
                    // exports rule actions.
                    rule.EventGroups = await _ExportEventGroupsForAdvanceModeAsync(sRequest, ruleInfo);




                    //Get rule actions
                    rule.RuleActions = await _ExportRuleActionsAsync(sRequest, ruleId);

                }
            }

            // The success path leaves Code and Message unset; only the 501 branch sets them.
            return new SelectResponse<Rule>
            {
                Result = rule
            };
        }

    }


}
