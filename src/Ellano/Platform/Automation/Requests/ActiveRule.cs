using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Data;
using System;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Providers;
using Ellano.Dependency;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// ActiveRule Request Class
	/// </Summary>	
	public  class ActiveRule : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name ActiveRuleId of Type System.Int64
		/// </summary>
			
		public System.Int64 ActiveRuleId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleId of Type System.Int64
		/// </summary>		
		public System.Int64 RuleId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RefId of Type System.Int64
		/// </summary>		
		public System.Int64 RefId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RefGuId of Type System.String
		/// </summary>		
		public System.String RefGuId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name NextScheduleDate of Type System.DateTime
		/// </summary>		
		public System.DateTime NextScheduleDate { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name Status of Type ActiveRuleStatus
		/// </summary>		
		public ActiveRuleStatus Status { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name LastUpdatedDate of Type System.DateTime
		/// </summary>		
		public System.DateTime LastUpdatedDate { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{			
			// Always succeeds; RuleId of zero and a default NextScheduleDate (DateTime.MinValue)
			// are both accepted.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
