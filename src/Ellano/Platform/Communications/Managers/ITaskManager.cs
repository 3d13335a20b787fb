using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Communications.Infos;
using Ellano.Platform.Communications.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Communications.Managers
{
    /// <summary>
    /// Specifies the TaskManager Interface
    /// </summary>
    public  interface ITaskManager : IManager
	{
		/// <summary>
		/// Gets the Task by the specified id
		/// </summary>
		/// <param name="request">The request</param>
		/// <param name="TaskId">The TaskId</param>
		/// <returns>Returns the Task</returns>
		Task<SelectResponse<Infos.Task>> GetTaskAsync(SelectRequest request, long TaskId);

		/// <summary>
		/// Saves the Task
		/// </summary>
		/// <param name="request">The request</param>
		/// <param name="obj">The obj</param>
		/// <returns>Returns the Task</returns>
		Task<ActionResponse<Infos.Task>> SaveTaskAsync(ActionRequest request, Requests.Task obj);

		/// <summary>
		/// Gets tasks of given ExecutionActionId
		/// </summary>
		/// <param name="request">The request</param>
		/// <param name="ExecutionActionId"></param>
		/// <returns></returns>
		Task<SelectResponse<List<Infos.Task>>> GetTasksByExecutionActionIdAsync(SelectRequest request, string ExecutionActionId);

		/// <summary>
		/// Gets list of task with given RefId
		/// </summary>
		/// <param name="request"></param>
		/// <param name="RefId"></param>
		/// <returns></returns>
		Task<SelectResponse<List<Infos.Task>>> GetTasksAsync(SelectRequest request, string RefId);

		/// <summary>
		/// Task List through RefGuid
		/// </summary>
		/// <param name="request"></param>
		/// <param name="RefGuid"></param>
		/// <returns></returns>
		Task<SelectResponse<List<Infos.Task>>> GetTasksByRefGuidAsync(SelectRequest request, string RefGuid);

		/// <summary>
		/// Task By RefGuid
		/// </summary>
		/// <param name="request"></param>
		/// <param name="refguId"></param>
		/// <param name="ruleactionid"></param>
		/// <returns></returns>
		Task<SelectResponse<Infos.Task>> GetLatestTaskAsync(SelectRequest request, string refguId, long ruleactionid);
	}
}
