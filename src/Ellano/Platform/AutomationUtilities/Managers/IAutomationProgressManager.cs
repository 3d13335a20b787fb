using System.Threading.Tasks;
using Ellano.Platform.Data;
using System.Dynamic;


namespace Ellano.Platform.AutomationUtilities.Managers
{
    /// <summary>
    /// Contract for pushing status values into workflows and into app, dashboard and report groups.
    /// Both members take an ActionRequest, so the caller's token decides whose context the update
    /// runs in, and both return an untyped ActionResponse that reports only success or failure.
    /// </summary>
    public interface IAutomationProgressManager : Ellano.Platform.Managers.IManager
    {

        /// <summary>
        /// Updates the status details withing the specified workflow if and only if the 
        /// datasource is source view of the form datasource
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<ActionResponse> UpdateWorkFlowStatusAsync(ActionRequest request,long WorkFlowId, int StatusId);

        /// <summary>
        /// Updates the status details withing the specified app, dashboard and report 
        /// based on the values of the group - RecordStatus
        /// datasource.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<ActionResponse> UpdateStatusAsync(ActionRequest request,string AppGroups, string DashBoardGroups, string ReportGroups, int StatusId);
    }
}
