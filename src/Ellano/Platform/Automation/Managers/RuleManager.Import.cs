/*
 * Imports a rule described by a provider-side model into the automation store, and serves
 * rule-provider lookups, saves, autocomplete and XML export. ImportRuleAsync resolves the rule and
 * its provider by name and builds a rule request, then branches on the automation mode. Normal
 * mode sends the event groups inside the rule and saves once. Other modes save the rule first,
 * then save each event group and each rule action against the returned id, and return at the first
 * error response. The provider select methods AND the request's existing filter with their own
 * equality test, and both export methods serialize a provider list to XML with its encoding
 * declaration removed.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Dependency;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Apps.Managers;
// DocAttributes
// DataSourceAttributes
using Ellano.Platform.DataSources.Attributes;
// VersionAttributes
using Ellano.Core;
using Ellano.Core.Helpers;
using System.IO;
using System.Xml;

namespace Ellano.Platform.Automation.Managers
{
    partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        /// <summary>
        /// Import Rule
        /// </summary>
        /// <param name="aRequest">ActionRequest Object</param>
        /// <param name="rule">Rule Object</param>
        /// <returns> Return Rule Response Object</returns>
        async Task<ActionResponse<Rule>> ImportRuleAsync(ActionRequest aRequest, Providers.Rule rule)
        {
            // The three managers are resolved from the dependency container on every call, though
            // only the non-normal branch uses them, for installed-app, stage and
            // integration-service lookups.
            var appmanager = DependencyConfig.Resolve<IAppManager>();
            var stagemanager = DependencyConfig.Resolve<Ellano.Platform.Apps.Managers.IStageManager>();
            var providermanager = DependencyConfig.Resolve<Ellano.Platform.Integrations.Managers.IProviderManager>();
            // Lookups run on this select request derived from aRequest, while every save receives
            // aRequest itself.
            SelectRequest sRequest = SelectRequest.FromRequest(aRequest);
            // Enum.Parse is case-sensitive and throws for a name that is not a member, so an
            // unknown mode, rule type or scheduler fails the import before any lookup or save
            // runs.
            AutomationMode AutomationMode = (AutomationMode)Enum.Parse(typeof(AutomationMode), rule.AutomationMode);
            RuleType RuleType = (RuleType)Enum.Parse(typeof(RuleType), rule.RuleType);
            SchedulerType Scheduler = (SchedulerType)Enum.Parse(typeof(SchedulerType), rule.Scheduler);
            // The existing rule and rule provider are found by name; when one exists, its id is
            // copied into the request below, otherwise the id field keeps the request's default.
            var ruleInfoRes = await GetRuleAsync(sRequest, rule.RuleName);
            var ruleInfo = ruleInfoRes.Result;
            var ruleProviderInfoRes = await GetRuleProviderAsync(sRequest, rule.RuleProviderName);
            var ruleProviderInfo = ruleProviderInfoRes.Result;
            Requests.Rule rulereq = new Requests.Rule();
            if (ruleInfo != null) 
            {
                rulereq.RuleId = ruleInfo.RuleId;
            }
            if (ruleProviderInfo != null) 
            {
                rulereq.RuleProviderId = ruleProviderInfo.RuleProviderId;
            }
            rulereq.RuleName = rule.RuleName;
            rulereq.StartDate = rule.StartDate;
            rulereq.EndDate = rule.EndDate;
            // Automation mode and scheduler are stored by their underlying integer values, while
            // the rule type is kept as the enum.
            rulereq.AutomationModeId = (int)AutomationMode;
            rulereq.RuleType = RuleType;
            rulereq.SchedulerId = (int)Scheduler;
            // The imported RuleCondition text is passed through unchanged as the rule's SqlWhere.
            rulereq.SqlWhere = rule.RuleCondition;
            // Normal mode builds the event-group data from the model and sends it inside the
            // single rule save, using the rule id found by name.
            if(AutomationMode == AutomationMode.Normal)
            {
                if(rule.EventGroups.Count > 0)
                {
                    // _GetEventGroupsAsync receives the looked-up id here, not a freshly saved
                    // one, because the rule has not been saved yet in this branch.
                    rulereq.EventGroupData = await _GetEventGroupsAsync(sRequest,rulereq.RuleId,rule,RuleType);
                }
                
                // A failed rule save is reported as an error response.
                ActionResponse<Rule> rresult = await SaveRuleAsync(aRequest,rulereq);
                if(rresult.Status == ResponseStatus.Error)
                {
                    // Error responses from this method always use code "1" and carry the failing
                    // save's message.
                    return ActionResponse<Rule>.CreateErrorResponse("1",rresult.Message);
                }
            }
            else
            {
                // ruleid stays 0 if the save succeeds but returns no result; every event group and
                // action below would then be saved with rule id 0.
                long ruleid = 0;
                // The rule is saved before its children so that the returned RuleId can be stamped
                // on each event group, event and action.
                ActionResponse<Rule> ruleres = await SaveRuleAsync(aRequest,rulereq);
                if(ruleres.Status == ResponseStatus.Error)
                {
                    return ActionResponse<Rule>.CreateErrorResponse("1",ruleres.Message);
                }
                if(ruleres.Result != null)
                {
                    ruleid = ruleres.Result.RuleId;
                }

                // Each event group is saved with its own call; an error on one group returns
                // immediately, so later groups and all actions are not processed.
                if(rule.EventGroups.Count > 0)
                {
                    List<Requests.EventGroup> eventgroupsdata = new List<Requests.EventGroup>();
                    foreach(Providers.EventGroup eventgroup in rule.EventGroups)
                    {
                        Requests.EventGroup eventgroupdata = new Requests.EventGroup();
                        List<Requests.RuleEvent> ruleeventsdata = new List<Requests.RuleEvent>();
                        // A new list is made per group, but each one holds the same rulereq
                        // instance.
                        List<Requests.Rule> rulesdata = new List<Requests.Rule>();
                        if(eventgroup.RuleEvents.Count > 0)
                        {
                            foreach(Providers.RuleEvent ruleEvent in eventgroup.RuleEvents)
                            {
                                // The parsed value is cast to Enums.EventType by its underlying
                                // number, so both enums must share numeric values for the mapping
                                // to hold.
                                EventType EventType = (EventType)Enum.Parse(typeof(EventType), ruleEvent.EventType);
                                Requests.RuleEvent ruleeventdata = new Requests.RuleEvent();
                                ruleeventdata.EventType = (Enums.EventType)EventType;
                                // The provider model's UpdatedColumnName becomes the event's
                                // column name, and every event inherits the rule's type and saved
                                // id.
                                ruleeventdata.EventColumnName = ruleEvent.UpdatedColumnName;
                                ruleeventdata.RuleType = rulereq.RuleType;
                                ruleeventdata.RuleId = ruleid;
                                ruleeventsdata.Add(ruleeventdata);
                            }                           
                        }
                        eventgroupdata.RuleId = ruleid;
                        eventgroupdata.RuleEventData = ruleeventsdata;
                        // Overwriting rulereq.RuleId also affects the action lookups below. With
                        // no event groups, GetRuleActionAsync uses the id found by name, while the
                        // actions themselves are saved with ruleid.
                        rulereq.RuleId = ruleid;

                        rulesdata.Add(rulereq);
                        eventgroupdata.RuleData = rulesdata;
                        // A group with no rule events is still saved, with an empty event list.
                        ActionResponse<Infos.EventGroup> ruleeventres = await SaveAdvRuleEventAsync(aRequest,eventgroupdata);
                        if(ruleeventres.Status == ResponseStatus.Error)
                        {
                            return ActionResponse<Rule>.CreateErrorResponse("1",ruleeventres.Message);
                        }
                    }

                }
                if(rule.RuleActions.Count > 0)
                {
                    foreach(Providers.RuleAction ruleaction in rule.RuleActions)
                    {
                        // The existing rule action is matched by rule id and action name so its
                        // RuleActionId can be reused; the action definition is found by
                        // ActionUniqueId.
                        var ruleactioninfo = await GetRuleActionAsync(sRequest,rulereq.RuleId,ruleaction.RuleActionName);
                        var actioninfo = await _GetActionAsync(sRequest,ruleaction.ActionUniqueId);

                        Requests.RuleAction ruleactiondata = new Requests.RuleAction();
                        if(ruleactioninfo.Result != null)
                        {
                            ruleactiondata.RuleActionId = ruleactioninfo.Result.RuleActionId;
                        }
                        if(actioninfo.Result != null)
                        {
                            ruleactiondata.ActionId = actioninfo.Result.ActionId;
                        }
                        ruleactiondata.RuleActionName = ruleaction.RuleActionName;
                        // Subject and body go into the generic BString1 and BString2 slots;
                        // BString4 later holds the integration service id as text.
                        ruleactiondata.BString1 = ruleaction.Subject;
                        ruleactiondata.BString2 = ruleaction.Body;
                        ruleactiondata.Users = ruleaction.Users;
                        ruleactiondata.SecondaryUsers = ruleaction.SecondaryUsers;
                        ruleactiondata.SqlWhere = ruleaction.ActionCondition;
                        // ApprovedStageName only decides whether the lookup runs. StageUniqueId is
                        // the key both for finding the installed app and for finding the stage
                        // within that app, and ApproveStageId stays unset if either lookup returns
                        // nothing.
                        if(!string.IsNullOrEmpty(ruleaction.ApprovedStageName))
                        {
                            var installedappinfo = await appmanager.GetInstalledAppAsync(sRequest,ruleaction.StageUniqueId); 
                            if(installedappinfo.Result != null)
                            {
                                var stageinfo = await stagemanager.GetStageAsync(sRequest,installedappinfo.Result.InstalledAppId,ruleaction.StageUniqueId);
                                if(stageinfo.Result != null)
                                {
                                    ruleactiondata.ApproveStageId = stageinfo.Result.StageId;
                                }
                            }
                        }
                        if(!string.IsNullOrEmpty(ruleaction.ResultActionName))
                        {
                            // The action provider is created by reflection from the looked-up
                            // action's assembly name. Its result actions are scanned for an
                            // EventName equal to ResultActionName, and if several match, the last
                            // event fetched or created wins.
                            var Provider = _reflectionHelper.Create<Providers.IActionProvider>(actioninfo.Result.AssemblyName);
                            foreach(var resultaction in Provider.GetResultActions())
                            {
                                if(resultaction.EventName == ruleaction.ResultActionName)
                                {
                                    // A matching result action is fetched or created as an event
                                    // of type ResultAction, and its id and name replace the
                                    // imported name on the request.
                                    var eventinfores = await _GetOrCreateEventAsync(sRequest,resultaction.SystemName,resultaction.EventName,EventType.ResultAction,0);
                                    var eventinfo = eventinfores.Result;
                                    if(eventinfo != null)
                                    {
                                        ruleactiondata.ResultActionId = eventinfo.EventId;
                                        ruleactiondata.ResultActionName = eventinfo.EventName;
                                    }
                                }
                            }
                        }

                        if(!string.IsNullOrEmpty(ruleaction.IntegrationServiceName))
                        {
                            // The integration service is found by name. Its numeric ServiceId is
                            // stored as a string in BString4, and the slot stays unset when no
                            // service matches.
                            var integrationserviceinfo = await providermanager.GetServiceAsync(sRequest,ruleaction.IntegrationServiceName);
                            if(integrationserviceinfo.Result != null)
                            {
                                ruleactiondata.BString4 = integrationserviceinfo.Result.ServiceId.ToString();
                            }
                        }

                        // The ExpandoObject is filled through its IDictionary view so that keys
                        // can be added by name, producing a dynamic object with optional
                        // UserRecipients and RoleRecipients members.
                        IDictionary<string, object> actionrecipobj = new System.Dynamic.ExpandoObject();
                        if(ruleaction.ActionRecipients != null)
                        {
                            var recipientprovidersinfo = await GetRecipientProvidersAsync(sRequest);
                            if(recipientprovidersinfo.Result != null)
                            {
                                // For each registered recipient provider, the ActionRecipients
                                // property named by its ColumnName is read by reflection. A
                                // non-null value is turned into a string and imported by that
                                // provider. For example, a provider whose ColumnName is
                                // "RoleRecipients" reads ActionRecipients.RoleRecipients and
                                // stores the result under the "RoleRecipients" key.
                                foreach(var recipientProvider in recipientprovidersinfo.Result)
                                {
                                    var resobj = ruleaction.ActionRecipients;
                                    object recipientcolumns = null;
                                    if(resobj.GetType().GetProperty(recipientProvider.ColumnName).GetValue(resobj) != null)
                                    {
                                        recipientcolumns = resobj.GetType().GetProperty(recipientProvider.ColumnName).GetValue(resobj).ToString();
                                    }                                  
                                    // The recipient provider instance is created from its assembly
                                    // name even when its column has no value; it is only called
                                    // when a value exists.
                                    var RProvider = _reflectionHelper.Create<Providers.IRecipientProvider>(recipientProvider.AssemblyName);
                                    if(recipientcolumns != null)
                                    {
                                        var recipients = await RProvider.ImportReceipientsAsync(sRequest,recipientcolumns.ToString());
                                        // Only the two column names checked here are stored;
                                        // results for any other column name are imported but not
                                        // kept. A duplicate key would make Add throw.
                                        if(recipientProvider.ColumnName == "UserRecipients")
                                        {
                                            actionrecipobj.Add("UserRecipients",recipients);
                                        }
                                        else if(recipientProvider.ColumnName == "RoleRecipients")
                                        {
                                            actionrecipobj.Add("RoleRecipients",recipients);
                                        }
                                    }
                                }
                            }
                            // RecipientsData is set only when ActionRecipients is present, and it
                            // can be an empty object when no column had a value.
                            ruleactiondata.RecipientsData = actionrecipobj as System.Dynamic.ExpandoObject;
                        }
                        // Actions are tied to the id returned by the rule save, not to
                        // rulereq.RuleId.
                        ruleactiondata.RuleId = ruleid;
                        ActionResponse<Infos.RuleAction> ruleactionres = await SaveRuleActionAsync(aRequest,ruleactiondata);
                        if(ruleactionres.Status == ResponseStatus.Error)
                        {
                            return ActionResponse<Rule>.CreateErrorResponse("1",ruleactionres.Message);
                        }
                    }
                }
            }
            
            // Both branches end with the same success message and a null result, so callers get no
            // rule data back from an import.
            return ActionResponse<Rule>.CreateSuccessResponse("Rule Saved Successfully",null);
        }

        /// <summary>
        /// Writes one import log row from a dynamic object that must be an IDictionary with
        /// ProcessId, Message, StackTrace and LogType entries. A missing key throws
        /// KeyNotFoundException, a null value throws on ToString, and LogType must parse as an int.
        /// </summary>
        public async Task saveImportErrorLogAsync(ActionRequest arequest, dynamic obj)
        {
            IDictionary<string, object> dic = obj as IDictionary<string, object>;
            Ellano.Platform.Automation.Entities.ImportLogEntity objentity = new Ellano.Platform.Automation.Entities.ImportLogEntity();
            objentity.ProcessId = dic["ProcessId"].ToString();
            objentity.ErrorMessage = dic["Message"].ToString();
            objentity.StackTrace = dic["StackTrace"].ToString();
            objentity.LogType = int.Parse(dic["LogType"].ToString());
            // One new GUID serves as both the entity id and LogId, and the entity is flagged new
            // so the save creates a row.
            objentity.__Id = (System.Guid.NewGuid()).ToString();
            objentity.LogId = objentity.__Id;
            objentity.__IsNewEntity = true;
            // The import date is recorded in UTC at the time of logging, not taken from the input.
            objentity.ImportDate = DateTime.UtcNow;
            // The log is saved through BaseManager's _nsRepository, not the _repository used for
            // rule providers.
            await BaseManager._nsRepository.SaveAsync<Ellano.Platform.Automation.Entities.ImportLogEntity>(arequest,objentity);
        }

        // region Async Methods
        /// <summary>
        /// get ruleprovider
        /// </summary>
        /// <param name="request">SelectRequest Class object</param> 
        /// <param name="RuleProviderId">Rule Provider Id</param>
        /// <returns>Returns RuleProvider object</returns>
        [SelectMethod(UniqueName = "ellano_ruleprovider_get" , ModuleName = "platform" , PackageName = "ellano" , ApiName = "get ruleprovider" , MethodName = "getruleprovider" , AppName = "notificationrule" , Description = "get ruleprovider" , ParamName1 = "RuleProviderId")]
        public async Task<SelectResponse<RuleProvider>> GetRuleProviderAsync(SelectRequest request, long RuleProviderId)
        {
            // The id test is ANDed with any filter already on the request. For example, an
            // existing filter InstalledAppId = 5 with RuleProviderId 12 becomes InstalledAppId = 5
            // AND RuleProviderId = 12. The combined expression is set back on the request before
            // the single-record query.
            Exp filter = Exp.Eq(RuleProvider.Property.RuleProviderId.ToString(), RuleProviderId);
            filter = request.Filter() == null ? filter : request.Filter()&filter;
            return await base.GetSingleAsync<RuleProvider>(request.Filter(filter));
        }
        /// <summary>
        /// get ruleproviders
        /// </summary>
        /// <param name="request">SelectRequest Class object</param> 
        /// <param name="InstalledAppId">InstalledAppId.</param>
        /// <returns>Returns List of RuleProvider objects</returns>
        [SelectMethod(UniqueName = "ellano_ruleproviders_getbyappid" , ModuleName = "platform" , PackageName = "ellano" , ApiName = "get ruleproviders by appid" , MethodName = "getruleprovidersbyappid" , AppName = "notificationrule" , Description = "get ruleproviders" , ParamName1 = "InstalledAppId")]
        public async Task<SelectResponse<List<RuleProvider>>> GetRuleProvidersAsync(SelectRequest request, long InstalledAppId)
        {
            // Same combining rule as the single lookup, but restricted by installed app and
            // returning a list.
            Exp filter = Exp.Eq(RuleProvider.Property.InstalledAppId.ToString(), InstalledAppId);
            filter = request.Filter() == null ? filter : request.Filter()&filter;
            return await base.GetListAsync<RuleProvider>(request.Filter(filter));
        }
        /// <summary>
        /// get ruleproviders
        /// </summary>
        /// <param name="request">SelectRequest Class object</param> 
        /// <returns>Returns List of RuleProvider objects</returns>
        [SelectMethod(UniqueName = "ellano_ruleproviders_get" , ModuleName = "platform" , PackageName = "ellano" , ApiName = "get ruleproviders" , MethodName = "getruleproviders" , AppName = "notificationrule" , Description = "get ruleproviders autocomplete")]
        public async Task<SelectResponse<List<RuleProvider>>> GetRuleProvidersAsync(SelectRequest request)
        {
            // No filter is added here, so the request's own filter, if any, decides which
            // providers are returned; the bulk export relies on this.
            return await base.GetListAsync<RuleProvider>(request);
        }
        /// <summary>
        /// save ruleprovider
        /// </summary>
        /// <param name="request">ActionRequest Class object containing values to save RuleProvider</param> 
        /// <param name="obj">RuleProvider Class object containing values to save RuleProvider</param><returns>Returns RuleProvider object</returns>
        [ActionMethod(UniqueName = "ellano_automation_ruleprovider_save" , ModuleName = "platform" , PackageName = "ellano" , ApiName = "save ruleprovider" , MethodName = "saveruleprovider" , AppName = "notificationrule" , Description = "save ruleprovider")]
        public async Task<ActionResponse<RuleProvider>> SaveRuleProviderAsync(ActionRequest request, Requests.RuleProvider obj)
        {
            // A missing identity is rejected with code "1" before validation or any transaction
            // starts.
            if (request.Identity == null) {
                return ActionResponse<RuleProvider>.CreateErrorResponse("1", "InvalidToken");
            }
            // Validation errors are copied into a typed response with code "1", keeping the
            // validator's error list and message.
            ActionResponse result = await obj.ValidateAsync(request);
            if (result.Status == ResponseStatus.Error) {
                return new ActionResponse<RuleProvider>() {Code = "1", Errors = result.Errors, Status = ResponseStatus.Error, Message = result.Message};
            }
            // The transaction is committed further down only when it was started here
            // (StartedLocal); when an outer transaction exists, committing is left to that caller.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync("SaveRuleProviderAsync","/opt/galmelio/ellano/platform.automation/Platform.Automation/Managers/Rules/RuleManager.Providers.Async.cs",59))
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                Entities.RuleProviderEntity entity;
                // An id of 0 means create a new entity; any other id loads the stored entity and
                // overwrites its fields.
                if(obj.RuleProviderId == 0)
                {
                    entity = new Entities.RuleProviderEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<Entities.RuleProviderEntity>(srequest,obj.RuleProviderId);
                }
                // All six fields are copied from the request every time, so an update replaces
                // each of them, including ones the caller left at default values.
                entity.RuleProviderName = obj.RuleProviderName;
                entity.InstalledAppId = obj.InstalledAppId;
                entity.DoctypeId = obj.DoctypeId;
                entity.DocPropertyId = obj.DocPropertyId;
                entity.ReportId = obj.ReportId;
                entity.ReportColumnId = obj.ReportColumnId;
                var subres = await _repository.SaveAsync<Entities.RuleProviderEntity>(request,entity);
                request.DisableEventLog = true;
                entity = subres.Result;
                // The saved entity is read back by its __Id, and the response carries only the id,
                // name and installed-app id from that read.
                var info = await GetRuleProviderAsync(srequest,entity.__Id);
                RuleProvider sinfo = new RuleProvider()
                {
                    RuleProviderId = info.Result.RuleProviderId,
                    RuleProviderName = info.Result.RuleProviderName,
                    InstalledAppId = info.Result.InstalledAppId
                };
                // The commit happens before the id check below, so an error response for a zero id
                // is returned after any local commit.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync("SaveRuleProviderAsync");
                // A re-read record with id 0 is reported with code "417".
                if(info.Result.RuleProviderId == 0)
                {
                    return ActionResponse<RuleProvider>.CreateErrorResponse("417", "Rule Action saved failed");
                }
                // The message distinguishes create from update by the incoming id: 0 with a
                // non-zero stored id is "Saved", anything else is "Updated".
                if(obj.RuleProviderId == 0 && info.Result.RuleProviderId != 0)
                {
                    return  ActionResponse<RuleProvider>.CreateSuccessResponse("RuleProvider Saved Successfully",sinfo);
                }
                return  ActionResponse<RuleProvider>.CreateSuccessResponse("RuleProvider Updated Successfully",sinfo);
            }
        }

        /// <summary>
        /// Gets the RuleProviders Autocomplete
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="InstalledAppId">Installed App Id.</param>
        /// <param name="term">Term parameter.</param>
        /// <param name="authtoken">Authtoken parameter.</param>
        /// <returns>List of Options</returns>
        [SelectMethod(UniqueName = "ellano_ruleproviders_getruleprovidersautocomplete" , ModuleName = "platform" , PackageName = "ellano" , ApiName = "Get ruleprovidersautocomplete" , MethodName = "ruleprovidersautocomplete" , AppName = "notificationrule" , Description = "To get ruleprovidersautocomplete" , ParamName1 = "InstalledAppId" , ParamName2 = "term" , ParamName3 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> RuleProvidersAutoCompleteAsync(SelectRequest srequest, long InstalledAppId, string term, string authtoken)
        {
            // The name filter is added only for a real term; an empty term or the literal text
            // "undefined" lists all providers of the app.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                Exp exp = srequest.Filter();
                // The match is exact equality, not a prefix search. For example, term "Orders"
                // with InstalledAppId 5 yields RuleProviderName = "Orders" AND InstalledAppId = 5
                // once GetRuleProvidersAsync adds its own filter.
                exp &= Exp.Eq(RuleProvider.Property.RuleProviderName.ToString(), term);
                srequest.Filter(exp);
            }
            var data = await GetRuleProvidersAsync(srequest, InstalledAppId);
            List<Option> options = new List<Option>();
            if (data.Result.Count() > 0)
                options = data.Result.Select(obj => new Option(obj.RuleProviderName, obj.RuleProviderId.ToString())).ToList();
            else
            {
                // When nothing matches, a single placeholder option with an empty value is
                // returned, so TotalRecords is 1 rather than 0.
                options.Add(new Option("No Data found", "", "0"));
            }
            return new SelectResponse<List<Option>>() { Result = options, TotalRecords = options.Count};
        }

        /// <summary>
        /// Exports the rule especially
        /// </summary>
        /// <param name="request">Request Object.</param>
        /// <param name="ruleproviderid">RuleProvider Id.</param>
        /// <returns> returns RuleProvider Object</returns> 
        [SelectMethod(UniqueName = "ellano_ruleproviders_exportsingleruleproviders" , ModuleName = "platform" , PackageName = "ellano" , ApiName = "export single ruleprovider" , MethodName = "ExportSingleProvider" , AppName = "notificationrule" , Description = "Export single RuleProviders" , ParamName1 = "ruleproviderid")]
        public async Task<SelectResponse> ExportSingleProviderAsync(SelectRequest request, long ruleproviderid)
        {
            List<Providers.RuleProvider> ruleproviderlist = new List<Providers.RuleProvider>();
            var ruleProviderData = await ExportRuleProviderDataAsync(request,ruleproviderid);
            // The exported provider goes into a one-element list so that single and bulk exports
            // produce the same XML shape.
            ruleproviderlist.Add(ruleProviderData.Result);
            string xmlData = "";
            using (StringWriter stringWriter = new StringWriter())
            {  
                // XmlSerializer writes the list under its default root for
                // List<Providers.RuleProvider>, with each provider as a child element.
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Providers.RuleProvider>));
                serializer.Serialize(stringWriter, ruleproviderlist);  
                xmlData = stringWriter.ToString();  
                
            }
            // A StringWriter's encoding is UTF-16, so the serializer declares utf-16; removing
            // that attribute leaves a declaration that names no encoding.
            xmlData = xmlData.Replace(" encoding=\"utf-16\"" , "");
            XmlDocument xml = new XmlDocument();
            // The text is reparsed into an XmlDocument, and InnerXml, which includes the
            // declaration, is returned as the response's string result.
            xml.LoadXml(xmlData);
            SelectResponse p = new SelectResponse();
            p.Result = xml.InnerXml;
            return p;
        }

        /// <summary>
        /// Exports all rule providers.
        /// </summary>
        /// <param name="srequest">Request Object.</param>
        /// <returns> returns List of RuleProvider Objects</returns> 
        [SelectMethod(UniqueName = "ellano_ruleproviders_exportallruleproviders" , ModuleName = "platform" , PackageName = "ellano" , ApiName = "export all ruleproviders" , MethodName = "exportruleproviders" , AppName = "notificationrule" , Description = "Export All RuleProviders")]
        public async Task<SelectResponse> ExportRuleProvidersAsync(SelectRequest srequest)
        {
            List<Providers.RuleProvider> ruleproviderlist = new List<Providers.RuleProvider>();
            // Every provider visible through the request's filter is exported one by one, and
            // providers whose export returns no result are skipped.
            var ruleProviders = await GetRuleProvidersAsync(srequest);
            if(ruleProviders.Result.Count > 0)
            {
                foreach(var item in ruleProviders.Result)
                {
                    var ruleProviderData = await ExportRuleProviderDataAsync(srequest,item.RuleProviderId);
                    if(ruleProviderData.Result != null)
                    {
                        ruleproviderlist.Add(ruleProviderData.Result);
                    }
                    
                }
            }
            // With no providers, the serializer still writes an empty root element, so the
            // response is valid XML rather than an empty string.
            string xmlData = "";
            using (StringWriter stringWriter = new StringWriter())
            {  
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Providers.RuleProvider>));
                serializer.Serialize(stringWriter, ruleproviderlist);  
                xmlData = stringWriter.ToString();  
                
            }
            // The same encoding-attribute removal and reparse as the single export keep both
            // outputs in the same form.
            xmlData = xmlData.Replace(" encoding=\"utf-16\"" , "");
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlData);
            SelectResponse p = new SelectResponse();
            p.Result = xml.InnerXml;
            return p;

        }
        // endregion Async Methods
    }
}
