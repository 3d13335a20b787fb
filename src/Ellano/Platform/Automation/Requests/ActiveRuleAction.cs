using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Data;
using System;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// ActiveRuleAction Request Class
	/// </Summary>	
	public  class ActiveRuleAction : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name ActiveRuleActionId of Type System.Int64
		/// </summary>
			
		public System.Int64 ActiveRuleActionId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleActionId of Type System.Int64
		/// </summary>		
		public System.Int64 RuleActionId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RefId of Type System.String
		/// </summary>		
		public System.String RefId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name Status of Type RowStatus
		/// </summary>		
		public RowStatus Status { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{			
			// Always succeeds. RefId is a string here, unlike the Int64 RefId on ActiveRule, and
			// is not checked.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
