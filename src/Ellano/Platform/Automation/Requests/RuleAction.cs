using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Data;
using System;
using System.Collections.Generic;
using Ellano.Dependency;
using System.Threading.Tasks;
using System.Dynamic;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// RuleAction Request Class
	/// </Summary>	
	public  class RuleAction : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name RuleActionId of Type System.Int64
		/// </summary>
			
		public System.Int64 RuleActionId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleId of Type System.Int64
		/// </summary>		
		public System.Int64 RuleId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ActionId of Type System.Int64
		/// </summary>		
		public System.Int64 ActionId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name Users of Type System.String
		/// </summary>		
		public System.String Users { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name SecondaryUsers of Type System.String
		/// </summary>		
		public System.String SecondaryUsers { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name SqlWhere of Type System.String
		/// </summary>		
		public System.String SqlWhere { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name SqlWhereJson of Type System.String
		/// </summary>		
		public System.String SqlWhereJson { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleActionName of Type System.String
		/// </summary>		
		public System.String RuleActionName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name String1 of Type System.String
		/// </summary>		
		public string String1 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name String2 of Type System.String
		/// </summary>		
		public string String2 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name String3 of Type System.String
		/// </summary>		
		public string String3 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name String4 of Type System.Int64
		/// </summary>		
		public System.Int64 String4 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name String5 of Type System.String
		/// </summary>		
		public string String5 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name String6 of Type System.String
		/// </summary>		
		public string String6 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name String7 of Type System.Boolean
		/// </summary>		
		public System.Boolean String7 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name BString1 of Type System.String
		/// </summary>		
		public System.String BString1 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name BString2 of Type System.String
		/// </summary>		
		public System.String BString2 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name BString3 of Type System.String
		/// </summary>		
		public System.String BString3 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name BString4 of Type System.String
		/// </summary>		
		public System.String BString4 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name BString5 of Type System.String
		/// </summary>		
		public System.String BString5 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name BString6 of Type System.String
		/// </summary>		
		public System.String BString6 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name BString7 of Type System.String
		/// </summary>		
		public System.String BString7 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name BString8 of Type System.String
		/// </summary>		
		public System.String BString8 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name BString9 of Type System.String
		/// </summary>		
		public System.String BString9 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name BString10 of Type System.String
		/// </summary>		
		public System.String BString10 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name BString11 of Type System.String
		/// </summary>		
		public System.String BString11 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name BString12 of Type System.String
		/// </summary>		
		public System.String BString12 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name BString13 of Type System.String
		/// </summary>		
		public System.String BString13 { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name MaxResTime of Type System.Int32
		/// </summary>		
		public System.Int32 MaxResTime { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name GroupName of Type System.String
		/// </summary>		
		public System.String GroupName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name StatusId of Type System.Int32
		/// </summary>		
		public System.Int32 StatusId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ApproveStageId of Type System.Int64
		/// </summary>		
		public System.Int64 ApproveStageId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RejectStageId of Type System.Int64
		/// </summary>		
		public System.Int64 RejectStageId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name IsFollowerRequired of Type System.Boolean
		/// </summary>		
		public System.Boolean IsFollowerRequired { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ResultActionId of Type System.Int64
		/// </summary>		
		public System.Int64 ResultActionId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name DelayTime of Type System.Int32
		/// </summary>		
		public System.Int32 DelayTime { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ParentActionId of Type System.Int64
		/// </summary>		
		public System.Int64 ParentActionId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ParentActionName of Type System.String
		/// </summary>		
		public System.String ParentActionName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name AutoApproved of Type System.Boolean
		/// </summary>		
		public System.Boolean AutoApproved { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ActionConditionData of Type RuleCondition
		/// </summary>		
		public List<RuleCondition> ActionConditionData { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ResultActionName of Type System.String
		/// </summary>		
		public System.String ResultActionName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventGroupId of Type System.Int64
		/// </summary>		
		public System.Int64 EventGroupId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RecipientsData of Type ExpandoObject
		/// </summary>		
		public ExpandoObject RecipientsData { get; set; }
		
		private System.Int64 _RuleEventId;
		/// <summary>
		/// Getter and Setter for Property Name RuleEventId of Type System.Int64
		/// </summary>
		public System.Int64 RuleEventId { get { return _RuleEventId; } set { _RuleEventId = value; } }

		/// <summary>
		/// Getter and Setter for Property Name ExternalReportId of Type System.Int64
		/// </summary>		
		public System.Int64 ExternalReportId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ExternalReportColumnId of Type System.Int64
		/// </summary>		
		public System.Int64 ExternalReportColumnId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ProviderColumnId of Type System.Int64
		/// </summary>		
		public System.Int64 ProviderColumnId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name IsParent of Type System.Boolean
		/// </summary>		
		public System.Boolean IsParent { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name FromStage of Type System.Int64
		/// </summary>		
		public System.Int64 FromStage { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ToStage of Type System.Int64
		/// </summary>		
		public System.Int64 ToStage { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name NotificationGroupId of Type System.Int64
		/// </summary>		
		public System.Int64 NotificationGroupId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ExternalRecipients of Type System.String
		/// </summary>		
		public System.String ExternalRecipients { get; set; }

        /// <summary>
        /// No sync Validate is defined in this class, so duplicate checks only happen on the async
        /// path.
        /// </summary>
        public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            // Errors accumulate so that a missing name and a duplicate are reported together.
            List<string> errors = new List<string>();
            // Whitespace-only names are not rejected.
            if (string.IsNullOrEmpty(RuleActionName))
                errors.Add("Action Name is required");

            // Runs even when RuleActionName is empty, querying with that value.
            SelectRequest srequest = SelectRequest.FromRequest(request);
            IRuleManager _ruleManager = DependencyConfig.Resolve<IRuleManager>();
            // The lookup is scoped by RuleId, so the same action name may exist under different
            // rules.
            SelectResponse<Ellano.Platform.Automation.Infos.RuleAction> ruleactioninfo =   await _ruleManager.GetRuleActionAsync(srequest, RuleId, RuleActionName);
            // Only new actions (RuleActionId 0) are checked. Renaming an existing action onto a
            // taken name within the same rule is not caught here.
            if (RuleActionId == 0)
            {
                // Any returned match counts as a duplicate; unlike Rule, the name is not
                // re-compared.
                if (ruleactioninfo.Result != null)
                {
                    errors.Add("Action Name  already exists");
                }
            }

            
            // Example: a new action with a name already used in its rule yields one error, "Action
            // Name  already exists".
            ActionResponse result;
            // Success only when no error was collected.
            if (errors.Count == 0)
                result = ActionResponse.CreateSuccessResponse("Success");
            else
                result = ActionResponse.CreateErrorResponse("Error", errors);
            return result;
        }
	}
}
