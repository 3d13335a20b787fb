/*
 * Holds one rule condition, a property name compared through an operator id against a from and to
 * value. It is read from ellanoautomation_ruleconditions with no joins and sorted by rule id.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Infos
{

    public class RuleCondition : BaseInfo, IInfo
    {
        public long RuleConditionId { get; set; }
        public long RuleId { get; set; }
        public string? PropertyName { get; set; }
        public long OperatorId { get; set; }
        public string? FromValue { get; set; }
        public string? ToValue { get; set; }
        public bool IsAny { get; set; }
        public long RuleActionId { get; set; }

        public enum Property
        {
            RuleConditionId,
            RuleId,
            PropertyId,
            OperatorId,
            FromValue,
            ToValue,
            IsAny,
            RuleActionId
        }

        public string __TableName { get { return "ellanoautomation_ruleconditions"; } }

        public override Select GetQuery()
        {
            return new Select(__TableName);
        }

        public SortList GetDefaultSort()
        {
            SortList orderby = new SortList();
            orderby.Add(new Sort("ruleid", SortOrder.Ascending));
            return orderby;
        }

        /// <summary>
        /// Formats OperatorId as a decimal string and parses it back as an ExpOp, so OperatorId 3
        /// yields the ExpOp whose value is 3. Enum.Parse accepts numbers that name no member, and
        /// throws OverflowException when the value exceeds the enum's underlying type.
        /// </summary>
        public ExpOp getOperator()
        {
            return (ExpOp)Enum.Parse(typeof(ExpOp), this.OperatorId.ToString());
        }
    }
}
