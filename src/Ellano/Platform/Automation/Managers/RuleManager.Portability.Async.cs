/*
 * Imports a list of exported rule definitions into the current tenant, one transaction per entry.
 * For each entry the rule provider is imported first. Exported names for enums, users, apps,
 * forms, dashboards, reports, stages, services and notification groups are then matched to local
 * records, and the rule is saved. In Normal mode the event groups are saved together with the
 * rule. In other modes the event groups, actions and rule flow are saved one by one, and the new
 * ids replace the old ones inside the flow. Exceptions go to the import error log under one
 * process id for the whole call.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Automation.Enums;
using Ellano.Core.Helpers;
using Rule = Ellano.Platform.Automation.Requests.Rule;
using EventGroup = Ellano.Platform.Automation.Requests.EventGroup;
using RuleEvent = Ellano.Platform.Automation.Requests.RuleEvent;
using RuleAction = Ellano.Platform.Automation.Requests.RuleAction;
using NotificationGroup = Ellano.Platform.Automation.Requests.NotificationGroup;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Text.Json.Nodes;
using Newtonsoft.Json.Linq;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Integrations.Enums;
using Ellano.Platform.Integrations.Managers;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using Ellano.Platform.Themes.Managers;
using Ellano.Security.Principal;
using Assembly = System.Reflection.Assembly;
using Task = System.Threading.Tasks.Task;

namespace Ellano.Platform.Automation.Managers
{
    partial class RuleManager
    {
        /// <summary>
        /// Returns a success response once every entry has been tried. It returns an error response
        /// early when a Normal-mode rule save reports an error, or when an exception occurs and the
        /// list holds exactly one entry. With several entries, a failing entry is logged and rolled
        /// back, and the loop goes on to the next one.
        /// </summary>
        async Task<ActionResponse<List<String>>> _ImportRulesAsync(ActionRequest aRequest, List<Providers.Rule> ruleProviderList)
        {
            // One process id is shared by every error log row written during this call, so the
            // failures of one import can be found together.
            var processId = Guid.NewGuid().ToString();
            // Maps the saved rule's name, its action names and the key "Event Configured" to their
            // new database ids. It is cleared after each non-Normal rule, so keys only need to be
            // unique within one rule.
            var ruleDetailsMap = new Dictionary<string, object>();
            // Maps node names in the exported rule flow to the old ids they carried. It is filled
            // and cleared per rule, in step with ruleDetailsMap.
            var ruleflowKeys = new Dictionary<string, object>();
            var ruleActionFlows = new List<string>();

            // Managers are resolved once per call and reused for every entry. They turn exported
            // names or unique ids into local ids.
            var _appManager = DependencyConfig.Resolve<IAppManager>();
            var _stageManager = DependencyConfig.Resolve<IStageManager>();
            var _integrationManager = DependencyConfig.Resolve<IProviderManager>();
            var _formManager = DependencyConfig.Resolve<IFormManager>();
            var _userManager = DependencyConfig.Resolve<IUserManager>();
            var _identityManager = DependencyConfig.Resolve<IIdentityManager>();
            var _dashBoardManager = DependencyConfig.Resolve<IDashboardManager>();
            var _reportManager = DependencyConfig.Resolve<IReportManager>();

            // Set below to true only when exactly one entry is imported. The catch block then
            // returns an error instead of moving on.
            var upsertCondition = false;
            ActionResponse<string> successResponse = new ActionResponse<string>();

            // An empty list skips the loop, and a success response with no items is returned.
            if (ruleProviderList.Count > 0)
            {
                // With one entry an exception ends the import with an error; with two or more
                // entries the catch only logs and rolls back.
                upsertCondition = ruleProviderList.Count == 1 ? true : false;
                for (int i = 0; i < ruleProviderList.Count; i++)
                {
                    // Each entry gets its own transaction. Commit and rollback run only when rTran
                    // reports StartedLocal, so a transaction that was already open on aRequest is
                    // left to whoever opened it.
                    var ruleProvider = ruleProviderList[i];
                    using RequestTransaction rTran = await aRequest.BeginTransactionAsync(nameof(_ImportRulesAsync));

                    try
                    {
                        // selectRequest is built once per entry and shared by every lookup below.
                        // That is why the dashboard filter must be cleared after use.
                        var selectRequest = SelectRequest.FromRequest(aRequest);
                        // The provider is imported before the rule. If it reports an error, this
                        // entry is rolled back and skipped without an entry in the error log.
                        var ruleProviderCreateResponse = await ImportRuleProviderAsync(aRequest, ruleProvider.RuleProvider, processId);
                        if (ruleProviderCreateResponse.Status == ResponseStatus.Error)
                        {
                            if (rTran.StartedLocal)
                                await aRequest.RollbackTransactionAsync(nameof(_ImportRulesAsync));

                            continue;
                        }

                        // Enum.Parse is case-sensitive and throws on an unknown name. Such an
                        // entry ends in the catch block, where it is logged and rolled back.
                        var automationMode = (AutomationMode)Enum.Parse(typeof(AutomationMode), ruleProvider.AutomationMode);
                        var ruleType = (RuleType)Enum.Parse(typeof(RuleType), ruleProvider.RuleType);
                        var schedulerType = (SchedulerType)Enum.Parse(typeof(SchedulerType), ruleProvider.Scheduler);
                        // Existing records are looked up by name, so a rule or provider with the
                        // same name gets its id reused and is updated rather than duplicated.
                        var existingRuleResponse = await GetRuleAsync(selectRequest, ruleProvider.RuleName);
                        var existingRule = existingRuleResponse.Result;
                        var existingRuleProviderResponse = await GetRuleProviderAsync(selectRequest, ruleProvider.RuleProviderName);
                        var existingRuleProvider = existingRuleProviderResponse.Result;

                        var rule = new Rule();
                        if (existingRule != null)
                            rule.RuleId = existingRule.RuleId;
                        if (existingRuleProvider != null)
                            rule.RuleProviderId = existingRuleProvider.RuleProviderId;

                        rule.RuleName = ruleProvider.RuleName;
                        rule.StartDate = ruleProvider.StartDate;
                        rule.EndDate = ruleProvider.EndDate;
                        rule.AutomationModeId = (int)automationMode;
                        rule.RuleType = ruleType;
                        rule.SchedulerId = (int)schedulerType;
                        rule.SqlWhere = ruleProvider.RuleCondition;
                        rule.StatusId = ruleProvider.StatusId;

                        // Only schedulers ordered after Immediate in the enum need a user to run
                        // under. Immediate rules keep IdentityUserId unset.
                        if (rule.SchedulerId > (int)SchedulerType.Immediate)
                        {
                            // An exported scheduling email is matched to an identity in this
                            // tenant first.
                            if (!string.IsNullOrEmpty(ruleProvider.ScheduleUserEmail))
                            {
                                var existingUser =
                                    await _identityManager.GetUserByEmailAsync(selectRequest, ruleProvider.ScheduleUserEmail);
                                if (existingUser.Result != null)
                                    rule.IdentityUserId = existingUser.Result.UserId;
                            }

                            // The tenant's generated admin is used when no email was given or no
                            // user matched it. If that also yields no user, IdentityUserId stays
                            // 0.
                            if (rule.IdentityUserId == 0)
                            {
                                var user = await _userManager.GenerateAdminAuthenticationAsync(selectRequest.Identity.TenantId);
                                if (user != null)
                                    rule.IdentityUserId = user.UserId;
                            }
                        }

                        // In Normal mode the event groups are built by _GetEventGroupsAsync and
                        // saved with the rule in one call. Actions and the rule flow are not
                        // imported in this branch.
                        if (rule.AutomationModeId == (int)AutomationMode.Normal)
                        {
                            if (ruleProvider.EventGroups.Count > 0)
                            {
                                rule.EventGroupData = await _GetEventGroupsAsync(selectRequest, rule.RuleId, ruleProvider, ruleType);
                            }

                            var operationRule = await SaveRuleAsync(aRequest, rule);

                            // An error here returns at once, without committing and without trying
                            // the remaining entries.
                            if (operationRule.Status == ResponseStatus.Error)
                                return ActionResponse<List<string>>.CreateErrorResponse("1", operationRule.Message);

                        }
                        else
                        {
                            // Holds the RuleId of the rule saved below. It stays 0 when the save
                            // returns no result.
                            long eventGroupId = 0;

                            // In this branch the rule is saved before its events and actions,
                            // because they all need its new RuleId.
                            var operationRule = await SaveRuleAsync(aRequest, rule);

                            if (operationRule.Result != null)
                            {
                                eventGroupId = operationRule.Result.RuleId;

                                // The rule name becomes the first key, so a flow node with that
                                // name can be mapped to the new RuleId.
                                ruleDetailsMap.Add(operationRule.Result.RuleName, eventGroupId);
                            }


                            if (ruleProvider.EventGroups.Count > 0)
                            {

                                var eventGroupsData = new List<EventGroup>();
                                // Each exported event group is saved on its own call with its own
                                // events.
                                for (int e = 0; e < ruleProvider.EventGroups.Count; e++)
                                {
                                    var eventGroup = ruleProvider.EventGroups[e];
                                    var eventGroupData = new EventGroup();
                                    var ruleEventData = new List<RuleEvent>();
                                    var ruleData = new List<Rule>();

                                    if (eventGroup.RuleEvents.Count > 0)
                                    {
                                        for (int j = 0; j < eventGroup.RuleEvents.Count; j++)
                                        {
                                            var ruleEvent = eventGroup.RuleEvents[j];
                                            // EventType is parsed by name. An unknown name throws
                                            // and fails the whole entry.
                                            var eventType = (EventType)Enum.Parse(typeof(EventType), ruleEvent.EventType);
                                            var ruleEventRequest = new RuleEvent();
                                            ruleEventRequest.EventType = eventType;
                                            ruleEventRequest.EventColumnName = ruleEvent.UpdatedColumnName;
                                            ruleEventRequest.RuleType = rule.RuleType;
                                            ruleEventRequest.RuleId = eventGroupId;
                                            ruleEventData.Add(ruleEventRequest);
                                        }
                                    }


                                    eventGroupData.RuleId = eventGroupId;
                                    eventGroupData.RuleEventData = ruleEventData;
                                    // rule.RuleId is set to the new id here. The same rule object
                                    // is attached to every group and is later passed to the flow
                                    // update.
                                    rule.RuleId = eventGroupId;
                                    ruleData.Add(rule);
                                    eventGroupData.RuleData = ruleData;
                                    eventGroupData.RuleType = ruleType;

                                    var createEventResponse =
                                       await SaveAdvRuleEventAsync(aRequest, eventGroupData);

                                    // Only the first group's EventGroupId is recorded under "Event
                                    // Configured". Later groups are saved but not added to the
                                    // map.
                                    if (!ruleDetailsMap.ContainsKey("Event Configured")) ruleDetailsMap.Add("Event Configured", createEventResponse.Result.EventGroupId);
                                }
                            }

                            if (ruleProvider.RuleActions.Count > 0)
                            {
                                // Actions are saved one at a time, in export order.
                                for (int j = 0; j < ruleProvider.RuleActions.Count; j++)
                                {
                                    var ruleAction = ruleProvider.RuleActions[j];
                                    // The rule action is matched by rule id and action name, so an
                                    // existing RuleActionId is reused. The action type is matched
                                    // by its exported unique id.
                                    var existingRuleAction = await GetRuleActionAsync(selectRequest, rule.RuleId, ruleAction.RuleActionName);
                                    var existingAction = await _GetActionAsync(selectRequest, ruleAction.ActionUniqueId);

                                    // The exported status is parsed through its string form. Only
                                    // the Approved value changes the request, by setting
                                    // AutoApproved below.
                                    var approveRuleStatus = (ExecuteActionStatus)Enum.Parse(typeof(ExecuteActionStatus),
                                        ruleAction.ExecuteActionStatus.ToString());

                                    var ruleActionRequest = new RuleAction();



                                    // Without a match, RuleActionId keeps its default and the save
                                    // creates a new action.
                                    if (existingRuleAction.Result != null)
                                    {
                                        ruleActionRequest.RuleActionId = existingRuleAction.Result.RuleActionId;
                                    }

                                    // Fields specific to each action type are filled only when the
                                    // action type exists locally. Otherwise only the generic
                                    // fields set after this block are saved.
                                    if (existingAction.Result != null)
                                    {
                                        ruleActionRequest.ActionId = existingAction.Result.ActionId;

                                        if (existingAction.Result.ActionName == "Send Notification")
                                        {
                                            // In the export String4 holds the notification type's
                                            // name. Here it is stored as the enum's numeric value.
                                            var notificationType = (NotificationType)Enum.Parse(typeof(NotificationType),
                                                ruleAction.String4.ToString());

                                            ruleActionRequest.String4 = (long)notificationType;

                                            string? notificationApp = notificationType.ToString();

                                            // The switch works on the enum's name. Notification
                                            // types not listed here get only the subject copied.
                                            switch (notificationApp)
                                            {
                                                // String6 holds an app configuration key in the
                                                // export. It is replaced by the local
                                                // AppConfigurationId, or left null when no
                                                // configuration matches.
                                                case "Form":
                                                    ruleActionRequest.String6 = null;

                                                    var existingNotificationApplication = await _appManager.GetConfigurationAsync(selectRequest, ruleAction.String6);

                                                    if (existingNotificationApplication.Result != null)
                                                    {
                                                        ruleActionRequest.String6 =
                                                            existingNotificationApplication.Result.AppConfigurationId.ToString();
                                                    }

                                                    break;
                                                // A link needs no lookup, so the exported String5 is
                                                // copied unchanged.
                                                case "Link":
                                                    ruleActionRequest.String5 = ruleAction.String5;
                                                    break;
                                                case "DashBoard":
                                                    {
                                                        // The dashboard is matched on both its group name and
                                                        // its name from the export (Bstring12, Bstring11). The filter is
                                                        // added to the shared selectRequest and removed
                                                        // again after the query, so later lookups are not
                                                        // narrowed by it.
                                                        var groupNameFilter = Ellano.Data.Expressions.Exp.Eq(Themes.Infos.Dashboard.Property.DashboardGroupName.ToString(), ruleAction.Bstring12);
                                                        var nameFilter = Ellano.Data.Expressions.Exp.Eq(Themes.Infos.Dashboard.Property.DashboardName.ToString(), ruleAction.Bstring11);
                                                        var dashboardFilter = groupNameFilter & nameFilter;
                                                        selectRequest.Filter(dashboardFilter);

                                                        // When the query returns a result, the first
                                                        // dashboard in it supplies both the dashboard id and
                                                        // the group id.
                                                        var existingNotificationApplications = await _dashBoardManager.GetDashboardsAsync(selectRequest);

                                                        if (existingNotificationApplications.Result != null)
                                                        {
                                                            ruleActionRequest.BString11 =
                                                                existingNotificationApplications.Result[0].DashboardId.ToString();
                                                            ruleActionRequest.BString12 =
                                                                existingNotificationApplications.Result[0].DashboardGroupId.ToString();
                                                        }

                                                        selectRequest.Filter();

                                                        break;
                                                    }

                                                // Bstring8 carries the report's unique id in the
                                                // export and is replaced by the local ReportId.
                                                case "Report":
                                                    {
                                                        var existingNotificationApplications = await _reportManager.GetReportAsync(selectRequest, ruleAction.Bstring8);
                                                        if (existingNotificationApplications.Result != null)
                                                        {
                                                            ruleActionRequest.BString8 =
                                                                existingNotificationApplications.Result.ReportId.ToString();

                                                        }
                                                        break;
                                                    }

                                            }

                                            // The subject goes into BString1 for every
                                            // notification type.
                                            ruleActionRequest.BString1 = ruleAction.Subject;

                                        }
                                        else if (existingAction.Result.ActionName == "Send Task")
                                        {
                                            // For tasks, too, the subject goes into BString1.
                                            // BString12 and BString13 are copied only when they
                                            // are not empty.
                                            ruleActionRequest.BString1 = ruleAction.Subject;

                                            if (!string.IsNullOrEmpty(ruleAction.Bstring12))
                                            {
                                                ruleActionRequest.BString12 = ruleAction.Bstring12;
                                            }
                                            if (!string.IsNullOrEmpty(ruleAction.Bstring13))
                                            {
                                                ruleActionRequest.BString13 = ruleAction.Bstring13;
                                            }


                                            // Bstring8 and Bstring10 each name a form that is
                                            // swapped for its local FormId. Their companion
                                            // fields, Bstring9 and Bstring11, are copied only when
                                            // the form is found.
                                            if (!string.IsNullOrEmpty(ruleAction.Bstring8))
                                            {
                                                var existingForm = await _formManager.GetFormAsync(selectRequest, ruleAction.Bstring8);

                                                var form = existingForm.Result;

                                                if (form != null)
                                                {
                                                    ruleActionRequest.BString8 = form.FormId.ToString();
                                                    ruleActionRequest.BString9 = ruleAction.Bstring9;

                                                }
                                            }

                                            if (!string.IsNullOrEmpty(ruleAction.Bstring10))
                                            {
                                                var existingForm = await _formManager.GetFormAsync(selectRequest, ruleAction.Bstring10);

                                                var form = existingForm.Result;

                                                if (form != null)
                                                {
                                                    ruleActionRequest.BString10 = form.FormId.ToString();
                                                    ruleActionRequest.BString11 = ruleAction.Bstring11;
                                                }
                                            }

                                            // String2, String3 and the IsParent flag are copied
                                            // only for parent tasks. A child task keeps them at
                                            // their defaults.
                                            if (ruleAction.IsParent)
                                            {
                                                if (!string.IsNullOrEmpty(ruleAction.String2))
                                                {
                                                    ruleActionRequest.String2 = ruleAction.String2;
                                                }
                                                if (!string.IsNullOrEmpty(ruleAction.String3))
                                                {
                                                    ruleActionRequest.String3 = ruleAction.String3;
                                                }

                                                ruleActionRequest.IsParent = ruleAction.IsParent;
                                            }
                                        }
                                        else if (existingAction.Result.ActionName == "Send Sms") { }
                                        else if (existingAction.Result.ActionName == "Send Email")
                                        {
                                            // String7 is copied only when it is true.
                                            if (ruleAction.String7)
                                            {
                                                ruleActionRequest.String7 = ruleAction.String7;
                                            }
                                            // An email's subject goes into BString4, not BString1.
                                            // It is overwritten further down when an integration
                                            // service name resolves to a service.
                                            ruleActionRequest.BString4 = ruleAction.Subject;
                                        }
                                        else if (existingAction.Result.ActionName == "Stage Change") { }
                                        else if (existingAction.Result.ActionName == "Api Integration") { }
                                        else if (existingAction.Result.ActionName == "Execute Query") { }
                                        else if (existingAction.Result.ActionName == "Property Change") { }
                                    }


                                    // An external report is matched by its unique id and stored as
                                    // a numeric ReportId. It stays unset when no report matches.
                                    if (!string.IsNullOrEmpty(ruleAction.ExternalReportUniqueId))
                                    {
                                        var existingNotificationApplications = await _reportManager.GetReportAsync(selectRequest, ruleAction.ExternalReportUniqueId);
                                        if (existingNotificationApplications.Result != null)
                                        {
                                            ruleActionRequest.ExternalReportId =
                                                existingNotificationApplications.Result.ReportId;

                                        }
                                    }

                                    // A notification group is reused by name. When no group has
                                    // that name, one is created at the current index.
                                    if (ruleAction.NotificationGroupName != null)
                                    {
                                        long notificationGroupId = 0;
                                        var existingNotificationGroup = await GetNotificationGroupByNameAsync(selectRequest, ruleAction.NotificationGroupName);

                                        if (existingNotificationGroup.Result != null)
                                        {
                                            notificationGroupId = existingNotificationGroup.Result.NotificationGroupId;
                                        }
                                        else
                                        {
                                            var currentNotificationIndex = await GetCurrentIndexAsync(selectRequest);
                                            // With no current index, the new group is placed at
                                            // index 0.
                                            var currentNotificationIndexvalue = currentNotificationIndex.Result == null ? 0 : Convert.ToInt32(currentNotificationIndex.Result);
                                            var request = new NotificationGroup() { Index = currentNotificationIndexvalue, NotificationGroupName = ruleAction.NotificationGroupName, NotificationGroupId = 0 };

                                            var createNotification =
                                                await SaveNotificationGroupAsync(aRequest, request);

                                            if (createNotification.Result != null)
                                            {
                                                notificationGroupId = createNotification.Result.NotificationGroupId;
                                            }
                                        }

                                        // This stays 0 when group creation returns no result.
                                        ruleActionRequest.NotificationGroupId = notificationGroupId;
                                    }
                                    // These generic fields are copied for every action, whatever
                                    // its type.
                                    ruleActionRequest.RuleActionName = ruleAction.RuleActionName;
                                    ruleActionRequest.BString2 = ruleAction.Body;
                                    ruleActionRequest.Users = ruleAction.Users;
                                    ruleActionRequest.SecondaryUsers = ruleAction.SecondaryUsers;
                                    ruleActionRequest.SqlWhere = ruleAction.ActionCondition;

                                    if (approveRuleStatus.ToString() == "Approved")
                                    {
                                        ruleActionRequest.AutoApproved = true;
                                    }

                                    // A stage is found through the installed app named by
                                    // StageUniqueId, then by stage name within that app. If either
                                    // lookup misses, ApproveStageId stays unset.
                                    if (!string.IsNullOrEmpty(ruleAction.ApprovedStageName))
                                    {
                                        var existingInstalledApp = await _appManager.GetInstalledAppAsync(selectRequest, ruleAction.StageUniqueId);
                                        if (existingInstalledApp.Result != null)
                                        {
                                            var existingStage = await _stageManager.GetStageAsync(selectRequest, existingInstalledApp.Result.InstalledAppId, ruleAction.ApprovedStageName);

                                            if (existingStage.Result != null)
                                            {
                                                ruleActionRequest.ApproveStageId = existingStage.Result.StageId;
                                            }
                                        }
                                    }

                                    // The parent is looked up by name in the database. A parent
                                    // that appears later in this same import is not saved yet, so
                                    // a parent must come before its children in the list.
                                    if (!string.IsNullOrEmpty(ruleAction.ParentActionName))
                                    {
                                        var parentRuleAction = await GetRuleActionAsync(selectRequest, ruleAction.ParentActionName);
                                        if (parentRuleAction.Result != null)
                                        {
                                            ruleActionRequest.ParentActionId = parentRuleAction.Result.RuleActionId;

                                            if (!string.IsNullOrEmpty(ruleAction.ResultActionName))
                                            {
                                                var parentAction = await GetActionAsync(selectRequest, parentRuleAction.Result.ActionId);
                                                if (parentAction.Result != null)
                                                {
                                                    // The parent's action provider is created by
                                                    // reflection from its assembly name. Its result
                                                    // actions list the callback events it can raise.
                                                    var actionProvider = _reflectionHelper.Create<IActionProvider>(parentAction.Result.AssemblyName);
                                                    var results = actionProvider.GetResultActions();

                                                    for (int k = 0; k < results.Count; k++)
                                                    {
                                                        var resultAction = results[k];
                                                        // The event name and ResultActionName are compared
                                                        // without regard to case. A matching
                                                        // callback event is fetched or created, and when
                                                        // several results match, the last one wins.
                                                        if (string.Equals(resultAction.EventName, ruleAction.ResultActionName, StringComparison.OrdinalIgnoreCase))
                                                        {
                                                            var existingEvent = await _GetOrCreateEventAsync(selectRequest, resultAction.SystemName,
                                                                resultAction.EventName, EventType.Callback, 0);

                                                            var existingResultEvent = existingEvent.Result;

                                                            if (existingResultEvent != null)
                                                            {
                                                                ruleActionRequest.ResultActionId = existingResultEvent.EventId;
                                                                ruleActionRequest.ResultActionName = existingResultEvent.EventName;
                                                            }
                                                        }
                                                    }

                                                }
                                            }
                                        }
                                    }

                                    // A matched integration service writes its id into BString4
                                    // and replaces an email subject stored there earlier.
                                    if (!string.IsNullOrEmpty(ruleAction.IntegrationServiceName))
                                    {
                                        var service = await _integrationManager.GetServiceAsync(selectRequest, ruleAction.IntegrationServiceName);
                                        if (service.Result != null)
                                        {
                                            ruleActionRequest.BString4 = service.Result.ServiceId.ToString();
                                        }
                                    }

                                    // The ExpandoObject is filled through its dictionary interface
                                    // with at most the two recipient keys below.
                                    IDictionary<string, object> RecipientsData = new ExpandoObject();
                                    if (ruleAction.ActionRecipients != null)
                                    {
                                        // Each recipient provider names a property of
                                        // ActionRecipients through ColumnName, and that property
                                        // is read by reflection. A ColumnName with no such
                                        // property makes GetProperty return null, and the call
                                        // that follows throws into the catch block.
                                        var receipients = await GetRecipientProvidersAsync(selectRequest);
                                        if (receipients.Result != null)
                                        {
                                            for (int k = 0; k < receipients.Result.Count; k++)
                                            {
                                                var receipient = receipients.Result[k];
                                                var _obj = ruleAction.ActionRecipients;
                                                object _data = null;
                                                if (_obj.GetType().GetProperty(receipient.ColumnName).GetValue(_obj, null) != null)
                                                {
                                                    _data = _obj.GetType().GetProperty(receipient.ColumnName).GetValue(_obj, null).ToString();
                                                }

                                                var recipientProvider = _reflectionHelper.Create<IRecipientProvider>(receipient.AssemblyName);
                                                // _data stays null when the property is null, and
                                                // the provider is then not called.
                                                if (_data != null)
                                                {
                                                    // The provider turns the exported recipient text
                                                    // into local data. Only the UserRecipients and
                                                    // RoleRecipients columns are kept; results for any
                                                    // other column are not stored.
                                                    var data = await recipientProvider.ImportReceipientsAsync(selectRequest, _data.ToString());
                                                    if (receipient.ColumnName == "UserRecipients")
                                                    {
                                                        RecipientsData.Add("UserRecipients", data);
                                                    }
                                                    else if (receipient.ColumnName == "RoleRecipients")
                                                    {
                                                        RecipientsData.Add("RoleRecipients", data);
                                                    }
                                                }


                                            }
                                        }

                                        // RecipientsData is set only when the export has
                                        // recipients. Otherwise the request keeps its default.
                                        ruleActionRequest.RecipientsData = RecipientsData as ExpandoObject;
                                    }

                                    // Every action is attached to the rule id saved above, not to
                                    // any id in the export.
                                    ruleActionRequest.RuleId = eventGroupId;

                                    // The saved action's name and id feed ruleDetailsMap, which
                                    // the flow rewrite below relies on.
                                    var actionResponse = await SaveRuleActionAsync(aRequest, ruleActionRequest);

                                    // A name already in the map gets "_action" appended. For
                                    // example, a rule and an action both named "Review" give the
                                    // keys "Review" and "Review_action". A third "Review" would
                                    // make Add throw.
                                    var ruleName = actionResponse.Result.RuleActionName;

                                    if (ruleDetailsMap.ContainsKey(ruleName))
                                    {
                                        ruleName += "_action";
                                    }

                                    ruleDetailsMap.Add(ruleName, actionResponse.Result.RuleActionId);
                                }
                            }


                            // The flow is rewritten only when the export has one. Otherwise the
                            // ids just saved are discarded when the maps are cleared.
                            if (!string.IsNullOrEmpty(ruleProvider.Ruleflow))
                            {
                                // The flow JSON is read into datainfo, whose data items supply a
                                // Name and the old Id for each node.
                                var ruleflowDetails = JsonHelper.DeserializeJson<datainfo>(ruleProvider.Ruleflow);

                                string oldKey = null;

                                foreach (var item in ruleflowDetails.data)
                                {
                                    // The same "_action" suffix as above is applied. The keys line
                                    // up only when the flow lists the rule's node before an action
                                    // node with the same name, matching the order in which they
                                    // were saved.
                                    oldKey = item.Name.ToString();
                                    if (ruleflowKeys.ContainsKey(oldKey))
                                    {
                                        oldKey += "_action";
                                    }
                                    ruleflowKeys.Add(oldKey, item.Id);
                                }

                                // Each old id in the flow text is replaced with the new database
                                // id, for example old id 17 becomes 412. A key in ruleDetailsMap
                                // with no matching flow node throws KeyNotFoundException. All ids
                                // are replaced in one pass, and only where they stand as whole
                                // numbers.
                                var idMap = new Dictionary<string, string>();
                                for (int k = 0; k < ruleDetailsMap.Count; k++)
                                {
                                    var item = ruleDetailsMap.ElementAt(k);

                                    // Old ids become strings so they can be joined into one
                                    // pattern. A repeated old id keeps the last new id assigned to
                                    // it.
                                    idMap[ruleflowKeys[item.Key].ToString()] = item.Value.ToString();
                                }

                                if (idMap.Count > 0)
                                {
                                    // Longer ids come first in the pattern, and the lookarounds
                                    // stop a match inside a larger number. For keys 1 and 17 the
                                    // pattern is (?<!\d)(17|1)(?!\d), which leaves 170 untouched.
                                    var idPattern = "(?<!\\d)(" + string.Join("|", idMap.Keys.OrderByDescending(x => x.Length).Select(Regex.Escape)) + ")(?!\\d)";
                                    // A single pass means a new id is never mapped again. With old
                                    // 5 becoming 12 and old 12 becoming 30, a "5" ends as 12, not
                                    // 30.
                                    ruleProvider.Ruleflow = Regex.Replace(ruleProvider.Ruleflow, idPattern, mt => idMap[mt.Groups[1].Value]);
                                }

                                // The rewritten flow is stored on the rule object whose RuleId was
                                // set while saving its event groups.
                                rule.RuleFlow = ruleProvider.Ruleflow;

                                var ruleflowResponse = await UpadateRuleFlowAsync(aRequest, rule);


                            }

                            // Both maps are cleared so the next entry's names cannot collide with
                            // this one's. Normal mode never fills them.
                            ruleflowKeys.Clear();
                            ruleDetailsMap.Clear();

                        }
                        // The commit is reached only after every step for this entry has
                        // succeeded, and only when this method opened the transaction.
                        if (rTran.StartedLocal)
                            await aRequest.CommitTransactionAsync(nameof(_ImportRulesAsync));
                    }
                    catch (Exception ex)
                    {
                        // The log entry records the process id, the rule name with the exception
                        // text, the stack trace and the Rules log type.
                        dynamic message = new ExpandoObject();
                        message.ProcessId = processId;
                        message.Message = $"{ruleProvider.RuleName} Notification Rule failed to import exception {{{ex.Message}}}";
                        message.StackTrace = ex.StackTrace.ToString();
                        message.LogType = Convert.ToInt32(ImportLogType.Rules);

                        // The error is logged before the rollback, on the same aRequest.
                        await saveImportErrorLogAsync(aRequest, message);

                        if (rTran.StartedLocal)
                            await aRequest.RollbackTransactionAsync(nameof(_ImportRulesAsync));

                        // Only a single-entry import is returned as an error from here. With more
                        // entries the loop goes on to the next one.
                        if (upsertCondition)
                        {
                            return ActionResponse<List<string>>.CreateErrorResponse(successResponse.Result, ex.Message, ruleActionFlows.ToList());
                        }
                    }
                }

            }

            // Reached after every entry has been tried, including entries that were logged and
            // rolled back.
            return ActionResponse<List<string>>.CreateSuccessResponse(successResponse.Result, ruleActionFlows.ToList());

        }
    }
}
