/*
 * Reads, saves and deletes rule events and event groups for the rule manager, and lists
 * schedulers. SaveAdvRuleEventAsync is the main write path: for event-based rules it saves the
 * event group, resolves or creates an event for each submitted rule event and saves it through
 * SaveRuleEventAsync, then saves each submitted rule; other rule types only save the rules.
 * DeleteEventGroupAsync removes a group's rule events that have no rule action, then its rule
 * actions, then the group row. Writes share the request's transaction, and a method commits or
 * rolls back only when its own BeginTransactionAsync reports StartedLocal.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Managers;
using Ellano.Data.Expressions;
using System;

namespace Ellano.Platform.Automation.Managers
{
    partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        [SelectMethodAttribute(ApiName = "get ruleevents", AppName = "notificationrule", Description = "get ruleevents", UniqueName = "ellano_automation_ruleevent_getruleevents", MethodName = "getruleevents", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleId")]
        public async Task<SelectResponse<List<RuleEvent>>> GetRuleEventsAsync(SelectRequest request, long RuleId)
        {
            Exp filter = Exp.Eq(RuleEvent.Property.RuleId.ToString(), RuleId);
            // Any filter already on the request is ANDed with the RuleId match, so a caller can
            // narrow the result, for example by EventGroupId, but cannot reach events of another
            // rule.
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await base.GetListAsync<RuleEvent>(request.Filter(filter));
        }
        [SelectMethodAttribute(ApiName = "get ruleevents by eventgroupid", AppName = "notificationrule", Description = "get ruleevents by eventgroupid", UniqueName = "ellano_automation_ruleevent_getruleeventsbyeventgroupid", MethodName = "getruleeventsbyeventgroupid", ModuleName = "platform", PackageName = "ellano", ParamName1 = "EventGroupId")]
        public async Task<SelectResponse<List<RuleEvent>>> GetRuleEventsByEventGroupIdAsync(SelectRequest request, long EventGroupId)
        {
            Exp filter = Exp.Eq(RuleEvent.Property.EventGroupId.ToString(), EventGroupId);
            // Only events whose RuleActionId is 0 are returned; events of the group that are tied
            // to a rule action are left out.
            filter = filter & Exp.Eq(RuleEvent.Property.RuleActionId.ToString(), 0);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await base.GetListAsync<RuleEvent>(request.Filter(filter));
        }

        [ActionMethodAttribute(ApiName = "Save ruleevent", AppName = "notificationrule", Description = "save ruleevent", UniqueName = "ellano_automation_ruleevent_save", MethodName = "saveruleevent", ModuleName = "platform", PackageName = "ellano")]
        public async Task<ActionResponse<RuleEvent>> SaveRuleEventAsync(ActionRequest request, Ellano.Platform.Automation.Requests.RuleEvent obj)
        {
            // An unauthenticated request is rejected with code 1 before any transaction is opened.
            if (request.Identity == null) return ActionResponse<RuleEvent>.CreateErrorResponse("1", "InvalidToken");
            RuleEventEntity entity;
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                // A RuleEventId of 0 means insert, using a fresh entity flagged __IsNewEntity; any
                // other id loads the stored row, so the save updates it.
                if (obj.RuleEventId == 0)
                {
                    entity = new RuleEventEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    entity = await _repository.GetAsync<RuleEventEntity>(srequest, obj.RuleEventId);
                }
                // Only these five fields come from the request; other columns of a loaded entity
                // keep whatever values the load returned.
                entity.RuleId = obj.RuleId;
                entity.EventId = obj.EventId;
                entity.EventColumnName = obj.EventColumnName;
                entity.RuleActionId = obj.RuleActionId;
                entity.EventGroupId = obj.EventGroupId;
                ActionResponse<RuleEventEntity> subres = await _repository.SaveAsync<RuleEventEntity>(request, entity);
                // A failed save or a null result rolls back when StartedLocal is set and returns
                // code 417 with the repository message.
                if (subres.Status == ResponseStatus.Failed || subres.Result == null)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<RuleEvent>.CreateErrorResponse("417", subres.Message);
                }
                entity = subres.Result;
                // The saved entity's __Id is used to re-read the event, so the response gets
                // fields such as EventName and VersionGuid that the entity copy never sets.
                SelectRequest srequestt = SelectRequest.FromRequest(request);
                SelectResponse<RuleEvent> ruleeventinfo = new SelectResponse<RuleEvent>();
                ruleeventinfo = await _GetRuleEventAsync(srequestt, entity.__Id);
                RuleEvent sinfo = new RuleEvent();
                // If the re-read finds nothing, an empty RuleEvent is returned with a success
                // status; otherwise only six fields are copied, so EventId and RuleActionId are
                // not part of the response.
                if (ruleeventinfo.Result != null)
                {
                    sinfo = new RuleEvent
                    {
                        RuleId = ruleeventinfo.Result.RuleId,
                        RuleEventId = ruleeventinfo.Result.RuleEventId,
                        EventName = ruleeventinfo.Result.EventName,
                        VersionGuid = ruleeventinfo.Result.VersionGuid,
                        EventColumnName = ruleeventinfo.Result.EventColumnName,
                        EventGroupId = ruleeventinfo.Result.EventGroupId
                    };
                }

                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse<RuleEvent>.CreateSuccessResponse("RuleEvent Saved Successfully", sinfo);
            };
        }

        [ActionMethodAttribute(ApiName = "Save AdvRuleEvent", AppName = "notificationrule", Description = "save AdvRuleEvent", UniqueName = "ellano_automation_AdvRuleEvent_save", MethodName = "SaveAdvRuleEvent", ModuleName = "platform", PackageName = "ellano")]
        public async Task<ActionResponse<EventGroup>> SaveAdvRuleEventAsync(ActionRequest request, Ellano.Platform.Automation.Requests.EventGroup obj)
        {
            if (request.Identity == null) return ActionResponse<EventGroup>.CreateErrorResponse("1", "InvalidToken");
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                // Only event-based rules get an event group and rule events; every other RuleType
                // goes straight to saving the rules.
                if (obj.RuleType == RuleType.EventBased)
                {
                    ActionResponse<EventGroup> eventgroupinfo = new ActionResponse<EventGroup>();
                    // _SaveEventGroupAsync gets only the group id and rule id; the group id in its
                    // result is the one every rule event below is attached to.
                    Ellano.Platform.Automation.Requests.EventGroup eventgroupreq = new Ellano.Platform.Automation.Requests.EventGroup();
                    eventgroupreq.EventGroupId = obj.EventGroupId;
                    eventgroupreq.RuleId = obj.RuleId;
                    eventgroupinfo = await _SaveEventGroupAsync(request, eventgroupreq);
                    if (eventgroupinfo.Status == ResponseStatus.Failed || eventgroupinfo.Result == null)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<EventGroup>.CreateErrorResponse("417", eventgroupinfo.Message);
                    }
                    // A null RuleEventData saves no events, and the method goes on to the rules.
                    if (obj.RuleEventData != null)
                    {
                        foreach (var ruleevent in obj.RuleEventData)
                        {
                            ActionResponse<RuleEvent> ruleeventinfo = new ActionResponse<RuleEvent>();
                            ruleevent.RuleId = obj.RuleId;
                            // The id returned by the group save is used, not obj.EventGroupId, so
                            // events attach to the stored group even when the two differ.
                            ruleevent.EventGroupId = eventgroupinfo.Result.EventGroupId;
                            // The rule and its provider are fetched again on every pass; the
                            // provider's DoctypeId scopes both the generated event name and the
                            // event lookup.
                            SelectResponse<Rule> ruleinfo = await GetRuleAsync(srequest, obj.RuleId);
                            SelectResponse<RuleProvider> ruleproviderinfo = await GetRuleProviderAsync(srequest, ruleinfo.Result.RuleProviderId);
                            // The event name is built from the column name, the event type's enum
                            // name and the doctype, and GetOrCreateEventAsync then finds or
                            // creates an event with that name, type and doctype.
                            ruleevent.EventName = await _GetUniqueEventNameAsync(srequest, ruleevent.EventColumnName, ruleevent.EventType.ToString(), ruleproviderinfo.Result.DoctypeId);
                            SelectResponse<Event> eventinfo = await GetOrCreateEventAsync(srequest, ruleevent.EventName, ruleevent.EventType, ruleproviderinfo.Result.DoctypeId);
                            if (eventinfo.Result != null)
                            {
                                ruleevent.EventId = eventinfo.Result.EventId;
                            }
                            // Looking up an existing rule event by rule, event and group lets the
                            // save below update that row rather than insert another one; with no
                            // match RuleEventId stays as submitted.
                            SelectResponse<RuleEvent> reinfo = await _GetRuleEventAsync(srequest, obj.RuleId, eventinfo.Result.EventId, eventgroupinfo.Result.EventGroupId);
                            if (reinfo.Result != null)
                            {
                                ruleevent.RuleEventId = reinfo.Result.RuleEventId;
                            }
                            // SaveRuleEventAsync chooses insert or update from the RuleEventId
                            // settled just above.
                            ruleeventinfo = await SaveRuleEventAsync(request, ruleevent);
                        }
                    }

                    // Each submitted rule is copied into a fresh request carrying these thirteen
                    // fields and saved with SaveRuleAsync.
                    foreach (Ellano.Platform.Automation.Requests.Rule rule in obj.RuleData)
                    {
                        Ellano.Platform.Automation.Requests.Rule ruleRequest = new Ellano.Platform.Automation.Requests.Rule
                        {
                            RuleId = rule.RuleId,
                            RuleName = rule.RuleName,
                            RuleProviderId = rule.RuleProviderId,
                            SchedulerId = rule.SchedulerId,
                            StartDate = rule.StartDate,
                            EndDate = rule.EndDate,
                            Notes = rule.Notes,
                            RuleType = rule.RuleType,
                            RuleFlow = rule.RuleFlow,
                            SqlWhere = rule.SqlWhere,
                            SqlWhereJson = rule.SqlWhereJson,
                            AutomationModeId = rule.AutomationModeId,
                            IdentityUserId = rule.IdentityUserId,
                        };
                        // A failed rule save stops the group save and is reported to the caller.
                        ActionResponse<Rule> Result = await SaveRuleAsync(request, ruleRequest);
                        if (Result.Status == ResponseStatus.Failed)
                        {
                            if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                            return ActionResponse<EventGroup>.CreateErrorResponse("417", Result.Message);
                        }
                    }
                    SelectResponse<Rule> rinfo = new SelectResponse<Rule>();
                    rinfo = await GetRuleAsync(srequest, obj.RuleId);
                    EventGroup einfo = new EventGroup
                    {
                        RuleId = rinfo.Result.RuleId,
                        EventGroupId = 0
                    };
                    SelectResponse<EventGroup> eventgrpinfo = new SelectResponse<EventGroup>();
                    // The group is re-read by the id returned from its save, and the stored RuleId
                    // and EventGroupId form the response.
                    eventgrpinfo = await _GetEventGroupAsync(srequest, eventgroupinfo.Result.EventGroupId);
                    EventGroup sinfo = new EventGroup()
                    {
                        RuleId = eventgrpinfo.Result.RuleId,
                        EventGroupId = eventgrpinfo.Result.EventGroupId,
                    };
                    // The commit covers the group, every saved event and every saved rule, but
                    // only when this call started the transaction.
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse<EventGroup>.CreateSuccessResponse("RuleEvent Saved Successfully", sinfo);
                }
                else
                {
                    // Rules are saved here just as in the event-based branch, with the same
                    // rollback on the first failure, but no group or event is touched.
                    foreach (Ellano.Platform.Automation.Requests.Rule rule in obj.RuleData)
                    {
                        Ellano.Platform.Automation.Requests.Rule ruleRequest = new Ellano.Platform.Automation.Requests.Rule
                        {
                            RuleId = rule.RuleId,
                            RuleName = rule.RuleName,
                            RuleProviderId = rule.RuleProviderId,
                            SchedulerId = rule.SchedulerId,
                            StartDate = rule.StartDate,
                            EndDate = rule.EndDate,
                            Notes = rule.Notes,
                            RuleType = rule.RuleType,
                            RuleFlow = rule.RuleFlow,
                            SqlWhere = rule.SqlWhere,
                            SqlWhereJson = rule.SqlWhereJson,
                            AutomationModeId = rule.AutomationModeId,
                            IdentityUserId = rule.IdentityUserId,
                        };
                        ActionResponse<Rule> Result = await SaveRuleAsync(request, ruleRequest);
                        if (Result.Status == ResponseStatus.Failed)
                        {
                            if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                            return ActionResponse<EventGroup>.CreateErrorResponse("417", Result.Message);
                        }
                    }
                    SelectResponse<Rule> x = new SelectResponse<Rule>();
                    x = await GetRuleAsync(srequest, obj.RuleId);
                    // With no event group involved, the response carries the stored RuleId and an
                    // EventGroupId of 0.
                    EventGroup sinfo = new EventGroup()
                    {
                        RuleId = x.Result.RuleId,
                        EventGroupId = 0
                    };
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse<EventGroup>.CreateSuccessResponse("RuleEvent Saved Successfully", sinfo);
                }
            };
        }

        /// <summary>
        /// Single lookup by primary id, still narrowed by any filter already on the request.
        /// </summary>
        private async Task<SelectResponse<RuleEvent>> _GetRuleEventAsync(SelectRequest request, long RuleEventId)
        {
            Exp filter = Exp.Eq(RuleEvent.Property.RuleEventId.ToString(), RuleEventId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await base.GetSingleAsync<RuleEvent>(request.Filter(filter));
        }

        /// <summary>
        /// Finds the rule event that links one rule, one event and one group; SaveAdvRuleEventAsync
        /// uses it to reuse an existing row.
        /// </summary>
        private async Task<SelectResponse<RuleEvent>> _GetRuleEventAsync(SelectRequest request, long RuleId, long EventId, long EventGroupId)
        {
            Exp filter = Exp.Eq(RuleEvent.Property.RuleId.ToString(), RuleId);
            filter &= Exp.Eq(RuleEvent.Property.EventId.ToString(), EventId);
            filter &= Exp.Eq(RuleEvent.Property.EventGroupId.ToString(), EventGroupId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await base.GetSingleAsync<RuleEvent>(request.Filter(filter));
        }

        /// <summary>
        /// Finds the rule event that links a rule to one rule action, combining both keys with any
        /// filter already on the request.
        /// </summary>
        private async Task<SelectResponse<RuleEvent>> _GetRuleEventByRuleActionIdAsync(SelectRequest request, long RuleId, long RuleActionId)
        {
            Exp filter = Exp.Eq(RuleEvent.Property.RuleId.ToString(), RuleId);
            filter &= Exp.Eq(RuleEvent.Property.RuleActionId.ToString(), RuleActionId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await base.GetSingleAsync<RuleEvent>(request.Filter(filter));
        }

        private async Task<ActionResponse> _DeleteRuleEventAsync(ActionRequest request, long RuleId)
        {
            // The caller (DeleteRuleAsync) passes the rule id; each event of that rule is deleted.
            var ruleEvents = await GetRuleEventsAsync(SelectRequest.FromRequest(request), RuleId);
            // Deletes run one by one on the caller's request; no transaction is opened here, and
            // the success response does not depend on the individual delete results.
            foreach (var ruleEvent in ruleEvents.Result)
                await _repository.DeleteAsync<RuleEventEntity>(request, ruleEvent.RuleEventId);
            return ActionResponse.CreateSuccessResponse("Event Deleted Successfully", null);
        }

        private async Task<ActionResponse> _DeleteRuleEventByEventGroupIdAsync(ActionRequest request, long EventGroupId)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                // GetRuleEventsByEventGroupIdAsync keeps only RuleActionId 0, so rule events tied
                // to a rule action are not deleted by this method.
                SelectResponse<List<RuleEvent>> info = await GetRuleEventsByEventGroupIdAsync(srequest, EventGroupId);
                // An empty result skips the loop, and the method still commits and reports
                // success.
                if (info.Result.Count > 0)
                {
                    foreach (var act in info.Result)
                    {
                        // The loop stops at the first failed delete; when StartedLocal is set, the
                        // deletes already done in this loop are rolled back with it.
                        ActionResponse result = await _repository.DeleteAsync<RuleEventEntity>(request, act.RuleEventId);
                        if (result.Status == ResponseStatus.Failed)
                        {
                            if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                            return ActionResponse.CreateErrorResponse("417", result.Message);
                        }
                    }
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("RuleAction Deleted successfully", null);
            };
        }

        private async Task<ActionResponse> _DeleteEventGroupByEventGroupIdAsync(ActionRequest request, long EventGroupId)
        {
            // No transaction is opened here, so a failure is only turned into code 417, and the
            // caller's transaction decides whether to roll back.
            ActionResponse result = await _repository.DeleteAsync<EventGroupEntity>(request, EventGroupId);
            if (result.Status == ResponseStatus.Failed)
            {
                return ActionResponse.CreateErrorResponse("417", result.Message);
            }
            return ActionResponse.CreateSuccessResponse("EventGroup Deleted Successfully", null);
        }

        [ActionMethodAttribute(ApiName = "delete event group", AppName = "notificationrule", Description = "delete event group", UniqueName = "ellano_automation_eventgroup_delete", MethodName = "deleteeventgroup", ModuleName = "platform", PackageName = "ellano", ParamName1 = "EventGroupId")]
        public async Task<ActionResponse<EventGroup>> DeleteEventGroupAsync(ActionRequest aRequest, long eventgroupid)
        {
            // An unauthenticated request is rejected with code 1 before anything is deleted.
            if (aRequest.Identity == null)
            {
                return ActionResponse<EventGroup>.CreateErrorResponse("1", "InvalidToken");
            }
            using (RequestTransaction requestTrans = await aRequest.BeginTransactionAsync())
            {
                // Each delete result is checked, and the first failure is reported to the caller.
                ActionResponse evres = await _DeleteRuleEventByEventGroupIdAsync(aRequest, eventgroupid);
                if (evres.Status == ResponseStatus.Failed)
                {
                    if (requestTrans.StartedLocal) await aRequest.RollbackTransactionAsync();
                    return ActionResponse<EventGroup>.CreateErrorResponse("417", evres.Message);
                }
                // The group's rule actions are deleted after its unlinked rule events, in the same
                // transaction opened above.
                var actres = await _DeleteRuleActionsByEventGroupIdAsync(aRequest, eventgroupid);
                if (actres.Status == ResponseStatus.Failed)
                {
                    if (requestTrans.StartedLocal) await aRequest.RollbackTransactionAsync();
                    return ActionResponse<EventGroup>.CreateErrorResponse("417", actres.Message);
                }
                // The group row goes last, after the rule events and rule actions that carry its
                // id.
                ActionResponse grres = await _DeleteEventGroupByEventGroupIdAsync(aRequest, eventgroupid);
                if (grres.Status == ResponseStatus.Failed)
                {
                    if (requestTrans.StartedLocal) await aRequest.RollbackTransactionAsync();
                    return ActionResponse<EventGroup>.CreateErrorResponse("417", grres.Message);
                }
                // Success carries a null result, since the group no longer exists.
                if (requestTrans.StartedLocal) await aRequest.CommitTransactionAsync();
                return ActionResponse<EventGroup>.CreateSuccessResponse("Event Group Deleted Successfully", null);
            };
        }

        [SelectMethodAttribute(ApiName = "get schedulerslist", AppName = "notificationrule", Description = "get scheduler list", UniqueName = "ellano_automation_schedulers_get", MethodName = "getschedulerslist", ModuleName = "platform", PackageName = "ellano")]
        public async Task<SelectResponse<List<Scheduler>>> GetSchedulersListAsync(SelectRequest request)
        {
            // The request is passed through unchanged, so whatever filter the caller set is the
            // only narrowing of the scheduler list.
            return await base.GetListAsync<Scheduler>(request);
        }
    }
}
