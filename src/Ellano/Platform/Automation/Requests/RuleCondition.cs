using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using System;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;
using System.Threading.Tasks;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// RuleCondition Request Class
	/// </Summary>	
	public  class RuleCondition : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name RuleConditionId of Type System.Int64
		/// </summary>
			
		public System.Int64 RuleConditionId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleId of Type System.Int64
		/// </summary>		
		public System.Int64 RuleId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name PropertyName of Type System.String
		/// </summary>		
		public System.String PropertyName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name OperatorType of Type ExpOp
		/// </summary>		
		public ExpOp OperatorType { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name FromValue of Type System.String
		/// </summary>		
		public System.String FromValue { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ToValue of Type System.String
		/// </summary>		
		public System.String ToValue { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name IsAny of Type System.Boolean
		/// </summary>		
		public System.Boolean IsAny { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleActionId of Type System.Int64
		/// </summary>		
		public System.Int64 RuleActionId { get; set; }

		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{
			// Placeholder, replaced or unused on every path.
			ActionResponse response = new ActionResponse();			
			// Checks are ordered, and the first failure wins: PropertyName, then RuleId, then
			// FromValue, so only one message is ever returned.
			if (PropertyName == "" || PropertyName == null)
				return response = ActionResponse.CreateErrorResponse("Error", "required fields are not provided");
			else if (RuleId == 0)
				return response = ActionResponse.CreateErrorResponse("Error", "RuleId is going to zero");
			else if (FromValue == "")
				return response = ActionResponse.CreateErrorResponse("Error", "From value is required");
			else
				return ActionResponse.CreateSuccessResponse("Success");
		}

		/// <summary>
		/// Same ordered checks as Validate; keep the two in step.
		/// </summary>
		public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
		{
			// Unused placeholder, as in the sync path.
			ActionResponse result = new ActionResponse();
			// A null FromValue passes the later check; only an empty string is rejected, and
			// ToValue is never checked.
			if (PropertyName == "" || PropertyName == null)
				return result = ActionResponse.CreateErrorResponse("Error", "required fields are not provided");
			else if (RuleId == 0)
				return result = ActionResponse.CreateErrorResponse("Error", "RuleId is going to zero");
			else if (FromValue == "")
				return result = ActionResponse.CreateErrorResponse("Error", "From value is required");
			else
				return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
