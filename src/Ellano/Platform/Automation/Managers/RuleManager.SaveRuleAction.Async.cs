/*
 * Saves a rule action together with its dependent records inside one transaction and returns a
 * short summary of the stored action. The rule action row is written first, because its generated
 * id is then used by the rule conditions, by the chained rule event and by the recipients row
 * saved after it. The row is re-read at the end so the response carries the stored values, and the
 * commit only happens when this call opened the transaction itself.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        /// <summary>
        /// Registers the method as the callable action "saveruleaction" in the "notificationrule"
        /// app of the "platform" module.
        /// </summary>
        [ActionMethod(ApiName = "Save ruleaction", AppName = "notificationrule",
        Description = "save ruleaction", UniqueName = "ellano_automation_ruleaction_save", 
        MethodName = "saveruleaction", ModuleName= "platform", PackageName = "ellano")]
        public async Task<ActionResponse<Infos.RuleAction>> SaveRuleActionAsync(ActionRequest request, Automation.Requests.RuleAction obj)
        {
            // A request without an identity is rejected with code "1" before validation runs or
            // any transaction opens.
            if (request.Identity == null)

                return ActionResponse<Infos.RuleAction>.CreateErrorResponse("1", "InvalidToken");

            // A failed validation result is passed back with its errors and message, under code
            // "1", and nothing is written.
            var result = await obj.ValidateAsync(request);
            if (result.Status == ResponseStatus.Failed)
            {
                return new ActionResponse<Infos.RuleAction>
                {
                    Code = "1",
                    Errors = result.Errors,
                    Status = ResponseStatus.Failed,
                    Message = result.Message
                };

            }
            // Every write below shares this transaction, so the action, its conditions, event and
            // recipients are committed together.
            using (var requestTrans = await request.BeginTransactionAsync(nameof(SaveRuleActionAsync)))
            {
                RuleActionEntity entity;
                // A RuleActionId of 0 means a new action; any other value loads the existing row,
                // which is then overwritten field by field.
                if (obj.RuleActionId == 0)
                {
                    entity = new RuleActionEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    entity = await _repository.GetAsync<RuleActionEntity>(srequest, obj.RuleActionId);
                }
                // When a parent action name is given, it is looked up within the same rule and its
                // id replaces obj.ParentActionId; if the lookup finds nothing, the id sent by the
                // caller is kept.
                if (!string.IsNullOrEmpty(obj.ParentActionName))
                {
                    var srequest = SelectRequest.FromRequest(request);
                    var parentactioninfo = await GetRuleActionAsync(srequest, obj.RuleId, obj.ParentActionName);
                    if (parentactioninfo.Result != null)
                    {
                        obj.ParentActionId = parentactioninfo.Result.RuleActionId;
                    }
                }
                // Every field is copied from the request, so on update a value the caller leaves
                // out replaces what was stored.
                entity.RuleId = obj.RuleId;
                entity.ActionId = obj.ActionId;
                entity.Users = obj.Users;
                entity.SecondaryUsers = obj.SecondaryUsers;
                entity.SqlWhere = obj.SqlWhere;
                entity.SqlWhereJson = obj.SqlWhereJson;
                entity.RuleActionName = obj.RuleActionName;
                entity.String1 = obj.String1;
                entity.String2 = obj.String2;
                entity.String3 = obj.String3;
                entity.String4 = obj.String4;
                entity.String5 = obj.String5;
                entity.String6 = obj.String6;
                entity.String7 = obj.String7;
                entity.IsParent = obj.IsParent;
                entity.BString1 = obj.BString1;
                entity.BString2 = obj.BString2;
                entity.BString3 = obj.BString3;
                entity.BString4 = obj.BString4;
                entity.BString5 = obj.BString5;
                entity.BString6 = obj.BString6;
                entity.BString7 = obj.BString7;
                entity.BString8 = obj.BString8;
                entity.BString9 = obj.BString9;
                entity.BString10 = obj.BString10;
                entity.BString11 = obj.BString11;
                entity.BString12 = obj.BString12;
                entity.BString13 = obj.BString13;
                entity.MaxResTime = obj.MaxResTime;
                // A status of 0 falls back to 1: StatusId 0 is stored as 1, while StatusId 3 stays
                // 3.
                entity.statusid = obj.StatusId == 0 ? 1 : obj.StatusId;
                entity.RejectStageId = obj.RejectStageId;
                entity.ApproveStageId = obj.ApproveStageId;
                entity.IsFollowerRequired = obj.IsFollowerRequired;
                entity.DelayTime = obj.DelayTime;
                entity.ResultActionId = obj.ResultActionId;
                entity.ParentActionId = obj.ParentActionId;
                entity.ResultActionName = obj.ResultActionName;
                entity.EventGroupId = obj.EventGroupId;
                entity.ExternalReportId = obj.ExternalReportId;
                entity.ExternalReportColumnId = obj.ExternalReportColumnId;
                entity.ProviderColumnId = obj.ProviderColumnId;
                entity.NotificationGroupId = obj.NotificationGroupId;
                //Update condition if automically approved.
                if (obj.AutoApproved)
                {
                    entity.ExecuteStatusId = 2;
                }
                else
                {
                    entity.ExecuteStatusId = 1;
                }
                // The flag is set on the shared request and not reset here, so it also applies to
                // every later save in this method that passes request.
                request.DisableEventLog = true;
                var subresult = await _repository.SaveAsync(request, entity);
                // From here entity is the saved result, so later steps read the stored
                // ParentActionId and the generated __Id.
                entity = subresult.Result;
                if (obj.ActionConditionData != null)
                {
                    // Each condition is linked to the new or existing action through its __Id; the
                    // per-condition result is not checked.
                    foreach (var actioncondition in obj.ActionConditionData)
                    {
                        var RuleCondition = new Requests.RuleCondition
                        {
                            RuleConditionId = actioncondition.RuleConditionId,
                            PropertyName = actioncondition.PropertyName,
                            OperatorType = actioncondition.OperatorType,
                            FromValue = actioncondition.FromValue,
                            ToValue = actioncondition.ToValue,
                            RuleId = obj.RuleId,
                            RuleActionId = subresult.Result.__Id
                        };
                        var Result = await _SaveRuleConditionAsync(request, RuleCondition);
                    }
                }
                // A rule event is written only when the saved action has a parent, which may be
                // the id resolved from ParentActionName above.
                if (entity.ParentActionId != 0)
                {
                    var srequest = SelectRequest.FromRequest(request);
                    Int64 RuleEventId = 0;
                    Int64 EventGroupId = 0;
                    // RuleEventId and EventGroupId stay 0 when no event exists for this action or
                    // no event group exists for the rule.
                    var ruleeventinfo = await _GetRuleEventByRuleActionIdAsync(srequest, subresult.Result.RuleId, subresult.Result.__Id);
                    if(ruleeventinfo.Result != null)
                    {
                        RuleEventId = ruleeventinfo.Result.RuleEventId;
                    }
                    var eventgroupinfo  = await _GetEventGroupByRuleIdAsync(srequest,subresult.Result.RuleId);
                    if(eventgroupinfo.Result != null)
                    {
                        EventGroupId = eventgroupinfo.Result.EventGroupId;
                    }
                    // The action's ResultActionId is used as the event id of the rule event.
                    var RuleEvent = new Requests.RuleEvent
                    {
                        RuleEventId = RuleEventId,
                        RuleId = subresult.Result.RuleId,
                        EventId = subresult.Result.ResultActionId,
                        RuleActionId = subresult.Result.__Id,
                        EventGroupId = EventGroupId
                    };
                    var response = await SaveRuleEventAsync(request,RuleEvent);
                    if(response.Result != null)
                    {
                        // The action row is read again and saved a second time so it stores the id
                        // of the rule event just saved.
                        var ruleaction = await _repository.GetAsync<RuleActionEntity>(srequest, subresult.Result.__Id);
                        if (ruleaction != null)
                        {
                            ruleaction.RuleEventId = response.Result.RuleEventId;
                            await _repository.SaveAsync(request,ruleaction);
                        }
                    }
                }
                // Recipients are saved only when the request carries at least one recipient entry.
                if (obj.RecipientsData != null && obj.RecipientsData.Count() > 0)
                {
                    var srequest = SelectRequest.FromRequest(request);
                    var rpinfo = await GetRecipientProvidersAsync(srequest);
                    IDictionary<string, object> dictObj = obj.RecipientsData;
                    var isNewEntity = true;
                    var options = new EntityOptions
                    {
                        Id = 0,
                        IsIdentity = true,
                        IsNewEntity = isNewEntity,
                        TableName = "ellanoautomation_actionrecipients",
                        PkColumn = "actionrecipientid",
                        IsExcludeFromAudit = false
                    };
                    if (rpinfo.Result.Count() > 0)
                    {
                        foreach (var recipient in rpinfo.Result)
                        {
                            // Each column named by a recipient provider is stored as a string or
                            // null; for example, a value 5 under that column becomes "5", and a
                            // column the caller left out is added with null.
                            var value = Convert.ChangeType(dictObj.ContainsKey(recipient.ColumnName) ? dictObj[recipient.ColumnName]?.ToString() : null, Type.GetType("System.String")); ;
                            if (dictObj.ContainsKey(recipient.ColumnName))
                                dictObj[recipient.ColumnName] = value;
                            else
                                dictObj.Add(recipient.ColumnName, value);
                        }
                    }
                    // An existing recipients row for this action switches the save to an update of
                    // that row's id; otherwise __Id is set to 0 and a new row is inserted into the
                    // table named in options.
                    var actionrecipientinfo = await GetActionRecipientAsync(srequest,subresult.Result.__Id);
                    if(actionrecipientinfo.Result != null)
                    {
                        dictObj["__Id"] =  actionrecipientinfo.Result.ActionRecipientId;
                        options.IsNewEntity = false;
                        options.Id = actionrecipientinfo.Result.ActionRecipientId;
                    }
                    else
                    {
                        dictObj["__Id"] = 0;
                    }
                    dictObj["RuleActionId"] = subresult.Result.__Id;
                    // The dictionary's __IsNewEntity is always true, while options.IsNewEntity can
                    // be switched to false above.
                    dictObj["__IsNewEntity"] = isNewEntity;
                    // The recipients row is always saved with statusid 0, unlike the action row,
                    // whose status falls back to 1.
                    dictObj["statusid"] = 0;                    
                    var response = await _repository.SaveAsync(request, options, dictObj);
                }
                //Get Updated RuleActionId
                var srequestt = SelectRequest.FromRequest(request);
                var ruleactioninfo = new SelectResponse<Infos.RuleAction>();
                // The stored row is read back to fill the response, including RuleProviderId,
                // which the request does not supply.
                ruleactioninfo = await GetRuleActionAsync(srequestt, subresult.Result.__Id);
                var sinfo = new Infos.RuleAction
                {
                    RuleId = ruleactioninfo.Result.RuleId,
                    RuleProviderId = ruleactioninfo.Result.RuleProviderId,
                    RuleActionName = ruleactioninfo.Result.RuleActionName,
                    RuleActionId = ruleactioninfo.Result.RuleActionId
                };
                // The commit only runs when this call started the transaction; when it joined one
                // opened by a caller, that caller commits.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync(nameof(SaveRuleActionAsync));
                // This check runs after the commit, so an id of 0 read back is reported as error
                // "417" although the transaction is already closed.
                if (ruleactioninfo.Result.RuleActionId == 0)
                {
                    return ActionResponse<Infos.RuleAction>.CreateErrorResponse("417", "Rule Action saved failed");
                }
                // A request id of 0 marks a create and returns the "saved" message; any other id
                // returns the "updated" message with the same summary.
                if (obj.RuleActionId == 0 && ruleactioninfo.Result.RuleActionId != 0)
                {
                    return ActionResponse<Infos.RuleAction>.CreateSuccessResponse("RuleAction saved Successfully", sinfo);
                }
                return ActionResponse<Infos.RuleAction>.CreateSuccessResponse("RuleAction updated Successfully", sinfo);
            }
        }
    }
}
