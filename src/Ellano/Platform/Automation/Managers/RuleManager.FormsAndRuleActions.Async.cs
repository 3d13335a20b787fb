/*
 * Provides the notification-rule app's lookups and the removal of rule actions. Forms are found by
 * going from an installed app to its default app configurations and then to each configuration's
 * form role. Result actions are found by resolving a rule action, then its action, then a provider
 * created from the action's assembly name, and getting or creating an event for each result action
 * it reports. Deleting a rule's actions opens a request transaction and deletes each action in
 * turn, and each delete opens its own transaction on the same request.
 */
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Forms.Enums;
using System.Collections.Generic;
using System.Dynamic;
using Event = Ellano.Platform.Automation.Infos.Event;
using RuleAction = Ellano.Platform.Automation.Infos.RuleAction;
using FormRole = Ellano.Platform.Forms.Infos.FormRole;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : Ellano.Platform.Managers.BaseManager_Ext, IRuleManager
    {
        [SelectMethodAttribute(ApiName = "getFormsByInstalledAppId", ParamName1 = "installedappid", AppName = "notificationrule", Description = "getFormsByInstalledAppId", UniqueName = "ellano_platform_forms_getFormsByInstalledAppId", MethodName = "getFormsByInstalledAppId", ModuleName = "platform", PackageName="ellano")]
        public async Task<ExpandoObject> GetFormsByInstalledAppIdAsync(SelectRequest srequest, long installedappid)
        {
            // The response is a dynamic object that carries the usual response fields (Result,
            // Code, Message, Status, TotalRecords, Errors) instead of a typed SelectResponse.
            dynamic resultdata = new ExpandoObject();
            var responseresult = new List<ExpandoObject>();
            // Only configurations of this installed app qualify, and only those whose status is
            // Created or Published and whose IsDefault flag equals 1.
            var filter = Exp.Eq(AppConfiguration.Property.InstalledAppId.ToString(), installedappid);
            filter &= Exp.In(AppConfiguration.Property.StatusId.ToString(), new int[] { (int)AppStatus.Created, (int)AppStatus.Published });
            filter &= Exp.Eq(AppConfiguration.Property.IsDefault.ToString(), 1);
            var res = await  GetListAsync<AppConfiguration>(srequest.Filter(filter));
           
            // Only a null result gives the 404 branch. An empty list still succeeds, with an empty
            // Result.
            if (res.Result != null)
            {
               
                foreach (var info in res.Result)
                {
                    // Each configuration's form role is fetched with a separate query. A
                    // configuration with no form role adds nothing to the output.
                    var filter1 = Exp.Eq(FormRole.Property.AppConfigurationId.ToString(), info.AppConfigurationId);
                    var result = await GetSingleAsync<FormRole>(srequest.Filter(filter1));
                    if (result.Result != null)
                    {
                        dynamic resultinfo = new ExpandoObject();
                        resultinfo.FormId = result.Result.FormId;
                        resultinfo.FormName = result.Result.FormName;
                        // Consumers read the key exactly as spelled here, "Appconfigid".
                        resultinfo.Appconfigid = info.AppConfigurationId;
                        responseresult.Add(resultinfo);
                    }
                }
                resultdata.Result = responseresult;
                resultdata.Code = "200";
                resultdata.Message = "";
                resultdata.Status = ResponseStatus.Success;
                // TotalRecords is set to 0 here, whatever the number of forms added.
                resultdata.TotalRecords = 0;
                resultdata.Errors = null;
            }
            else
            {
                resultdata.Result = null;
                resultdata.Code = "404";
                resultdata.Message = "";
                resultdata.Status = ResponseStatus.Error;
                resultdata.TotalRecords = 0;
                resultdata.Errors = null;
            }
            return  resultdata;
        }



        [SelectMethodAttribute(ApiName = "get ResultActions", AppName = "notificationrule", Description = "get ResultActions", UniqueName = "ellano_rules_getResultActions", MethodName = "getResultActions", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleActionId")]
        public async Task<SelectResponse<List<Event>>> GetResultActionsAsync(SelectRequest srequest, long RuleActionId)
        {
            List<Event> events = new List<Event>();

            var helper = Ellano.Dependency.DependencyConfig.Resolve<IReflectionHelper>();

            // The rule action and then its action must both resolve. When either is missing, an
            // error response is returned.
            var RuleActioninfo = await this.GetRuleActionAsync(srequest, RuleActionId);

            if (RuleActioninfo?.Result == null)
                return SelectResponse<List<Event>>.CreateErrorResponse("404", "Rule action does not exist");

            var Actioninfo = await this.GetActionAsync(srequest, RuleActioninfo.Result.ActionId);

            if (Actioninfo?.Result == null)
                return SelectResponse<List<Event>>.CreateErrorResponse("404", "Action does not exist");


            // The provider is created through the reflection helper from the action's
            // AssemblyName. The provider's GetResultActions supplies the events to register.
            var Provider = helper.Create<IActionProvider>(Actioninfo.Result.AssemblyName);

            foreach (Ellano.Platform.Automation.Infos.Event resultaction in Provider.GetResultActions())
            {
                // Each reported result action is matched by system name and event name, or
                // created, as an event of type ResultAction with 0 as the last argument. Events
                // that come back null are dropped.
                var eventinfores = await _GetOrCreateEventAsync(srequest, resultaction.SystemName, resultaction.EventName, Ellano.Platform.Automation.Enums.EventType.ResultAction, 0);
                var eventinfo = eventinfores.Result;
                if (eventinfo != null)
                    events.Add(eventinfo);
            }


            // The success response sets only Result.
            return new SelectResponse<List<Event>>
            {
                Result = events
            };
        }




        /// <summary>
        /// Looks up one rule action by rule id and rule action name together.
        /// </summary>
        public async Task<SelectResponse<RuleAction>> GetRuleActionAsync(SelectRequest request,  long RuleId, string RuleActionName)  
        {
            var filter = Exp.Eq(RuleAction.Property.RuleId .ToString(), RuleId);
            filter &= Exp.Eq(RuleAction.Property.RuleActionName.ToString(), RuleActionName);
            // The caller's own filter is kept and ANDed with the rule conditions. When the caller
            // has none, the rule conditions are used alone.
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await this.GetSingleAsync<RuleAction>(request.Filter(filter));  
         }

        [SelectMethodAttribute(ApiName = "getallruleactions", AppName = "notificationrule", Description = "get All ResultActions", UniqueName = "ellano_rules_getallRuleActions", MethodName = "_GetRuleActions", ModuleName = "platform", PackageName = "ellano")]
        public async Task<SelectResponse<List<RuleAction>>> _GetRuleActionsAsync(SelectRequest request) 
        {
            // The request goes through unchanged, so any filter or paging it carries decides which
            // rule actions come back.
            return await this.GetListAsync<RuleAction>(request);
        }

        [SelectMethodAttribute(ApiName = "get all ruleactions", AppName = "notificationrule", Description = "get all ruleactions", UniqueName = "ellano_automation_Allruleactions_byinstalledapp", MethodName = "GetAllRuleActionsByInstalledAppId", ModuleName = "platform", PackageName = "ellano", ParamName1 = "installedappid")]
        public async Task<SelectResponse<List<RuleAction>>> GetAllRuleActionsByInstalledAppIdAsync(SelectRequest request, long Installedappid)
        {
            var filter = Exp.Eq(RuleAction.Property.InstalledAppId.ToString(), Installedappid);
            // The installed-app condition is ANDed onto any filter the caller already set.
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await this.GetListAsync<RuleAction>(request.Filter(filter));
        }


        private async Task<ActionResponse> _DeleteRuleActionsAsync(ActionRequest request, long RuleId)
        {
            // A request with no identity is rejected before any transaction is opened or any row
            // is read.
            if (request.Identity == null)
            {
                return ActionResponse.CreateErrorResponse("1", "InvalidToken");
            }
           

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                // Loads every rule action of the rule through a select request built from this
                // action request, inside the same transaction as the deletes.
                var info = await GetRuleActionsAsync(srequest, RuleId);
                if (info.Result.Count > 0)
                {
                    foreach (var act in info.Result)
                    {
                        // Each rule action is deleted with the same request, so every delete's
                        // transaction is opened on that request. The responses from the individual
                        // deletes are not checked.
                        await _DeleteRuleActionAsync(request,act.RuleActionId);
                    }
                }
              
                // The commit happens only when StartedLocal is set. Otherwise the commit is left
                // to whichever caller opened the transaction.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("RuleActions Deleted Successfully");
            }
        }

        private async Task<ActionResponse<RuleAction>> _DeleteRuleActionAsync(ActionRequest request, long RuleActionId)
        {


            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                // Removes the RuleActionEntity row by its id through the repository.
                await _repository.DeleteAsync<RuleActionEntity>(request, RuleActionId);
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }

            // The success response carries no RuleAction payload.
            return ActionResponse<RuleAction>.CreateSuccessResponse("RuleAction Deleted successfully", null);
        }

    }
}
