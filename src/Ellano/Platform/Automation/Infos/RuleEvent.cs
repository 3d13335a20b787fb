/*
 * Describes the link between a rule and an event and builds the select that loads it. GetQuery
 * starts at ellanoautomation_ruleevents and inner-joins the event and rule tables. This adds the
 * rule name and the event's name, type id and system name to each row. GetDefaultSort orders rows
 * by rule event id ascending.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Infos
{
    public class RuleEvent : BaseInfo, IInfo
    {
        public long RuleEventId { get; set; }
        public long RuleId { get; set; }
        public long EventId { get; set; }
        public string? EventName { get; set; }

        public string RuleName { get; set; }
        public string? SystemName { get; set; }
		
		public string EventColumnName { get; set; }
        /// <summary>
        /// No eventtype column is selected; the query supplies only eventtypeid, which matches
        /// EventTypeId.
        /// </summary>
        public EventType EventType { get; set; }
        public long EventTypeId { get; set; }
        public long RuleActionId { get; set; }
        public long EventGroupId { get; set; }

        /// <summary>
        /// Includes FromValue and ToValue, which this class does not declare.
        /// </summary>
        public enum Property
        {
            RuleEventId,
            RuleId,
            EventId,
            FromValue,
            ToValue,
            EventColumnName,
            RuleActionId,
            EventGroupId,
        }
						
		/// <summary>
		/// __TableName names a view, but GetQuery builds its select from the base table
		/// ellanoautomation_ruleevents.
		/// </summary>
		public string __TableName { get { return "vw_ellanoautomation_ruleeventsinfo"; } }
        public override Select GetQuery() 
        {
            var columns = new[] {
                "ellanoautomation_ruleevents.ruleeventid",
                "ellanoautomation_ruleevents.ruleid",
                "ellanoautomation_ruleevents.eventid",
                "ellanoautomation_ruleevents.ruleactionid",
                "ellanoautomation_rules.rulename",
                "ellanoautomation_events.eventname",
                "ellanoautomation_events.eventtypeid",
                "ellanoautomation_events.systemname",
                "ellanoautomation_ruleevents.eventgroupid",
                "ellanoautomation_ruleevents.eventcolumnname"
            };
			
			// Both joins are inner, so a rule event whose eventid or ruleid has no matching row is
			// left out of the results entirely.
			return new Select("ellanoautomation_ruleevents")
			.Columns(columns)
			.InnerJoin("ellanoautomation_events", Exp.EqColumns("ellanoautomation_ruleevents.eventid", "ellanoautomation_events.eventid"))
			.InnerJoin("ellanoautomation_rules", Exp.EqColumns("ellanoautomation_ruleevents.ruleid", " ellanoautomation_rules.ruleid"));

		}

        public SortList GetDefaultSort()
        {

			SortList orderby = new SortList();
			orderby.Add(new Sort("RuleEventId", Ellano.Data.Enums.SortOrder.Ascending));					
			return orderby;
        }
    }
}
