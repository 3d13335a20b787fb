using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Data;
using System;
using System.Collections.Generic;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Providers;
using Ellano.Dependency;
using System.Threading.Tasks;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// Rule Request Class
	/// </Summary>	
	public  class Rule : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name RuleId of Type System.Int64
		/// </summary>
			
		public System.Int64 RuleId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleProviderId of Type System.Int64
		/// </summary>		
		public System.Int64 RuleProviderId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name SchedulerId of Type System.Int32
		/// </summary>		
		public System.Int32 SchedulerId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleType of Type RuleType
		/// </summary>		
		public RuleType RuleType { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleName of Type System.String
		/// </summary>		
		public System.String RuleName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name StartDate of Type System.DateTime
		/// </summary>		
		public System.DateTime StartDate { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EndDate of Type System.DateTime
		/// </summary>		
        public System.DateTime? EndDate { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name SqlWhereJson of Type System.String
		/// </summary>		
		public System.String SqlWhereJson { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name SqlWhere of Type System.String
		/// </summary>		
		public System.String SqlWhere { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name Iterations of Type System.Int32
		/// </summary>		
		public System.Int32 Iterations { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name Notes of Type System.String
		/// </summary>		
		public System.String Notes { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleFlow of Type System.String
		/// </summary>		
		public System.String RuleFlow { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name EventGroupData of Type EventGroup
		/// </summary>		
		public List<EventGroup> EventGroupData { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RuleConditionData of Type RuleCondition
		/// </summary>		
		public List<RuleCondition> RuleConditionData { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name AutomationModeId of Type System.Int32
		/// </summary>		
		public System.Int32 AutomationModeId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name IdentityUserId of Type System.Int64
		/// </summary>		
		public System.Int64 IdentityUserId { get; set; }

		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{
			// The sync path returns null and performs none of the checks in ValidateAsync, so only
			// the async path enforces name rules.
			return null;
		}

		public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            // Name errors are collected into a list and reported together, but the start-date
            // failure below returns at once and drops any errors gathered so far.
            List<string> errors = new List<string>();
            // Null and empty names are rejected, but whitespace-only names pass.
            if (string.IsNullOrEmpty(RuleName))
                errors.Add("Rule Name is required");

            // The date check is skipped for SchedulerId 0 and 1 and applies to every other value.
            if (SchedulerId != 0 && SchedulerId != 1)
            {
                // StartDate is a non-nullable DateTime, so this comparison is always true and the
                // inner check always runs.
                if (StartDate != null)
                {
                    // Only the default value DateTime.MinValue fails here, meaning an unset
                    // StartDate. Any real date passes, and StartDate is not compared with EndDate.
                    if (Convert.ToDateTime(StartDate) <= DateTime.MinValue)
                    {
                        return ActionResponse.CreateErrorResponse("Error", "please enter start date greater then end date");
                    }
                }
            }
            // The lookup below runs even when RuleName is empty, so that case queries with an
            // empty or null name.
            SelectRequest srequest = SelectRequest.FromRequest(request);
            IRuleManager _ruleManager = DependencyConfig.Resolve<IRuleManager>();
            // Looks up an existing rule by the submitted name under the caller's request context.
            SelectResponse<Ellano.Platform.Automation.Infos.Rule> ruleinfo = await _ruleManager.GetRuleAsync(srequest, RuleName);
            // The duplicate check applies only to new rules (RuleId 0). An update may rename a
            // rule to a name already in use without an error here.
            if (RuleId == 0)
            {
                // A null Result means no rule with that name was found.
                if (ruleinfo.Result != null)
                {
                    // The comparison is exact, so a case-different match from the lookup is not
                    // treated as a duplicate.
                    if (ruleinfo.Result.RuleName == RuleName)
                    {
                        errors.Add("Rule Name already exists");
                    }
                }
            }

            // Example: an empty name on a new rule adds one error, and the response carries that
            // single message.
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
