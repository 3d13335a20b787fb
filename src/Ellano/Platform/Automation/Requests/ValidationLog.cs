using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using System;
using System.Collections.Generic;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;
using System.Runtime.CompilerServices;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// ValidationLog Request Class
	/// </Summary>	
	public  class ValidationLog : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name ValidationLogId of Type System.Int64
		/// </summary>
			
		public System.Int64 ValidationLogId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ErrorMessage of Type System.String
		/// </summary>		
		public System.String ErrorMessage { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name OldObject of Type System.String
		/// </summary>		
		public System.String OldObject { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name NewObject of Type System.String
		/// </summary>		
		public System.String NewObject { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ApiLogId of Type System.Int64
		/// </summary>		
		public System.Int64 ApiLogId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name CreatedDate of Type System.DateTime
		/// </summary>		
		public System.DateTime CreatedDate { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name TenantId of Type System.Int64
		/// </summary>		
		public System.Int64 TenantId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name AddlInfo of Type System.String
		/// </summary>		
		public System.String AddlInfo { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ErrorColumn of Type System.String
		/// </summary>		
		public System.String ErrorColumn { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventType of Type System.String
		/// </summary>		
		public System.String EventType { get; set; }

		/// <summary>
		/// Getter and Setter for Property Name RefNo of Type System.String
		/// </summary>		
        public System.String RefNo { get; set; }
		
		/// <summary>
		/// Always returns null whatever the object or type argument, so callers must handle a null
		/// list rather than an empty one.
		/// </summary>
		public List<Eventlog> GetEvents<T>(ActionRequest request, T oldObject)
		{			
			return null;
		}
		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{			
			// Validation always succeeds; ErrorMessage, TenantId and CreatedDate are not required
			// by this method.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
