using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;
using System;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;
using System.Threading.Tasks;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// ExecuteAction Request Class
	/// </Summary>	
	public  class ExecuteAction : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name ExecuteActionId of Type System.String
		/// </summary>
			
		public System.String ExecuteActionId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleActionId of Type System.Int64
		/// </summary>		
		public System.Int64 RuleActionId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ExecuteStatusId of Type System.Int32
		/// </summary>		
		public System.Int32 ExecuteStatusId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name StartDate of Type System.DateTime
		/// </summary>		
		public System.DateTime StartDate { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EndDate of Type System.DateTime
		/// </summary>		
		public System.DateTime EndDate { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ActionTypeName of Type System.String
		/// </summary>		
		public System.String ActionTypeName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ReminderCount of Type System.Int64
		/// </summary>		
		public System.Int64 ReminderCount { get; set; }
		/// <summary>
		/// DataCount and FilterDataCount are both unchecked; PageIndex and PageRows may be zero.
		/// </summary>
		public System.Int64 DataCount { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name FilterDataCount of Type System.Int64
		/// </summary>		
		public System.Int64 FilterDataCount { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name PageIndex of Type System.Int32
		/// </summary>		
		public System.Int32 PageIndex { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name PageRows of Type System.Int32
		/// </summary>		
		public System.Int32 PageRows { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ZeroActions of Type System.Boolean
		/// </summary>		
		public System.Boolean ZeroActions { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RefGuId of Type System.String
		/// </summary>		
		public System.String RefGuId { get; set; }

        /// <summary>
        /// Static event, so subscribers are shared by every ExecuteAction and live for the process.
        /// A handler that is never removed stays attached.
        /// </summary>
        public static event OnExecutedActionHandler OnExecutedAction;
		/// <summary>
		/// Sync handler signature; the request and the action object are passed through unchanged.
		/// </summary>
		public delegate void OnExecutedActionHandler(ActionRequest request, ExecuteAction obj);
		/// <summary>
		/// Separate async event. Execute_Action does not raise it, and Execute_ActionAsync does not
		/// raise the sync one.
		/// </summary>
		public static event OnExecutedActionHandlerAsync OnExecutedActionAsync;
        /// <summary>
        /// Handlers return Task so the caller can await them.
        /// </summary>
        public delegate Task OnExecutedActionHandlerAsync(ActionRequest request, ExecuteAction obj);
		/// <summary>
		/// Raises only the sync event. With no subscribers it does nothing, and an exception from a
		/// handler propagates to the caller.
		/// </summary>
		public static void Execute_Action(ActionRequest request, ExecuteAction obj)
		{
			// The null check avoids a NullReferenceException when nothing is subscribed. The field
			// is read twice, so an unsubscribe in between on another thread is not guarded
			// against.
			if (OnExecutedAction != null)
				OnExecutedAction(request, obj);
		}
		/// <summary>
		/// With several async subscribers, each handler is invoked and its Task awaited in turn.
		/// </summary>
		public static async Task Execute_ActionAsync(ActionRequest request, ExecuteAction obj)
		{
			// With no subscribers, the method completes immediately.
			var handlers = OnExecutedActionAsync;
			if (handlers != null)
				foreach (OnExecutedActionHandlerAsync handler in handlers.GetInvocationList())
					await handler(request, obj);
		}
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{
			// Unused placeholder; the return values come from the factory calls.
			ActionResponse response = new ActionResponse();			
			// Only RuleActionId must be non-zero; ExecuteActionId may be null.
			if (RuleActionId == 0)
				return response = ActionResponse.CreateErrorResponse("Error", "Please select any ExecuteAction");			
			// Reached for any non-zero RuleActionId.
			return ActionResponse.CreateSuccessResponse("Success");
		}

		/// <summary>
		/// Async twin of Validate with the same rule.
		/// </summary>
		public async override System.Threading.Tasks.Task<ActionResponse> ValidateAsync(ActionRequest request)
		{
			ActionResponse result = new ActionResponse();			
			// Keep this in step with the sync check.
			if (RuleActionId == 0)
				return result = ActionResponse.CreateErrorResponse("Error", "Please select any ExecuteAction");			
			// Completes without awaiting anything.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
