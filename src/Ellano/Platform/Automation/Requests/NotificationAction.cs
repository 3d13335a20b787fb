using Ellano.Platform.Data;
using System;
using System.Reflection;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;
using Ellano.Platform.Automation.Enums;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// NotificationAction Request Class
	/// </Summary>	
	public  class NotificationAction : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name ActionId of Type System.Int64
		/// </summary>
			
		public System.Int64 ActionId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ActionName of Type System.String
		/// </summary>		
		public System.String ActionName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ActionType of Type AccessType
		/// </summary>		
		public AccessType ActionType { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name AssemblyName of Type System.String
		/// </summary>		
		public System.String AssemblyName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ConfigUrl of Type System.String
		/// </summary>		
		public System.String ConfigUrl { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RequireUserSelection of Type System.Boolean
		/// </summary>		
		public System.Boolean RequireUserSelection { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ParentId of Type System.Int32
		/// </summary>		
		public System.Int32 ParentId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name SystemName of Type System.String
		/// </summary>		
		public System.String SystemName { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{
			// Overwritten or unused; only the factory result is returned.
			ActionResponse response = new ActionResponse();			
			// ActionId is the only required field; ActionName, AssemblyName and ConfigUrl may be
			// empty.
			if (ActionId == 0)
				return response = ActionResponse.CreateErrorResponse("Error", "Please select any Action");			
			// Reached for any non-zero ActionId.
			return ActionResponse.CreateSuccessResponse("Success");
		}

		/// <summary>
		/// Same rule as Validate, completed synchronously.
		/// </summary>
		public async override System.Threading.Tasks.Task<ActionResponse> ValidateAsync(ActionRequest request)
		{
			ActionResponse result = new ActionResponse();			
			// Keep this identical to the sync check.
			if (ActionId == 0)
				return result = ActionResponse.CreateErrorResponse("Error", "Please select any Action");			
			// The async success path matches the sync one.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
