/*
 * Turns an imported automation rule's event groups into request objects, swapping the names and
 * unique ids in the import for the ids held in the system. Each imported group yields one request
 * group, with its events read from strings into EventType values and its actions rebuilt one by
 * one. Every action field that refers to something by name (rule action, action, configuration,
 * form, notification group, stage, result event, integration service, recipients) is looked up
 * through the resolved managers or this manager's own methods. A notification group that cannot be
 * found is created through SaveNotificationGroupAsync. All lookups are awaited one after another,
 * so the output keeps the import's order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        /// <summary>
        /// Returns one EventGroup per entry of rule.EventGroups, in the same order. ruleType is
        /// stamped on every RuleEvent, and ruleId is used only to find existing rule actions by
        /// name. Any lookup that returns a null Result leaves its target field at the request
        /// object's default rather than failing.
        /// </summary>
        public async Task<List<Requests.EventGroup>> _GetEventGroupsAsync(SelectRequest sRequest, long ruleId, Ellano.Platform.Automation.Providers.Rule rule, RuleType ruleType)
        {
            // The managers are resolved once per call and shared by every group and action in the
            // loops below.
            var appManager = Dependency.DependencyConfig.Resolve<Ellano.Platform.Apps.Managers.IAppManager>();
            var formManager = Dependency.DependencyConfig.Resolve<Ellano.Platform.Forms.Managers.IFormManager>();

            var groups = new List<Requests.EventGroup>();
            var appManagerService = Dependency.DependencyConfig.Resolve<Ellano.Platform.Apps.Managers.IAppManager>();
            var stageManager = Dependency.DependencyConfig.Resolve<Ellano.Platform.Apps.Managers.IStageManager>();
            var providerManager = Dependency.DependencyConfig.Resolve<Ellano.Platform.Integrations.Managers.IProviderManager>();


            // This derived request is used only when a missing notification group has to be saved.
            var sActionRequest = Data.ActionRequest.FromRequest(sRequest);

            foreach (var item in rule.EventGroups)
            {
                var eventGroup = new Requests.EventGroup();
              
                var ruleEvents = new List<Requests.RuleEvent>();
                // An empty RuleEvents collection leaves ruleEvents empty. The collection itself
                // must not be null, since Count is read directly.
                if (item.RuleEvents.Count > 0)
                {
                    foreach (var r in item.RuleEvents)
                    {
                        // Enum.Parse with this overload is case-sensitive and throws if the string
                        // matches no EventType name or number, which aborts the whole import.
                        var type = (Enums.EventType)Enum.Parse(typeof(Enums.EventType), r.EventType);
                        var ruleEvent = new Requests.RuleEvent
                        {
                            EventType = type,
                            EventColumnName = r.UpdatedColumnName,
                            RuleType = ruleType
                        };
                        ruleEvents.Add(ruleEvent);
                    }
                }

                var ruleActions = new List<Requests.RuleAction>();
                if (item.RuleActions.Count > 0)
                {
                    foreach (var r in item.RuleActions)
                    {
                        // The rule action is found by name within ruleId. If none exists,
                        // RuleActionId keeps its default.
                        var actionResponse = await this.GetRuleActionAsync(sRequest, ruleId, r.RuleActionName);
                        var ruleActionInfo = actionResponse.Result;

                        // If no action matches the unique id, actionInfo is null. The
                        // per-action-type copying and the result-action step below are then
                        // skipped, and only the common fields are set.
                        var actionInfoResponse = await this._GetActionAsync(sRequest, r.ActionUniqueId);
                        var actionInfo = actionInfoResponse.Result;

                        // The value goes through ToString before parsing, so the imported value
                        // must carry an ExecuteActionStatus name or a numeric value.
                        var executeActionStatus = (ExecuteActionStatus)Enum.Parse(typeof(ExecuteActionStatus), r.ExecuteActionStatus.ToString());

                        var ruleAction = new Requests.RuleAction();

                        if (ruleActionInfo != null)
                        {
                            ruleAction.RuleActionId = ruleActionInfo.RuleActionId;
                        }

                        if (actionInfo != null)
                        {
                            ruleAction.ActionId = actionInfo.ActionId;
                            // ActionName is compared with exact, case-sensitive string equality. A
                            // name outside these branches gets only the common fields copied after
                            // the if-chain.
                            if (actionInfo.ActionName == "Send Notification")
                            {
                                ruleAction.BString1 = r.Subject;
                                // String4 is parsed as a NotificationType name or number and then
                                // stored as the enum's integer value. For example, a member
                                // declared third with default numbering is stored as 2.
                                var notificationType = (NotificationType)Enum.Parse(typeof(NotificationType), r.String4.ToString());
                                ruleAction.String4 = (int)notificationType;

                                if (notificationType.ToString() == "Create")
                                {
                                    // String6 is cleared before the lookup, so an unknown
                                    // configuration leaves null instead of the imported text. A
                                    // found configuration replaces it with its AppConfigurationId
                                    // as a string.
                                    ruleAction.String6 = null;
                                    var conf = await appManagerService.GetConfigurationAsync(sRequest, r.String6);
                                    if (conf.Result != null)
                                    {
                                        ruleAction.String6 = conf.Result.AppConfigurationId.ToString();
                                    }
                                }

                                // The parent flag and String2 are carried over only for parent
                                // actions. An empty String2 is not copied even then.
                                if (r.IsParent == true)
                                {
                                    if (!string.IsNullOrEmpty(r.String2))
                                    {
                                        ruleAction.String2 = r.String2;
                                    }

                                    ruleAction.IsParent = r.IsParent;
                                }

                            }
                            else if (actionInfo.ActionName == "Send Task")
                            {
                                ruleAction.BString1 = r.Subject;
                                if (!string.IsNullOrEmpty(r.Bstring12))
                                {
                                    ruleAction.BString12 = r.Bstring12;
                                }

                                if (!string.IsNullOrEmpty(r.Bstring13))
                                {
                                    ruleAction.BString13 = r.Bstring13;
                                }

                                // The form is found by the name in Bstring8 and stored as its
                                // FormId string. BString9 is copied only when that form is found,
                                // so the two stay paired.
                                if (!string.IsNullOrEmpty(r.Bstring8))
                                {
                                    var form = await formManager.GetFormAsync(sRequest, r.Bstring8);
                                    if (form.Result != null)
                                    {
                                        ruleAction.BString8 = form.Result.FormId.ToString();
                                        ruleAction.BString9 = r.Bstring9;
                                    }
                                }

                                // Same pairing as above: BString11 accompanies the FormId resolved
                                // from Bstring10 only when that form exists.
                                if (!string.IsNullOrEmpty(r.Bstring10))
                                {
                                    var form = await formManager.GetFormAsync(sRequest, r.Bstring10);
                                    if (form.Result != null)
                                    {
                                        ruleAction.BString10 = form.Result.FormId.ToString();
                                        ruleAction.BString11 = r.Bstring11;
                                    }
                                }

                                if (r.IsParent == true)
                                {
                                    if (!string.IsNullOrEmpty(r.String2))
                                    {
                                        ruleAction.String2 = r.String2;
                                    }

                                    if (!string.IsNullOrEmpty(r.String3))
                                    {
                                        ruleAction.String3 = r.String3;
                                    }

                                    ruleAction.IsParent = r.IsParent;
                                }

                            }
                            else if (actionInfo.ActionName == "Send Sms")
                            {

                            }

                            else if (actionInfo.ActionName == "Send Email")
                            {
                                // String7 is copied only when it is true; false is the request
                                // field's default.
                                if (r.String7 == true)
                                {
                                    ruleAction.String7 = r.String7;
                                }

                                // For Send Email, BString4 holds the subject here. It is
                                // overwritten further down if IntegrationServiceName resolves to a
                                // service.
                                ruleAction.BString4 = r.Subject;
                            }

                            else if (actionInfo.ActionName == "Stage Change")
                            {

                            }

                            else if (actionInfo.ActionName == "Api Integration")
                            {

                            }

                            else if (actionInfo.ActionName == "Execute Query")
                            {

                            }

                            else if (actionInfo.ActionName == "Property Change")
                            {

                            }
                        }

                        // These fields are copied for every action, whether or not actionInfo was
                        // found.
                        ruleAction.RuleActionName = r.RuleActionName;
                        ruleAction.BString2 = r.Body;
                        ruleAction.Users = r.Users;
                        ruleAction.SecondaryUsers = r.SecondaryUsers;
                        ruleAction.SqlWhere = r.ActionCondition;


                        // A non-null group name always sets NotificationGroupId. It becomes the
                        // existing group's id, or the id of a newly saved group, or stays 0 if the
                        // save returns no result.
                        if (r.NotificationGroupName != null)
                        {
                            long notificationGroupId = 0;

                            var notificationGroupResponse = await this.GetNotificationGroupByNameAsync(sRequest, r.NotificationGroupName);
                            if (notificationGroupResponse.Result != null)
                            {
                                notificationGroupId = notificationGroupResponse.Result.NotificationGroupId;
                            }
                            else
                            {
                                // A new group gets the index returned by GetCurrentIndexAsync.
                                // Convert.ToInt32 throws if that value cannot be converted or is
                                // out of Int32 range.
                                var indexResult = await GetCurrentIndexAsync(sRequest);
                                var index = Convert.ToInt32(indexResult);

                                var notificationGroupInfo = new Requests.NotificationGroup
                                {
                                    NotificationGroupId = 0,
                                    NotificationGroupName = r.NotificationGroupName,
                                    Index = index
                                };


                                // This is the only write this method performs. Running the import
                                // twice for a new name finds the group on the second pass instead
                                // of saving it again.
                                var responsegroup = await this.SaveNotificationGroupAsync(sActionRequest, notificationGroupInfo);
                                if (responsegroup.Result != null)
                                {
                                    notificationGroupId = responsegroup.Result.NotificationGroupId;
                                }

                            }

                            ruleAction.NotificationGroupId = notificationGroupId;
                        }

                        // Only the status named Approved sets AutoApproved. Every other status
                        // leaves it at its default.
                        if (executeActionStatus.ToString() == "Approved")
                        {
                            ruleAction.AutoApproved = true;
                        }

                        if (!string.IsNullOrEmpty(r.ApprovedStageName))
                        {
                            // StageUniqueId identifies the installed app, and the stage is then
                            // looked up by name inside that app. ApproveStageId is set only when
                            // both lookups succeed.
                            var installedApp = await appManager.GetInstalledAppAsync(sRequest, r.StageUniqueId);
                            if (installedApp.Result != null)
                            {
                                var stage = await stageManager.GetStageAsync(sRequest, installedApp.Result.InstalledAppId, r.ApprovedStageName);
                                if (stage.Result != null)
                                {
                                    ruleAction.ApproveStageId = stage.Result.StageId;
                                }
                            }

                        }

                        if (!string.IsNullOrEmpty(r.ResultActionName) && actionInfo != null)
                        {
                            // A provider is created by reflection from the action's assembly name.
                            // Every result action whose EventName equals the imported name is
                            // processed, and the last successful match sets the fields.
                            var resultActionProvider = this._reflectionHelper.Create<IActionProvider>(actionInfo.AssemblyName);
                            foreach (var resultAction in resultActionProvider.GetResultActions())
                            {
                                if (resultAction.EventName == r.ResultActionName)
                                {
                                    // The event is fetched or created as an ActionResult event, so
                                    // it exists even if the import names an event that has not
                                    // been registered yet.
                                    var eventResponse = await this._GetOrCreateEventAsync(sRequest, resultAction.SystemName, resultAction.EventName, Enums.EventType.ActionResult, 0);
                                    if (eventResponse.Result != null)
                                    {
                                        ruleAction.ResultActionId = eventResponse.Result.EventId;
                                        ruleAction.ResultActionName = eventResponse.Result.EventName;
                                    }
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(r.IntegrationServiceName))
                        {
                            var service = await providerManager.GetServiceAsync(sRequest, r.IntegrationServiceName);
                            if (service.Result != null)
                            {
                                ruleAction.BString4 = service.Result.ServiceId.ToString();
                            }
                        }




                        // Viewing the ExpandoObject as an IDictionary lets keys be added by name.
                        // Add throws if the same key is added twice.
                        IDictionary<string, object> recipientsData = new System.Dynamic.ExpandoObject();

                        if (r.ActionRecipients != null)
                        {
                            // Each recipient provider describes one property of ActionRecipients
                            // through ColumnName and names the assembly that imports it.
                            var providers = await this.GetRecipientProvidersAsync(sRequest);
                            if (providers.Result != null)
                            {
                                foreach (var provider in providers.Result)
                                {
                                    var obj = r.ActionRecipients;

                                    object value = null;
                                    // The property named by ColumnName is read by reflection, so
                                    // ActionRecipients must have a property with that exact name.
                                    // A null property value leaves value null, and nothing is
                                    // imported for that provider.
                                    if (obj.GetType().GetProperty(provider.ColumnName).GetValue(obj, null) != null)
                                    {
                                        value = obj.GetType().GetProperty(provider.ColumnName).GetValue(obj, null).ToString();
                                    }

                                    // The provider service is created for every provider, even
                                    // when there is no value to import.
                                    var recipientProviderService = this._reflectionHelper.Create<IRecipientProvider>(provider.AssemblyName);

                                    if (value != null)
                                    {
                                        // Only UserRecipients and RoleRecipients results are
                                        // stored. Results for other column names are computed and
                                        // then dropped.
                                        var result = await recipientProviderService.ImportReceipientsAsync(sRequest, value.ToString());
                                        if (provider.ColumnName == "UserRecipients")
                                        {
                                            recipientsData.Add("UserRecipients", result);
                                        }

                                        else if (provider.ColumnName == "RoleRecipients")
                                        {
                                            recipientsData.Add("RoleRecipients", result);
                                        }
                                    }
                                }
                            }
                        
                            // RecipientsData is set only when ActionRecipients is present. The
                            // cast back yields the same ExpandoObject instance, which may have no
                            // keys if no provider had a value.
                            ruleAction.RecipientsData = recipientsData as System.Dynamic.ExpandoObject;
                        }

                        ruleActions.Add(ruleAction);
                    }
                }

                // A group with no events or actions still gets empty lists rather than null.
                eventGroup.RuleEventData = ruleEvents;
                eventGroup.RuleActionData = ruleActions;

                groups.Add(eventGroup);
            }

            return groups;
        }
    }
}
