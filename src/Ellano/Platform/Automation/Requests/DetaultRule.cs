using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Data;
using System;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// DetaultRule Request Class
	/// </Summary>	
	public  class DetaultRule : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name RuleId of Type System.Int64
		/// </summary>
			
		public System.Int64 RuleId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleProviderId of Type System.Int64
		/// </summary>		
		public System.Int64 RuleProviderId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name SchedulerId of Type System.Int32
		/// </summary>		
		public System.Int32 SchedulerId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleType of Type RuleType
		/// </summary>		
		public RuleType RuleType { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleName of Type System.String
		/// </summary>		
		public System.String RuleName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name StartDate of Type System.DateTime
		/// </summary>		
		public System.DateTime StartDate { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EndDate of Type System.String
		/// </summary>		
		public System.String EndDate { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name Iterations of Type System.Int32
		/// </summary>		
		public System.Int32 Iterations { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ExecutedCount of Type System.Int32
		/// </summary>		
		public System.Int32 ExecutedCount { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name Notes of Type System.String
		/// </summary>		
		public System.String Notes { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name NextScheduleDate of Type System.DateTime
		/// </summary>		
		public System.DateTime NextScheduleDate { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{			
			// Always succeeds. Unlike Rule, EndDate here is a string, so no date check applies,
			// and Iterations versus ExecutedCount is not compared.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
