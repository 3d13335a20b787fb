/*
 * Runs a form action that reads three group ids and a workflow id from the request's dynamic
 * object, then records progress through the automation progress manager resolved from the
 * container. A nonzero workflow id gets its status set to 2 first, and the app, dashboard and
 * report groups are then set to 1. The request object is returned with the workflow id as its key.
 */
using Ellano.Platform.AutomationUtilities.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;
using Ellano.Dependency;
using Ellano.Helpers;
using System ;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;

namespace Ellano.Platform.AutomationUtilities.Providers.ActionProviders
{
    public class WorkFlowAutomationActionProvider : BaseFormActionProvider, IFormActionProvider
    {
        public string ControllerClass => "Ellano.Platform.AutomationUtilities.Providers.ActionProviders.WorkFlowAutomationActionProvider";
        public string FormActionName => "WorkFlowAutomation";

        public string Description => "WorkFlowAutomation";
        public UniqueKey UniqueId => Actions.WorkFlowAutomation;

        public int ActionType => 1;

        public List<UniqueKey> AppliedApps => new List<UniqueKey> { Actions.WorkFlowAutomation };

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            var automationManager = DependencyConfig.Resolve<IAutomationProgressManager>();
            ExpandoObject inputProcedureObj = providerObject.RequestObject;
            long transId = providerObject.DefaultPKValue;
            IDictionary<string, dynamic> privateObj = inputProcedureObj;

            // Indexing the expando throws KeyNotFoundException if a key is absent, and ToString
            // fails on a null value.
            var appGId = privateObj["appgroup"].ToString();
            var dashboardGId = privateObj["dashboardgroup"].ToString();
            var reportGId = privateObj["reportgroup"].ToString();
            // A value such as "42" becomes 42; non-numeric text throws FormatException.
            var workflowId = Convert.ToInt64(privateObj["workflowid"].ToString());

            // A zero id skips the workflow update, but the group update below still runs.
            if (workflowId != 0)
            {
                await automationManager.UpdateWorkFlowStatusAsync(request, workflowId, 2);
            }

            await automationManager.UpdateStatusAsync(request, appGId, dashboardGId, reportGId, 1);

            var response = new FormActionResponse();
            response.Obj = privateObj as ExpandoObject;
            // PkValue is 0 when no workflow was given.
            response.PkValue = workflowId;

            return ActionResponse<FormActionResponse>.CreateSuccessResponse("Sucess", response);
        }
    }
}
