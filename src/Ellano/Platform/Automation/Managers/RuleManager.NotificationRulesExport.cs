/*
 * Converts stored notification rules into portable provider objects and reads them back in. On
 * export, related records such as forms, stages, installed apps, configurations, integration
 * services, events and notification groups are referred to by unique id, system name or display
 * name instead of by numeric database id. ExportRulesAsync walks the rule providers of an
 * installed app, exports each rule through _ExportRuleAsync and attaches the provider's report
 * when one is linked. _ExportEventGroupsForNormalModeAsync builds the event groups of one rule,
 * each with its events and at most one action. ImportRulesAsync goes the other way, importing each
 * provider's report before the provider itself, and the same request object is passed through
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Integrations.Managers;
using Ellano.Platform.Managers;
namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        /// <summary>
        /// Builds the exported event groups of one rule, in the order GetEventGroupsAsync returns
        /// them. For each group it reads the group's events and its rule action, then swaps every
        /// numeric reference for a name or unique id. A rule with no event groups yields an empty
        /// list, and a group with no events or no action still appears, with an empty events or
        /// actions list.
        /// </summary>
        private async Task<List<Providers.EventGroup>> _ExportEventGroupsForNormalModeAsync(SelectRequest sRequest, Infos.Rule ruleInfo)
        {
            // Used only by Send Task actions, to turn the stored form ids into form unique ids.
            var formmanager = DependencyConfig.Resolve<IFormManager>();
            // This list is replaced at the start of each event group, so each group's
            // RuleActions holds only that group's own actions.
            var ruleActionsData = new List<Providers.RuleAction>();
            var eventGroupProviders = new List<Providers.EventGroup>();
            var eventGroupsInfoRes = await GetEventGroupsAsync(sRequest, ruleInfo.RuleId);
            var eventGroupsInfo = eventGroupsInfoRes.Result;
            // The stage, app and provider managers are resolved only when the rule has at least
            // one event group.
            if (eventGroupsInfo.Count > 0)
            {
                var stageManager = DependencyConfig.Resolve<IStageManager>();
                var appManager = DependencyConfig.Resolve<IAppManager>();
                var providerManager = DependencyConfig.Resolve<IProviderManager>();
                foreach (var eventGroup in eventGroupsInfo)
                {
                    var eventGroupData = new Providers.EventGroup();
                    var ruleEventsData = new List<Providers.RuleEvent>();
                    ruleActionsData = new List<Providers.RuleAction>();
                    // Each exported group carries the rule's name as well as its own events and
                    // action.
                    eventGroupData.RuleName = ruleInfo.RuleName;
                    var ruleEventsInfoRes = await GetRuleEventsByEventGroupIdAsync(sRequest, eventGroup.EventGroupId);
                    var ruleEventsInfo = ruleEventsInfoRes.Result;
                    if (ruleEventsInfo.Count > 0)
                    {
                        foreach (var ruleEvent in ruleEventsInfo)
                        {
                            // The numeric EventTypeId is exported as its enum member name.
                            // Enum.Parse also accepts a number with no matching member, so an id
                            // of 99 would export as the text "99".
                            EventType EventType = (EventType)Enum.Parse(typeof(EventType), ruleEvent.EventTypeId.ToString());
                            var ruleEventData = new Providers.RuleEvent();
                            ruleEventData.EventType = EventType.ToString();
                            // UpdatedColumnName keeps its default when the event has no column
                            // name.
                            if (!string.IsNullOrEmpty(ruleEvent.EventColumnName))
                            {
                                ruleEventData.UpdatedColumnName = ruleEvent.EventColumnName;
                            }
                            ruleEventsData.Add(ruleEventData);
                        }
                    }
                    // The lookup returns a single action record, so each group exports at most one
                    // rule action; a null result leaves the group's action list empty.
                    var ruleActionsInfoRes = await GetRuleActionByEventGroupIdAsync(sRequest, eventGroup.EventGroupId);
                    var ruleActionsInfo = ruleActionsInfoRes.Result;
                    if (ruleActionsInfo != null)
                    {
                        // The action definition's ActionName decides which type-specific fields
                        // below are filled. The names are compared as exact strings, and an
                        // unmatched name exports only the shared fields.
                        var actionproviderinfo = await GetActionAsync(sRequest, ruleActionsInfo.ActionId);
                        var ruleActionData = new Providers.RuleAction();
                        var actionRecipientData = new Providers.ActionRecipient();
                        ruleActionData.RuleActionName = ruleActionsInfo.RuleActionName;
                        // ExecuteStatusId is turned into its ExecuteActionStatus member through
                        // its string form.
                        ruleActionData.ExecuteActionStatus = (ExecuteActionStatus)Enum.Parse(typeof(ExecuteActionStatus), ruleActionsInfo.ExecuteStatusId.ToString());
                        if (actionproviderinfo.Result != null)
                        {
                            ruleActionData.ActionUniqueId = actionproviderinfo.Result.SystemName;
                            // BString1 is the default subject; Send Email actions overwrite it
                            // with BString4 further down.
                            ruleActionData.Subject = ruleActionsInfo.BString1;

                            if (actionproviderinfo.Result.ActionName == "Send Notification")
                            {
                                // String4 holds the notification type, stored back as the member
                                // name. Only the Create type has a configuration in String6, whose
                                // numeric id is swapped for the configuration's UniqueId.
                                NotificationType NotificationType = (NotificationType)Enum.Parse(typeof(NotificationType), ruleActionsInfo.String4.ToString());
                                ruleActionData.String4 = NotificationType.ToString();
                                if (NotificationType.ToString() == "Create")
                                {
                                    // Convert.ToInt64 turns a null String6 into 0 and throws on
                                    // text that is not a whole number.
                                    var response = await appManager.GetConfigurationAsync(sRequest, Convert.ToInt64(ruleActionsInfo.String6));
                                    if (response.Result != null)
                                    {
                                        ruleActionData.String6 = response.Result.UniqueId;
                                    }
                                }
                                // String2 and the IsParent flag are exported only for parent
                                // actions; other actions keep the defaults.
                                if (ruleActionsInfo.IsParent)
                                {
                                    if (!string.IsNullOrEmpty(ruleActionsInfo.String2))
                                    {
                                        ruleActionData.String2 = ruleActionsInfo.String2;
                                    }
                                    ruleActionData.IsParent = ruleActionsInfo.IsParent;
                                }
                            }
                            else if (actionproviderinfo.Result.ActionName == "Send Task")
                            {
                                // BString8 and BString10 each hold a numeric form id, exported as
                                // that form's FormUniqueId. The paired BString9 and BString11 are
                                // copied whenever their form id is present, even when the form
                                // lookup finds nothing.
                                if (!string.IsNullOrEmpty(ruleActionsInfo.BString8))
                                {
                                    var formInfo = await formmanager.GetFormAsync(sRequest, Convert.ToInt64(ruleActionsInfo.BString8));
                                    if (formInfo.Result != null)
                                        ruleActionData.Bstring8 = formInfo.Result.FormUniqueId;
                                    ruleActionData.Bstring9 = ruleActionsInfo.BString9;
                                }
                                if (!string.IsNullOrEmpty(ruleActionsInfo.BString10))
                                {
                                    var formInfo = await formmanager.GetFormAsync(sRequest, Convert.ToInt64(ruleActionsInfo.BString10));
                                    if (formInfo.Result != null)
                                        ruleActionData.Bstring10 = formInfo.Result.FormUniqueId;
                                    ruleActionData.Bstring11 = ruleActionsInfo.BString11;
                                }
                                // BString12 and BString13 are copied as they are, with no lookup.
                                ruleActionData.Bstring12 = ruleActionsInfo.BString12;
                                ruleActionData.Bstring13 = ruleActionsInfo.BString13;

                                // Parent Send Task actions also carry String3 alongside String2.
                                if (ruleActionsInfo.IsParent)
                                {
                                    if (!string.IsNullOrEmpty(ruleActionsInfo.String2))
                                    {
                                        ruleActionData.String2 = ruleActionsInfo.String2;
                                    }
                                    if (!string.IsNullOrEmpty(ruleActionsInfo.String3))
                                    {
                                        ruleActionData.String3 = ruleActionsInfo.String3;
                                    }
                                    ruleActionData.IsParent = ruleActionsInfo.IsParent;
                                }
                            }
                            else if (actionproviderinfo.Result.ActionName == "Send Email")
                            {
                                // String7 is a flag here and is copied only when it is true.
                                if (ruleActionsInfo.String7)
                                {
                                    ruleActionData.String7 = ruleActionsInfo.String7;
                                }
                                ruleActionData.Subject = ruleActionsInfo.BString4;
                            }
                            else if (actionproviderinfo.Result.ActionName == "Api Integration")
                            {
                                // On an Api Integration action, BString4 holds an integration
                                // service id, exported as the service's UniqueId.
                                if (!string.IsNullOrEmpty(ruleActionsInfo.BString4))
                                {
                                    var IntegrationServiceInfo = await providerManager.GetServiceAsync(sRequest, Convert.ToInt64(ruleActionsInfo.BString4));
                                    if (IntegrationServiceInfo.Result != null)
                                    {
                                        ruleActionData.IntegrationServiceName = IntegrationServiceInfo.Result.UniqueId;
                                    }
                                }
                            }
                        }

                        // Body, users, condition and the lookups below are filled for every action
                        // type, including when the action definition itself was not found.
                        ruleActionData.Body = ruleActionsInfo.BString2;
                        // A NotificationGroupId of zero means no group, and the lookup is skipped;
                        // the same rule holds for the parent action, approve stage and rule event
                        // ids below.
                        if (ruleActionsInfo.NotificationGroupId != 0)
                        {
                            var groupnameinfo = await GetNotificationGroupByIdAsync(sRequest, ruleActionsInfo.NotificationGroupId);
                            if (groupnameinfo.Result != null)
                            {
                                ruleActionData.NotificationGroupName = groupnameinfo.Result.NotificationGroupName;
                            }
                        }
                        // The parent action is referenced by its RuleActionName.
                        if (ruleActionsInfo.ParentActionId != 0)
                        {
                            var ruleactioninfo = await GetRuleActionAsync(sRequest, ruleActionsInfo.ParentActionId);
                            if (ruleactioninfo.Result != null)
                            {
                                ruleActionData.ParentActionName = ruleactioninfo.Result.RuleActionName;
                            }
                        }
                        ruleActionData.ResultActionName = ruleActionsInfo.ResultActionName;
                        ruleActionData.Users = ruleActionsInfo.Users;
                        ruleActionData.SecondaryUsers = ruleActionsInfo.SecondaryUsers;
                        ruleActionData.ActionCondition = ruleActionsInfo.SqlWhere;
                        // The approve stage is exported by StageName, and when the stage belongs
                        // to an installed app, that app's UniqueId is stored as StageUniqueId.
                        if (ruleActionsInfo.ApproveStageId != 0)
                        {
                            var stageinfo = await stageManager.GetStageAsync(sRequest, ruleActionsInfo.ApproveStageId);
                            if (stageinfo.Result != null)
                            {
                                ruleActionData.ApprovedStageName = stageinfo.Result.StageName;
                                if (stageinfo.Result.InstalledAppId != 0)
                                {
                                    var installedappinfo = await appManager.GetInstalledAppAsync(sRequest, stageinfo.Result.InstalledAppId);
                                    if (installedappinfo.Result != null)
                                    {
                                        ruleActionData.StageUniqueId = installedappinfo.Result.UniqueId;
                                    }
                                }
                            }
                        }
                        // The event is resolved in two steps, from rule event to event, and
                        // exported by the event's SystemName.
                        if (ruleActionsInfo.RuleEventId != 0)
                        {
                            var ruleventinfo = await _GetRuleEventAsync(sRequest, ruleActionsInfo.RuleEventId);
                            if (ruleventinfo.Result != null)
                            {
                                var eventinfo = await _GetEventAsync(sRequest, ruleventinfo.Result.EventId);
                                if (eventinfo.Result != null)
                                {
                                    ruleActionData.RuleActionEvent = eventinfo.Result.SystemName;
                                }
                            }
                        }

                        // When the action has no recipient record, actionRecipientData stays
                        // empty, without even a RuleActionName, but is still attached to the
                        // action below.
                        var actionrecipentinfo = await GetActionRecipientAsync(sRequest, ruleActionsInfo.RuleActionId);
                        if (actionrecipentinfo.Result != null)
                        {
                            var recipientprovidersinfo = await GetRecipientProvidersAsync(sRequest);
                            if (recipientprovidersinfo.Result != null)
                            {
                                // Every registered recipient provider is tried against the same
                                // recipient record, and each provider's ColumnName picks which
                                // property it reads.
                                foreach (var recipientProvider in recipientprovidersinfo.Result)
                                {
                                    var resobj = actionrecipentinfo.Result;
                                    // The recipient provider's ColumnName selects a property on
                                    // the recipient record by reflection. A column name with no
                                    // matching property, or a property whose value is null, is
                                    // treated as empty and skipped.
                                    var recipientcolumns = resobj.GetType().GetProperty(recipientProvider.ColumnName)?.GetValue(resobj, null)?.ToString() ?? string.Empty;
                                    // The provider instance is created from its AssemblyName
                                    // through the reflection helper before the column value is
                                    // checked, so it is created even for empty columns.
                                    var RProvider = _reflectionHelper.Create<Providers.IRecipientProvider>(recipientProvider.AssemblyName);
                                    if (recipientcolumns.Length > 0)
                                    {
                                        var recipients = await RProvider.ExportReceipientsAsync(sRequest, recipientcolumns);
                                        // Only the UserRecipients and RoleRecipients columns have
                                        // a place in ActionRecipient; exports for any other column
                                        // name are not kept.
                                        if (recipientProvider.ColumnName == "UserRecipients")
                                        {
                                            actionRecipientData.UserRecipients = recipients;
                                        }
                                        else if (recipientProvider.ColumnName == "RoleRecipients")
                                        {
                                            actionRecipientData.RoleRecipients = recipients;
                                        }
                                    }
                                }
                            }
                            actionRecipientData.RuleActionName = ruleActionsInfo.RuleActionName;
                        }
                        ruleActionData.ActionRecipients = actionRecipientData;
                        ruleActionsData.Add(ruleActionData);
                    }
                    eventGroupData.RuleActions = ruleActionsData;
                    // Events and actions are attached last, once both lookups for the group are
                    // complete.
                    eventGroupData.RuleEvents = ruleEventsData;
                    eventGroupProviders.Add(eventGroupData);
                }
            }
            return eventGroupProviders;
        }

        /// <summary>
        /// Exports every rule provider of the given installed app, with its exported rules and,
        /// when linked, its report. A rule whose export returns null is left out. An app with no
        /// providers yields a NotificationRules whose RuleProviders list is empty.
        /// </summary>
        public async Task<Providers.NotificationRules> ExportRulesAsync(SelectRequest srequest, long InstalledAppId)
        {
            var _reportManager = DependencyConfig.Resolve<IReportManager>();
            Providers.NotificationRules notificationRules = new Providers.NotificationRules();
            var ruleproviderlist = new List<Providers.RuleProvider>();
            var ruleproviders = await GetRuleProvidersAsync(srequest, InstalledAppId);
            if (ruleproviders.Result.Count > 0)
            {
                foreach (var ruleProvider in ruleproviders.Result)
                {
                    var ruleprovider = new Providers.RuleProvider();
                    // The provider's identifying fields are copied as they are, since they already
                    // hold names and unique ids.
                    ruleprovider.RuleProviderName = ruleProvider.RuleProviderName;
                    ruleprovider.AppUniqueId = ruleProvider.AppUniqueId;
                    ruleprovider.DoctypeUniqueId = ruleProvider.DoctypeUniqueId;
                    ruleprovider.DocPropertyName = ruleProvider.DocPropertyName;
                    ruleprovider.ReportUniqueId = ruleProvider.ReportUniqueId;
                    ruleprovider.ReportColumnName = ruleProvider.ReportColumnName;
                    List<Ellano.Platform.Automation.Providers.Rule> rulelist = new List<Providers.Rule>();
                    // Rules are looked up by RuleProviderId, and each is exported in full by
                    // _ExportRuleAsync.
                    var rules = await _GetRulesAsync(srequest, ruleProvider.RuleProviderId);
                    if (rules.Result.Count > 0)
                    {
                        foreach (var rule in rules.Result)
                        {
                            var exportedRule = await _ExportRuleAsync(srequest, rule.RuleId);
                            if (exportedRule.Result != null)
                                rulelist.Add(exportedRule.Result);
                        }
                    }
                    ruleprovider.Rules = rulelist;
                    // A ReportId of zero means the provider has no report. Otherwise the report is
                    // exported through the report manager with an empty string as its third
                    // argument.
                    if (ruleProvider.ReportId != 0)
                    {
                        var report = await _reportManager.ExportReportAsync(srequest, ruleProvider.ReportId, "");
                        if (report != null)
                        {
                            ruleprovider.Report = report.Result;
                        }
                    }
                    ruleproviderlist.Add(ruleprovider);
                }
            }
            notificationRules.RuleProviders = ruleproviderlist;
            return notificationRules;
        }

        /// <summary>
        /// Imports each rule provider in list order. When a provider carries a report, the report
        /// is imported through the report manager before ImportRuleProviderAsync imports the
        /// provider itself.
        /// </summary>
        public async Task<ActionResponse<Providers.NotificationRules>> ImportRulesAsync(ActionRequest request, Providers.NotificationRules notificationRules)
        {
            var _reportManager = DependencyConfig.Resolve<IReportManager>();
            // RuleProviders is read directly, so it must be non-null; an empty list imports
            // nothing.
            if (notificationRules.RuleProviders.Count > 0)
            {
                foreach (var ruleProvider in notificationRules.RuleProviders)
                {
                    if (ruleProvider.Report != null)
                    {
                        var reportinfo = await _reportManager.ImportReportAsync(request, ruleProvider.Report, false);
                    }
                    var ruleproviderinfo = await ImportRuleProviderAsync(request, ruleProvider, "");
                }
            }
            return null;
        }
    }
}
