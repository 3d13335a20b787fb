/*
 * Describes one automation rule and builds the query that loads it with its status name, provider,
 * doc type name, scheduling user and action count. GetQuery starts at ellanoautomation_rules and
 * left-joins the lookup tables plus the rule events and rule actions. It then groups by the
 * selected rule columns, so the fan-out of those two joins collapses to one row per rule. The
 * action count comes from a correlated subquery rather than from the grouped join. The Property
 * enum lists filterable names, and GetDefaultSort orders by last edit.
 */
using System;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Automation.Enums;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Ellano.Platform.Automation.Infos
{
    public class Rule : BaseInfo, IInfo
    {
        #region Properties

        public long RuleId { get; set; }
        public string RuleName { get; set; }
        public string Notes { get; set; }
        public int SchedulerId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string SqlWhere { get; set; }
        public string SqlWhereJson { get; set; }
        /// <summary>
        /// Iterations and ExecutedCount are nullable, so a null column value maps to null rather
        /// than 0.
        /// </summary>
        public int? Iterations { get; set; }
        public int? ExecutedCount { get; set; }
        /// <summary>
        /// NextScheduleDate is nullable for the same reason.
        /// </summary>
        public DateTime? NextScheduleDate { get; set; }
        public int RuleTypeId { get; set; }
        public Guid ProviderVersionGuid { get; set; }
        public string ProviderClass { get; set; }
        public string SystemName { get; set; }
        public int RuleCount { get; set; }
        /// <summary>
        /// ActionCount is filled from the actioncount subquery, which counts the ruleactions rows
        /// whose ruleid equals this rule's id.
        /// </summary>
        public int ActionCount { get; set; }
        public RuleType RuleType { get; set; }
        public string SchedulerTypeName { get; set; }
        public string EndDateString { get; set; }
        public string StartDateString { get; set; }
		public string RuleFlow { get; set; }

        #region Provider properties
        /// <summary>
        /// RuleProviderName comes from the provider join. The doc type name selected in GetQuery
        /// follows the provider's doctypeid, so a rule without a matching provider has both of them
        /// null.
        /// </summary>
        public long RuleProviderId { get; set; }
        public string RuleProviderName { get; set; }
		/// <summary>
		/// AutomationModeId is read from the rule row, not from the provider, although it sits
		/// among the provider properties.
		/// </summary>
		public int AutomationModeId { get; set; }
        /// <summary>
        /// IdentityUserId is left-joined to ellanocmn_users.userid. UserName and ScheduleUserEmail
        /// (the latter from the aliased emailaddress column) are null when no user matches.
        /// </summary>
        public long IdentityUserId { get; set; }
        public string UserName { get; set; }
        public string ScheduleUserEmail { get; set; }
        /// <summary>
        /// ProviderInstalledAppId is the provider row's installedappid, selected under the
        /// providerinstalledappid alias so the name matches this property.
        /// </summary>
        public long ProviderInstalledAppId { get; set; }
        #endregion
        #endregion
        #region IInfo
        public string __TableName
        {
            get { return "vw_ellanoautomation_rulesinfo"; }
        }
        /// <summary>
        /// Several members, such as CreatedDate, TenantId and StatusId, are columns selected by
        /// GetQuery rather than properties declared above.
        /// </summary>
        public enum Property
        {
            RuleId,
            RuleName,
            RuleProviderId,
            Notes,
            SchedulerId,
            CreatedDate,
            TenantId,
            GroupName,
            DocTypeId,
            ProviderInstalledAppId,
            StatusId
        }
        /// <summary>
        /// Each rule comes back as one row with provider, status, doc type and scheduling-user
        /// details attached. All joins are left joins, so a rule with no provider, status or user
        /// is still returned, with those fields null.
        /// </summary>
        public override Select GetQuery()
        {
            // For example, a rule with 2 rule events and 3 rule actions produces 2 × 3 = 6 joined
            // rows. Grouping by the rule's columns and the two joined ruleid columns, which are
            // equal across those 6 rows, folds them into 1 row. The subquery still reports
            // actioncount 3 because it counts independently of the joins, and a rule with no
            // actions gets 0 from count over no rows. A new plain column added here generally has
            // to be added to the GroupBy list too.
            string[] columns = new string[] {"ellanoautomation_rules.ruleid", "ellanoautomation_rules.rulename", "ellanoautomation_rules.notes", "ellanoautomation_rules.schedulerid", 
                            "ellanoautomation_rules.ruletypeid", "ellanoautomation_rules.startdate", "ellanoautomation_rules.enddate", "ellanoautomation_rules.tenantid", "ellanoautomation_rules.sqlwhere", 
                            "ellanoautomation_rules.sqlwherejson", "ellanoautomation_rules.iterations", "ellanoautomation_rules.executedcount", "ellanoautomation_rules.automationmodeid", "ellanoautomation_rules.nextscheduledate",
                            "ellanoautomation_rules.versionguid","ellanoautomation_rules.statusid", "ellanoautomation_rules.createddate", "ellanoautomation_rules.createdby", 
                            "ellanoautomation_rules.lastupdateddate", "ellanoautomation_rules.lastupdatedby", "ellanoautomation_rules.latid", "ellanoautomation_rules.lngid", "ellanoautomation_rules.sourceid", 
                            "ellanoautomation_rules.ownerid", "ellanoautomation_rules.remoteid", "ellano_status.statusname", "ellanoautomation_rules.ruleflow", 
                            "ellanoforms_doctypes.doctypename", "ellanoautomation_rules.ruleid AS pk_id", "ellanoautomation_rules.ruleproviderid", "ellanoautomation_ruleproviders.ruleprovidername",
                            "ellanoautomation_rules.identityuserid" ,"ellanoautomation_ruleproviders.installedappid as providerinstalledappid","(SELECT count(ellanoautomation_ruleactions.ruleid) AS ruleid FROM ellanoautomation_ruleactions WHERE ellanoautomation_ruleactions.ruleid = ellanoautomation_rules.ruleid) AS actioncount",
                            "ellanocmn_users.username" 
                            , "ellanocmn_users.emailaddress as scheduleuseremail"};

            // The table string carries a leading space. ruleevents_1 and ruleactions_1 are joined
            // only to take part in the GROUP BY and select none of their columns. The grouping
            // folds the rows those joins fan out back to one row per rule.
            return new Select(" ellanoautomation_rules").Columns(columns)                                                   
                .LeftOuterJoin("ellano_status", Exp.EqColumns("ellanoautomation_rules.statusid", "ellano_status.statusid"))
                .LeftOuterJoin("ellanoautomation_ruleproviders", Exp.EqColumns("ellanoautomation_rules.ruleproviderid", "ellanoautomation_ruleproviders.ruleproviderid"))
                .LeftOuterJoin("ellanoforms_doctypes", Exp.EqColumns("ellanoautomation_ruleproviders.doctypeid", "ellanoforms_doctypes.doctypeid"))
                .LeftOuterJoin("ellanoautomation_ruleevents ellanoautomation_ruleevents_1", Exp.EqColumns("ellanoautomation_rules.ruleid", "ellanoautomation_ruleevents_1.ruleid"))
                .LeftOuterJoin("ellanoautomation_ruleactions ellanoautomation_ruleactions_1", Exp.EqColumns("ellanoautomation_rules.ruleid", "ellanoautomation_ruleactions_1.ruleid"))
                .LeftOuterJoin("ellanocmn_users", Exp.EqColumns("ellanoautomation_rules.identityuserid", "ellanocmn_users.userid")).GroupBy(new string[] { "ellanoautomation_rules.ruleid", "ellanoautomation_rules.rulename", "ellanoautomation_rules.notes","ellanoautomation_rules.schedulerid", 
                            "ellanoautomation_rules.startdate", "ellanoautomation_rules.enddate", "ellanoautomation_rules.tenantid",  "ellanoautomation_rules.sqlwhere",
                            "ellanoautomation_rules.iterations", "ellanoautomation_rules.executedcount", "ellanoautomation_rules.nextscheduledate", 
                            "ellanoautomation_rules.versionguid", "ellanoautomation_rules.statusid", "ellanoautomation_rules.statusid", "ellanoautomation_rules.createddate", "ellanoautomation_rules.createdby", 
                            "ellanoautomation_rules.lastupdateddate", "ellanoautomation_rules.lastupdatedby", "ellanoautomation_rules.latid", "ellanoautomation_rules.lngid", 
                            "ellanoautomation_rules.sourceid", "ellanoautomation_rules.ownerid", 
                            "ellanoautomation_rules.remoteid", "ellano_status.statusname", "ellanoautomation_rules.ruleflow",
                            "ellanoforms_doctypes.doctypename", "ellanoautomation_ruleactions_1.ruleid", "ellanoautomation_ruleevents_1.ruleid",
                            "ellanoautomation_rules.ruleproviderid", "ellanoautomation_ruleproviders.ruleprovidername", "ellanoautomation_ruleproviders.installedappid"
                            , "ellanocmn_users.username","ellanocmn_users.emailaddress"});
        }
        /// <summary>
        /// Most recently edited rules come first.
        /// </summary>
        public new SortList GetDefaultSort()
        {
            var sorts = new SortList();
            // The mixed-case LastUpdatedDate matches EventTemplateKey, while EventTemplate and
            // EventTemplateNote use the lowercase lastupdateddate. The column is both selected and
            // grouped, so it is available for ordering.
            sorts.Add(new Sort("LastUpdatedDate", SortOrder.Desc));
            return sorts;
        }
        #endregion
    }
}
