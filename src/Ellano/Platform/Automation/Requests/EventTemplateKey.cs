using Ellano.Platform.Data;
using System;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;
using System.Text.Json;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// EventTemplateKey Request Class
	/// </Summary>	
	public  class EventTemplateKey : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name TemplateKeyId of Type System.Int64
		/// </summary>
			
		public System.Int64 TemplateKeyId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name TemplateId of Type System.Int64
		/// </summary>		
		public System.Int64 TemplateId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name KeyName of Type System.String
		/// </summary>		
		public System.String KeyName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ReportId of Type System.Int64
		/// </summary>		
		public System.Int64 ReportId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name DocpropertyId of Type System.Int64
		/// </summary>		
		public System.Int64 DocpropertyId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ReportColumnId of Type System.Int64
		/// </summary>		
		public System.Int64 ReportColumnId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ResultColumnId of Type System.Int64
		/// </summary>		
		public System.Int64 ResultColumnId { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{			
			// Always succeeds; TemplateId of zero or a null KeyName is accepted.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
