/*
 * Bundles one rule id with lists of rules, rule events, rule actions and rule conditions under a
 * single rule type, so they can be handled as one request.
 */
using System.Collections.Generic;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Requests
{
    public class EventGroup : BaseRequest, IRequest
    {
        public long EventGroupId { get; set; }
        public long RuleId {get; set;}
        public List<Rule> RuleData { get; set; }
        public List<RuleEvent> RuleEventData { get; set; }
        public List<RuleAction> RuleActionData { get; set; }
        public List<RuleCondition> RuleConditionData { get; set; }
        public RuleType RuleType { get; set; }
        /// <summary>
        /// Always succeeds; RuleId and the lists are not examined, and the lists may be null.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
