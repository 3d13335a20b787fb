using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Data;
using System;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;
using System.Threading.Tasks;

namespace Ellano.Platform.Automation.Requests;

	/// <Summary>
	/// Audit Request Class
	/// </Summary>	
	public  class Audit : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name sharedCommentId of Type System.Int64
		/// </summary>
			
		public System.Int64 sharedCommentId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name Comments of Type System.String
		/// </summary>		
		public System.String Comments { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ContactId of Type System.Int64
		/// </summary>		
		public System.Int64 ContactId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name VersionGuid of Type System.String
		/// </summary>		
		public System.String VersionGuid { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name CommentUrl of Type System.String
		/// </summary>		
		public System.String CommentUrl { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{

			// Zero is the only value rejected; negative ids and empty Comments pass.
			if (sharedCommentId == 0)
				return ActionResponse.CreateErrorResponse("Error", "Please select any sharedComment");
            // VersionGuid, ContactId and CommentUrl are not required for success.
            return ActionResponse.CreateSuccessResponse("Success");
        }

		/// <summary>
		/// Same single check as Validate; keep both in step.
		/// </summary>
		public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
		{
			// Runs without awaiting anything, so it completes synchronously.
			if (sharedCommentId == 0)
				return ActionResponse.CreateErrorResponse("Error", "Please select any sharedComment");

            // Success here means only that sharedCommentId is non-zero.
            return ActionResponse.CreateSuccessResponse("Success");
        }
	}
