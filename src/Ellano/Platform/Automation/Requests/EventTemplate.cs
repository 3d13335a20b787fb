using Ellano.Platform.Data;
using System;
using System.Collections.Generic;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;
using System.Text.Json;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// EventTemplate Request Class
	/// </Summary>	
	public  class EventTemplate : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name TemplateId of Type System.Int64
		/// </summary>
			
		public System.Int64 TemplateId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventId of Type System.Int64
		/// </summary>		
		public System.Int64 EventId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventAliasName of Type System.String
		/// </summary>		
		public System.String EventAliasName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name AutoCompleteObject of Type System.String
		/// </summary>		
		public System.String AutoCompleteObject { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventTempKeys of Type EventTemplateKey
		/// </summary>		
		public List<EventTemplateKey> EventTempKeys { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventTempNotes of Type EventTemplateNote
		/// </summary>		
		public List<EventTemplateNote> EventTempNotes { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{			
			// Always succeeds. The EventTempKeys and EventTempNotes lists are neither null-checked
			// nor validated item by item here.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
