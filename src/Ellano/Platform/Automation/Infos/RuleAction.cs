/*
 * Describes one rule action row of the automation module and builds the select that loads it.
 * GetQuery starts at ellanoautomation_ruleactions and joins the action, rule, rule provider, rule
 * event and notification group tables. Each loaded row therefore carries the action name, rule
 * provider id, installed app id, event id and notification group name next to the action's own
 * columns. GetDefaultSort supplies ascending rule action id order, and the Property enum names a
 * subset of the fields.
 */
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Infos
{
    public class RuleAction : BaseInfo, IInfo
    {
        public RuleAction()
        {
        }

        public long RuleActionId { get; set; }
        public long RuleId { get; set; }
        public long ActionId { get; set; }
        public string? AddlDetails { get; set; }
        /// <summary>
        /// The String and BString slots map to columns of the same lowercase names; String4 is
        /// declared long and String7 bool, unlike the other string slots.
        /// </summary>
        public string? String1 { get; set; }
        public string? String2 { get; set; }
        public string? String3 { get; set; }
        public long String4 { get; set; }
        public string? String5 { get; set; }
        public string? String6 { get; set; }
        public bool String7 { get; set; }
        public string? BString1 { get; set; }
        public string? BString2 { get; set; }
        public string? BString3 { get; set; }
        public string? BString4 { get; set; }
        public string? BString5 { get; set; }
        public string? BString6 { get; set; }
        public string? BString7 { get; set; }
        public string? BString8 { get; set; }
        public string? BString9 { get; set; }
        public string? BString10 { get; set; }
        public string? BString11 { get; set; }
        public string? BString12 { get; set; }
        public string? BString13 { get; set; }
        public string? SqlWhere { get; set; }
        public string? SqlWhereJson { get; set; }
        public string? RuleActionName { get; set; }

        public string? Users { get; set; }
        public string? SecondaryUsers { get; set; }
        public string GroupName { get; set; }

        public string? RecipieSqlWherentStatusId { get; set; }

        public string? ActionName { get; set; }
        public string? RuleName { get; set; }
        /// <summary>
        /// GetQuery selects no column for GroupName, TemplateName, TemplateId, RuleName, the stage
        /// names, RuleProviderSystemName, RuleProviderClass, ExecuteActionId, AutoApprove,
        /// DataListName or RecipientsData, so these keep their defaults unless assigned separately.
        /// </summary>
        public string TemplateName { get; set; }
        public long TemplateId { get; set; }
        public int MaxResTime { get; set; }
        public long RejectStageId { get; set; }
        public long ApproveStageId { get; set; }
        public string? RejectStageName { get; set; }
        public string? ApproveStageName { get; set; }
        /// <summary>
        /// Comes from ellanoautomation_rules.ruleproviderid through the rule join, not from the
        /// rule action row itself.
        /// </summary>
        public long RuleProviderId { get; set; }
        public bool IsFollowerRequired { get; set; }
        public int DelayTime { get; set; }
        public long ResultActionId { get; set; }
        public long ParentActionId { get; set; }

        public string? ParentActionName { get; set; }
        public string RuleProviderSystemName { get; set; }
        public string? RuleProviderClass { get; set; }
        public int ExecuteStatusId { get; set; }
        public string ExecuteActionId { get; set; }
        public bool ExecutionStatus { get; set; }
        public bool AutoApprove { get; set; }
        public string DataListName { get; set; }
        public string ResultActionName { get; set; }
        public ActionRecipient RecipientsData { get; set; }

        public long EventGroupId { get; set; }
        public long RuleEventId { get; set; }
        /// <summary>
        /// Filled from the COALESCE in GetQuery, so it reads 0 rather than null when the action's
        /// ruleeventid matches no rule event.
        /// </summary>
        public long EventId { get; set; }
        public long ExternalReportId { get; set; }
        public long ExternalReportColumnId { get; set; }
        public long ProviderColumnId { get; set; }
        public bool IsParent { get; set; }
        public long FromStage { get; set; }
        public long ToStage { get; set; }
        public long NotificationGroupId { get; set; }
        /// <summary>
        /// Null when notificationgroupid matches no group, because the notification group table is
        /// left-joined.
        /// </summary>
        public string? NotificationGroupName { get; set; }
        /// <summary>
        /// Taken from the rule provider reached through the rule, so it is the provider's installed
        /// app rather than a column of the rule action.
        /// </summary>
        public long InstalledAppId { get; set; }


        /// <summary>
        /// Names nineteen fields, including StatusId, which this class does not declare; fields
        /// such as SqlWhere, Users and the later BString slots have no entry.
        /// </summary>
        public enum Property
		{
            RuleActionId,
            RuleId,
            ActionId,
            String1,
            String2,
            String3,
            String4,
            String5,
            BString1,
            RuleActionName,
            StatusId,
            ParentActionId,
            ResultActionId,
            EventGroupId,
            RuleEventId,
            EventId,
            ExecuteStatusId,
            InstalledAppId,
            NotificationGroupId,
		}

		/// <summary>
		/// __TableName names a view, whereas GetQuery selects from ellanoautomation_ruleactions
		/// directly, so a column change may have to be made in both places.
		/// </summary>
		public string __TableName { get { return "vw_ellanoautomation_ruleactionsinfo"; }	}
        public override Select GetQuery()
        {
            // Every column is qualified with its table because the joined tables share names such
            // as actionid, ruleid and ruleproviderid; pk_id repeats ruleactionid under a second
            // name.
            var columns = new[] {
                "ellanoautomation_ruleactions.ruleactionid",
                "ellanoautomation_ruleactions.ruleactionname",
                "ellanoautomation_ruleactions.ruleid",
                "ellanoautomation_ruleactions.actionid",
                "ellanoautomation_ruleactions.string1",
                "ellanoautomation_ruleactions.string2",
                "ellanoautomation_ruleactions.string3",
                "ellanoautomation_ruleactions.string4",
                "ellanoautomation_ruleactions.string5",
                "ellanoautomation_ruleactions.string6",
                "ellanoautomation_ruleactions.string7",
                "ellanoautomation_ruleactions.bstring1",
                "ellanoautomation_ruleactions.bstring2",
                "ellanoautomation_ruleactions.bstring3",
                "ellanoautomation_ruleactions.bstring4",
                "ellanoautomation_ruleactions.bstring5",
                "ellanoautomation_ruleactions.bstring6",
                "ellanoautomation_ruleactions.bstring7",
                "ellanoautomation_ruleactions.bstring8",
                "ellanoautomation_ruleactions.bstring9",
                "ellanoautomation_ruleactions.bstring10",
                "ellanoautomation_ruleactions.bstring11",
                "ellanoautomation_ruleactions.bstring12",
                "ellanoautomation_ruleactions.bstring13",
                "ellanoautomation_ruleactions.fromstage",
                "ellanoautomation_ruleactions.tostage",
                "ellanoautomation_ruleactions.users",
                "ellanoautomation_ruleactions.secondaryusers",
                "ellanoautomation_ruleactions.sqlwhere",
                "ellanoautomation_ruleactions.sqlwherejson",
                "ellanoautomation_ruleactions.maxrestime",
                "ellanoautomation_ruleactions.approvestageid",
                "ellanoautomation_ruleactions.rejectstageid",
                "ellanoautomation_ruleactions.isfollowerrequired",
                "ellanoautomation_ruleactions.delaytime",
                "ellanoautomation_ruleactions.resultactionid",
                "ellanoautomation_ruleactions.parentactionid",
                "ellanoautomation_ruleactions.resultactionname",
                "ellanoautomation_ruleactions.executestatusid",
                "ellanoautomation_ruleactions.versionguid",
                "ellanoautomation_ruleactions.statusid",
                "ellanoautomation_ruleactions.createddate",
                "ellanoautomation_ruleactions.createdby",
                "ellanoautomation_ruleactions.lastupdateddate",
                "ellanoautomation_ruleactions.lastupdatedby",
                "ellanoautomation_ruleactions.latid",
                "ellanoautomation_ruleactions.lngid",
                "ellanoautomation_ruleactions.sourceid",
                "ellanoautomation_ruleactions.ownerid",
                "ellanoautomation_ruleactions.remoteid",
                "ellanoautomation_ruleactions.tenantid",
                "ellanoautomation_ruleactions.ipaddress",
                "ellanoautomation_ruleactions.eventgroupid",
                "ellanoautomation_ruleactions.ruleeventid",
                "ellanoautomation_ruleactions.externalreportid",
                "ellanoautomation_ruleactions.isparent",
                "ellanoautomation_actions.actionname",
                "ellanoautomation_rules.ruleproviderid",
                "ellanoautomation_ruleproviders.installedappid",
                "ellanoautomation_ruleactions.notificationgroupid",
                "ellanoautomation_notificationgroups.notificationgroupname",
                "ellanoautomation_ruleactions.ruleactionid AS pk_id",
                "COALESCE(ellanoautomation_ruleevents.eventid, 0::bigint) AS eventid",
            };

            // The three inner joins drop any rule action whose actionid, ruleid or rule provider
            // has no matching row. The two left joins keep actions that have no rule event or
            // notification group. Example: an action whose notificationgroupid matches no group is
            // still returned, with notificationgroupname null and eventid 0 if it also has no rule
            // event.
            return new Select("ellanoautomation_ruleactions")
            .Columns(columns)
            .InnerJoin("ellanoautomation_actions", Exp.EqColumns("ellanoautomation_ruleactions.actionid", "ellanoautomation_actions.actionid"))
            .InnerJoin("ellanoautomation_rules", Exp.EqColumns("ellanoautomation_ruleactions.ruleid", "ellanoautomation_rules.ruleid"))
            .InnerJoin("ellanoautomation_ruleproviders", Exp.EqColumns("ellanoautomation_rules.ruleproviderid", "ellanoautomation_ruleproviders.ruleproviderid"))
            .LeftOuterJoin("ellanoautomation_ruleevents", Exp.EqColumns("ellanoautomation_ruleevents.ruleeventid", "ellanoautomation_ruleactions.ruleeventid"))
            .LeftOuterJoin("ellanoautomation_notificationgroups", Exp.EqColumns("ellanoautomation_ruleactions.notificationgroupid", "ellanoautomation_notificationgroups.notificationgroupid")
            );
        }

        /// <summary>
        /// Builds a new SortList on each call holding one ascending sort on ruleactionid, so a
        /// caller that adds sorts changes only its own list.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList orderby = new SortList();
            orderby.Add(new Sort("ruleactionid", SortOrder.Ascending));
            return orderby;
        }
    }
}
