using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Data;
using System;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// NotificationGroup Request Class
	/// </Summary>	
	public  class NotificationGroup : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name NotificationGroupId of Type System.Int64
		/// </summary>
			
		public System.Int64 NotificationGroupId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name NotificationGroupName of Type System.String
		/// </summary>		
		public System.String NotificationGroupName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name Index of Type System.Int32
		/// </summary>		
		public System.Int32 Index { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{
			// Returns null rather than a response, so callers of Validate must handle null instead
			// of reading a success or error result.
			return null;
		}
	}
}
