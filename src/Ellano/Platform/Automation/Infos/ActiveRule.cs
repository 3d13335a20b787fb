using System;

using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Infos
{
    /// <summary>
    /// Data object for one active rule instance, joined to its rule for the rule's name, scheduler
    /// and date range.
    /// </summary>
    public class ActiveRule : BaseInfo, IInfo
    {

        public enum Property
        {
            ActiveRuleId,
            RuleId,
            RefId,
            RefGuId,
            NextScheduleDate,
            StatusId,
            LastUpdatedDate,
            FormValue,
            ToValue

        }		// end enum Property

        public Int64 ActiveRuleId { get; set; }

        public Int64 RuleId { get; set; }

        public Int64 RefId { get; set; }

        public string RefGuId { get; set; }

        public DateTime NextScheduleDate { get; set; }

        /// <summary>
        /// This property and the others below up to AuditId, apart from RuleName, SchedulerId,
        /// StartDate and EndDate, are not among the columns GetQuery selects.
        /// </summary>
        public String OldValue { get; set; }

        public String NewValue { get; set; }

        public String RuleName { get; set; }

        public Int64 RuleProviderId { get; set; }

        public Int64 ActiveRuleActionId { get; set; }

        public Int64 RuleActionId { get; set; }

        public Int64 ActiveEventLogId { get; set; }

        public Int64 RuleEventId { get; set; }

        public Int64 EventId { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public Int64 SchedulerId { get; set; }

        public string AuthenticationToken { get; set; }

        public int EventTypeId { get; set; }

        public Int64 AuthUserId { get; set; }

        public string AuthEllanoId { get; set; }

        public string AuditId { get; set; }



        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="ActiveRule"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="ActiveRule"/> table name</returns>
        public string __TableName
        {
            get
            {
                return "ellanoautomation_activerules";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="ActiveRule"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {
            // createddate is read from ellanoautomation_rules, not from the active rule row, so
            // it holds the rule's creation date.
            string[] cols = new string[] {
				"ellanoautomation_activerules.activeruleid",
				"ellanoautomation_activerules.ruleid",
				"ellanoautomation_activerules.nextscheduledate",
				"ellanoautomation_activerules.statusid",
				"ellanoautomation_activerules.versionguid",
				"ellanoautomation_activerules.tenantid",
				"ellanoautomation_activerules.createdby",
                "ellanoautomation_activerules.refid",
                "ellanoautomation_activerules.refguid",
				"ellanoautomation_rules.rulename",
                "ellanoautomation_rules.schedulerid",
                "ellanoautomation_rules.startdate",
                "ellanoautomation_rules.enddate",
                "ellanoautomation_rules.createddate"
            };

            // The inner join drops any active rule whose ruleid has no matching rule row.
            return new Select(" ellanoautomation_activerules")
                .Columns(cols)

                .InnerJoin("ellanoautomation_rules", Exp.EqColumns("ellanoautomation_activerules.ruleid", "ellanoautomation_rules.ruleid"))

                ;
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="ActiveRule"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="ActiveRule"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            // Lowest active rule id first.
            SortList defaultSort = new SortList();
            defaultSort.Add(new Ellano.Data.Sorting.Sort("ActiveRuleId", SortOrder.Ascending));
            return defaultSort;
        }
        #endregion

    }
}
