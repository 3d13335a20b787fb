using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using System;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// SecondaryLog Request Class
	/// </Summary>	
	public  class SecondaryLog : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name LogRelationId of Type System.Int64
		/// </summary>
			
		public System.Int64 LogRelationId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name InstalledAppId of Type System.Int64
		/// </summary>		
		public System.Int64 InstalledAppId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name DocTypeId of Type System.Int64
		/// </summary>		
		public System.Int64 DocTypeId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name DocPropertyId of Type System.Int64
		/// </summary>		
		public System.Int64 DocPropertyId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RelationDocTypeId of Type System.Int64
		/// </summary>		
		public System.Int64 RelationDocTypeId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RelationDocPropertyId of Type System.Int64
		/// </summary>		
		public System.Int64 RelationDocPropertyId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name IsPriority of Type System.Boolean
		/// </summary>		
		public System.Boolean IsPriority { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{			
			// Accepts any combination of ids, including all zero; nothing links DocTypeId to
			// RelationDocTypeId here.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
