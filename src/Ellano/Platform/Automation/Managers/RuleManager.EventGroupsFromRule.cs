/*
 * Builds the client-side view of a rule's event groups by copying each stored event group, with
 * its events and actions, into request objects. Events are copied straight from the rule, while
 * actions are reloaded from the data provider by event group id and enriched per action type.
 * "Notification" actions also load their notification group and pass it to the matching send
 * provider. "Add" actions resolve the installed app and first-stage form of the app that owns the
 * rule's form. Each group's actions are sorted by descending order before the list is returned.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Core.Enums;
using Ellano.Core.Extensions;
using Ellano.Platform.Apps.Exceptions;
using Ellano.Platform.Apps.Extensions;
using Ellano.Platform.Apps.Helpers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Exceptions;
using Ellano.Platform.Automation.Extensions;
using Ellano.Platform.Automation.Helpers;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Core.Helpers;
using Ellano.Platform.Core.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Exceptions;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Integrations.Helpers;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Managers;
using Ellano.Platform.Integrations.Objects.Services;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using Ellano.Platform.Providers;
using Ellano.Platform.Security.Exceptions;
using Ellano.Platform.Security.Helpers;
using Ellano.Platform.Security.Infos;


namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        /// <summary>
        /// Returns one request group per event group in rule.EventGroups, in the same order; the
        /// notification lookup filters on ruleId rather than on rule itself.
        /// </summary>
        public async Task<List<Requests.EventGroup>> GetEventsAsync(SelectRequest sRequest, Rule rule, RuleType ruleType, long ruleId)
        {
            // Any exception below is logged and then rethrown, so callers still see the original
            // failure.
            try
            {
                // First() throws InvalidOperationException if no IAppManager or IFormManager
                // service is registered.
                var appManager = Core.ProviderProvider.GetServices<IAppManager>().First();
                var formManager = Core.ProviderProvider.GetServices<IFormManager>().First();
                var resultGroup = new List<Requests.EventGroup>();

                // The owning app is looked up once per rule and is only used by the "Add" case
                // further down.
                var selectResponseApp = await appManager.GetAppByFormIdAsync(rule.FormId);

                foreach (Providers.EventGroup eventGroup in rule.EventGroups)
                {
                    var group = new Requests.EventGroup
                    {
                        Id = eventGroup.Id,
                        Name = eventGroup.Name,

                        Events = new List<Requests.RuleEvent>(),
                        Actions = new List<Requests.RuleAction>()
                    };

                    // groupEvent refers to the same object as group, so events and actions added
                    // through it end up on group and are part of the sorted result.
                    Requests.EventGroup groupEvent = group;

                    foreach (Providers.RuleEvent ruleEvent in eventGroup.Events)
                    {
                        // The stored event type is a string and is parsed into the EventType enum
                        // here.
                        Enums.EventType eType = GarnoTiaEnumHelper<Enums.EventType>.EnumParser(ruleEvent.Type);
                        Requests.RuleEvent newEvent = new Requests.RuleEvent
                        {
                            Id = ruleEvent.Id,
                            Name = ruleEvent.Name,
                            Type = eType,
                            Form = ruleEvent.Form,
                            Conditions = ruleEvent.Conditions,
                            JsonNotEncodedKeys = new string[1] { "condition" }
                        };

                        Requests.RuleEvent eventToAdd = newEvent;

                        groupEvent.Events.Add(eventToAdd);
                    }


                    // Groups with no stored actions skip the per-group database query and end up
                    // with an empty Actions list.
                    if (eventGroup.Actions != null && 0 < eventGroup.Actions.Count)
                    {
                        // Actions are reloaded from storage by EventGroupId, together with their
                        // related Action, rather than taken from eventGroup.Actions.
                        var selectResponseRuleAction = await Core.DataProvider.SelectAsync<Infos.RuleAction>(new SelectRequest(new string[] { "Action" })
                        {
                            Filter = Expression.Equal("EventGroupId", eventGroup.Id)
                        });
                        foreach (var ruleActionInfo in selectResponseRuleAction.Objects)
                        {

                            // Loads the referenced Action with its ActionType so the execution
                            // status can be derived from it.
                            var selectResponseAction =
                                await Core.DataProvider.ForceSelectAsync<Infos.Action>(
                                    Expression.Equal("Id", ruleActionInfo.ActionId), "ActionType");


                            // An empty ActionType falls back to "Finished"; the chosen string is
                            // then parsed into ExecuteActionStatus.
                            var executionStatus =
                                ApplicationHelper.IsNullOrEmpty(selectResponseAction.Object.ActionType)
                                    ? "Finished"
                                    : selectResponseAction.Object.ActionType;

                            var requestAction = new Requests.RuleAction
                            {
                                SourceId = ruleActionInfo.SourceId,
                                Key = ruleActionInfo.Key,
                                Value = ruleActionInfo.Value,
                                ActionOrder = ruleActionInfo.ActionOrder,
                                IsFixed = ruleActionInfo.IsFixed,

                                Type = ruleActionInfo.ActionType,
                                Object = ruleActionInfo.ActionObject,
                                Condition = ruleActionInfo.Condition,
                                Title = ruleActionInfo.Title,
                                ExecutionStatus = GarnoTiaEnumHelper<Enums.ExecuteActionStatus>.EnumParser(executionStatus)
                            };

                            // For notifications, the group is fetched with its type, recipients
                            // and messages, converted, and handed to the send provider whose
                            // ActionType is "Notification".
                            if (requestAction.Type == "Notification")
                            {
                                var selectResponse =
                                    await
                                        Core.DataProvider.SelectAsync<
                                            Infos.NotificationGroup>(new SelectRequest(new string[]
                                        {
                                            "NotificationType",
                                            "ActionRecipients",
                                            "Messages"
                                        })
                                        {
                                            // Matching both Id and RuleId means a SourceId is only
                                            // used when it belongs to the rule identified by
                                            // ruleId.
                                            Filter = Expression.And(Expression.Equal("Id", ruleActionInfo.SourceId),
                                                Expression.Equal("RuleId", ruleId))
                                        });
                                var notificationGroupId = selectResponse.Object.Id;
                        
                                var notificationGroup = ConvertNotificationGroup(selectResponse.Object);
                        
                                var providers = Core.ProviderProvider.GetServices<IActionProvider>();
                                // The provider found for "Notification" is cast to ISendProvider
                                // so QuickSendAsync can be called on it.
                                var actionProvider = providers.First(x => x.ActionType == requestAction.Type);
                        
                                var quicksendResponse =
                                    await (actionProvider as ISendProvider).QuickSendAsync(notificationGroup);
                            }

                            switch (requestAction.Type)
                            {
                                case "Add":
                                    {
                                        // The installed app is found through the app that owns the
                                        // rule's form, and only its Id is kept on the action.
                                        var selectResponseInstalledApp = await Core.DataProvider.ForceSelectAsync<InstalledApp>(Expression.Equal("AppId", selectResponseApp.Object?.Id));
                                        

                                        requestAction.Object = new InstalledApp { Id = selectResponseInstalledApp.Object.Id };
                                        // The stage with Order 1 of that installed app is read
                                        // with its Form, which becomes the form the "Add" action
                                        // opens.
                                        var selectResponseStage = await Core.DataProvider.ForceSelectAsync<Stage>(Expression.And(Expression.Equal("InstalledAppId", selectResponseInstalledApp.Object.Id), Expression.Equal("Order", 1)), "Form");
                                        
                                        // If no first stage exists, Form stays null instead of
                                        // throwing.
                                        requestAction.Form = selectResponseStage.Object?.Form;
                                        break;
                                    }
                            }
                            // Every action type must have a registered IActionProvider; First
                            // throws InvalidOperationException when none matches
                            // requestAction.Type.
                            var typeActionProvider = Core.ProviderProvider.GetServices<IActionProvider>().First(e => e.ActionType == requestAction.Type);
                            if (typeActionProvider.Parameters != null)
                            {
                                // Only recipients whose Type parses to ActionRecipientType.Form
                                // are visited; a null recipient list is treated as empty.
                                foreach (var recipient in from i in requestAction.ActionRecipients ?? new List<Requests.ActionRecipient>()
                                    where GarnoTiaEnumHelper<Enums.ActionRecipientType>.EnumParser(i.Type) == Enums.ActionRecipientType.Form
                                    select i)
                                {
                                    var recipientForm = ((recipient == null) ? null : new Form
                                    {
                                        Id = recipient.SourceId
                                    });
                                    if (recipientForm == null)
                                    {
                                        continue;
                                    }
                                    switch (requestAction.Type)
                                    {
                                        case "Save":
                                            recipientForm.FormType = "Create";
                                            break;

                                        case "Submit":
                                            recipientForm.FormType = "Submit";
                                            break;
                                    }
                                }
                            }
                            // The action is added in storage order here, and the group's actions
                            // are re-sorted after the loop.
                            groupEvent.Actions.Add(requestAction);
                        }

                    }

                    // Sorting is by descending ActionOrder, so actions with orders 1, 3, 2 end up
                    // as 3, 2, 1.
                    group.Actions = group.Actions.OrderByDescending(x => x.ActionOrder).ToList();
                    resultGroup.Add(group);
                }

                return resultGroup;
            }
            catch (Exception ex)
            {
                // The log line joins the outer message and, if present, the inner exception
                // message; the bare throw keeps the original stack trace.
                ExceptionLogger(ex.Message + " =>  " + ex.InnerException?.Message, "");
                throw;
            }
        }
    }
}
