using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using System;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;
using System.Threading.Tasks;

namespace Ellano.Platform.Automation.Requests;

	/// <Summary>
	/// Eventlog Request Class
	/// </Summary>	
	public  class Eventlog : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name EventLogId of Type System.Int64
		/// </summary>
			
		public System.Int64 EventLogId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name UserId of Type System.Int64
		/// </summary>		
		public System.Int64 UserId { get; set; }
		/// <summary>
		/// Getter and Setter for Property Name CommentId of Type System.Int64
		/// </summary>		
		public System.Int64 CommentId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventId of Type System.Int64
		/// </summary>		
		public System.Int64 EventId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventName of Type System.String
		/// </summary>		
		public System.String EventName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventLogStatus of Type EventLogStatus
		/// </summary>		
		public EventLogStatus EventLogStatus { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name Notes of Type System.String
		/// </summary>		
		public System.String Notes { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name IconColor of Type System.String
		/// </summary>		
		public System.String IconColor { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name OldValue of Type System.String
		/// </summary>		
		public System.String OldValue { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name NewValue of Type System.String
		/// </summary>		
		public System.String NewValue { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RefId of Type System.Int64
		/// </summary>		
		public System.Int64 RefId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RefGuId of Type System.String
		/// </summary>		
		public System.String RefGuId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name Keys of Type System.String
		/// </summary>		
		public System.String Keys { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name UpdatedColumnName of Type System.String
		/// </summary>		
		public System.String UpdatedColumnName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name DocTypeId of Type System.Int64
		/// </summary>		
		public System.Int64 DocTypeId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleActionId of Type System.Int64
		/// </summary>		
		public System.Int64 RuleActionId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ParentUserId of Type System.Int64
		/// </summary>		
		public System.Int64 ParentUserId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventType of Type EventType
		/// </summary>		
		public EventType EventType { get; set; }

		/// <summary>
		/// Carried alongside the log fields; Validate and ValidateAsync never read it, so an empty
		/// token does not fail validation here.
		/// </summary>
		public String AuthenticationToken { get; set; }

        /// <summary>
        /// Like AuthenticationToken, this value is not checked by either validation method.
        /// </summary>
        public string AuthEllanoId {  get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{
			// RefGuId is the only field checked. Null, empty and the literal "0" are all rejected
			// with the same message, so a caller cannot tell which case failed.
			if (String.IsNullOrEmpty(RefGuId))
				return ActionResponse.CreateErrorResponse("Error", "RefGuId is required");
			else if (RefGuId == "0")
				return ActionResponse.CreateErrorResponse("Error", "RefGuId is required");
			// Every other field, including EventLogId, EventId and UserId, may be zero or null and
			// still pass.
			return ActionResponse.CreateSuccessResponse("Success");
		}

		/// <summary>
		/// Mirrors Validate step for step; a change to one check should be copied to the other so
		/// sync and async callers agree.
		/// </summary>
		public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
		{
			// The "0" check compares strings exactly, so " 0" or "00" pass as valid references.
			if (String.IsNullOrEmpty(RefGuId))
				return ActionResponse.CreateErrorResponse("Error", "RefGuId is required");
			else if (RefGuId == "0")
				return ActionResponse.CreateErrorResponse("Error", "RefGuId is required");
			// Completes synchronously; the async signature only satisfies the base override.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
