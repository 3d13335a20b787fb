using Ellano.Platform.Data;
using System;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// EventTemplateNote Request Class
	/// </Summary>	
	public  class EventTemplateNote : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name TemplateNoteId of Type System.Int64
		/// </summary>
			
		public System.Int64 TemplateNoteId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name TemplateId of Type System.Int64
		/// </summary>		
		public System.Int64 TemplateId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name NotesText of Type System.String
		/// </summary>		
		public System.String NotesText { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name LanguageId of Type System.Int32
		/// </summary>		
		public System.Int32 LanguageId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name IsSystemGenerated of Type System.Boolean
		/// </summary>		
		public System.Boolean IsSystemGenerated { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{			
			// Always succeeds; LanguageId of zero is accepted.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
