using Ellano.Platform.Data;
using System;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;
using System.Text.Json;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// EventNote Request Class
	/// </Summary>	
	public  class EventNote : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name EventNoteId of Type System.Int64
		/// </summary>
			
		public System.Int64 EventNoteId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventId of Type System.Int64
		/// </summary>		
		public System.Int64 EventId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name CultureId of Type System.Int64
		/// </summary>		
		public System.Int64 CultureId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name TemplateText of Type System.String
		/// </summary>		
		public System.String TemplateText { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{			
			// No field is checked, so an EventNote with zero EventId or null TemplateText passes.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
