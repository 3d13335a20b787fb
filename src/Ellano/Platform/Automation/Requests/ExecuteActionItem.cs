using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;
using System;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// ExecuteActionItem Request Class
	/// </Summary>	
	public  class ExecuteActionItem : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name ExecutedActionItmeId of Type System.String
		/// </summary>
			
		public System.String ExecutedActionItmeId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ExecutedActionId of Type System.String
		/// </summary>		
		public System.String ExecutedActionId { get; set; }
		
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
		/// Getter and Setter for Property Name RuleActionId of Type System.Int64
		/// </summary>		
		public System.Int64 RuleActionId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ActionName of Type System.String
		/// </summary>		
		public System.String ActionName { get; set; }
		/// <summary>
		/// DataCount and FilterDataCount are independent; nothing here requires the filtered count
		/// to be no greater than the total.
		/// </summary>
		public System.Int64 DataCount { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name FilterDataCount of Type System.Int64
		/// </summary>		
		public System.Int64 FilterDataCount { get; set; }
		
		/// <summary>
		/// ItemResponse and ExecutedRow are free text with no validation.
		/// </summary>
		public System.String ItemResponse { get; set; }
		
		public System.String ExecutedRow { get; set; }
		
		/// <summary>
		/// RefGuId is optional here, unlike in Eventlog, where it is required.
		/// </summary>
		public System.String RefGuId { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{
			// This instance is overwritten or discarded on every path; only the returned factory
			// response matters.
			ActionResponse response = new ActionResponse();			
			// RuleActionId is the only required field; the string ids and dates are not checked.
			if (RuleActionId == 0)
				return response = ActionResponse.CreateErrorResponse("Error", "Please select any ExecuteAction");			
			// Reached whenever RuleActionId is non-zero, including negative values.
			return ActionResponse.CreateSuccessResponse("Success");
		}

		/// <summary>
		/// Same rule as Validate, returned synchronously inside a task.
		/// </summary>
		public async override System.Threading.Tasks.Task<ActionResponse> ValidateAsync(ActionRequest request)
		{
			ActionResponse result = new ActionResponse();
			
			// Keep this check identical to the sync one so both entry points accept the same
			// input.
			if (RuleActionId == 0)
				return result = ActionResponse.CreateErrorResponse("Error", "Please select any ExecuteAction");
			
			// The async success path matches the sync one.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
