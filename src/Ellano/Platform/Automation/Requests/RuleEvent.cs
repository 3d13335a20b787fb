using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;
using System;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// RuleEvent Request Class
	/// </Summary>	
	public  class RuleEvent : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name RuleEventId of Type System.Int64
		/// </summary>
			
		public System.Int64 RuleEventId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleId of Type System.Int64
		/// </summary>		
		public System.Int64 RuleId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventId of Type System.Int64
		/// </summary>		
		public System.Int64 EventId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventName of Type System.String
		/// </summary>		
		public System.String EventName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventColumnName of Type System.String
		/// </summary>		
		public System.String EventColumnName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventType of Type EventType
		/// </summary>		
		public EventType EventType { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleType of Type RuleType
		/// </summary>		
		public RuleType RuleType { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleActionId of Type System.Int64
		/// </summary>		
		public System.Int64 RuleActionId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventTypeId of Type System.Int64
		/// </summary>		
		public System.Int64 EventTypeId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventGroupId of Type System.Int64
		/// </summary>		
		public System.Int64 EventGroupId { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{
			// Unused placeholder; the factory result is returned instead.
			ActionResponse response = new ActionResponse();			
			// EventId is the only required field; RuleId of zero is allowed.
			if (EventId == 0)
				return response = ActionResponse.CreateErrorResponse("Error", "Please select any event");			
			// Reached for any non-zero EventId.
			return ActionResponse.CreateSuccessResponse("Success");
		}

		/// <summary>
		/// Async twin of Validate with the same rule.
		/// </summary>
		public async override System.Threading.Tasks.Task<ActionResponse> ValidateAsync(ActionRequest request)
		{
			ActionResponse result = new ActionResponse();			
			// Keep this in step with the sync check.
			if (EventId == 0)
				return result = ActionResponse.CreateErrorResponse("Error", "Please select any event");			
			// Completes without awaiting anything.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
