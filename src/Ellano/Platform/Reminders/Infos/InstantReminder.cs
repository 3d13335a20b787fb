/*
 * Holds an instant reminder row: a subject and body, a linked action and report, an optional
 * execution date, a scheduled flag, a user list and five spare string fields. GetQuery reads it
 * from ellanocommunications_instantreminders joined to the actions and stages tables. Those joins
 * supply ActionName and StageName. By default rows sort by CreatedDate ascending.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;

using Ellano.Platform.Data;
using Info = Ellano.Platform.Reminders.Infos.InstantReminder;
using Entity = Ellano.Platform.Reminders.Entities.InstantReminderEntity;


namespace Ellano.Platform.Reminders.Infos
{
    public class InstantReminder : BaseInfo, IInfo
    {
        /// <summary>
        /// Not every property has an entry here; Users, the five String fields, IsDuplicate and
        /// ExternalReportId, among others, have none.
        /// </summary>
        public enum Property
        {
            InstantReminderId,
            Body,
            Subject,
            ActionId,
            ExecutionDate,
            IsScheduled,
            ReportId,
            ReminderStatus,
            RefGuid,
            StageName
        }

        public long InstantReminderId { get; set; }
        public string Body { get; set; }
        public string Subject { get; set; }
        public long ActionId { get; set; }
        public string ActionName { get; set; }
        /// <summary>
        /// Nullable, so a reminder can have no execution date; a plain DateTime would read as
        /// DateTime.MinValue when unset.
        /// </summary>
        public DateTime? ExecutionDate { get; set; }
        public long ReportId { get; set; }
        public int ReminderStatus { get; set; }
        public bool IsScheduled { get; set; }
        public string Users { get; set; }
        public string String1 { get; set; }
        public string String2 { get; set; }
        public string String3 { get; set; }
        public string String4 { get; set; }
        public string String5 { get; set; }
        public bool IsDuplicate { get; set; }
        public string RefGuid { get; set; }
        public long InstalledAppId { get; set; }
		public string StageName { get; set; }
        public long ExternalReportId { get; set; }

        public string __TableName
        {
            get { return "EllanoCommunications_InstantReminders"; }
        }

        public override Select GetQuery()
        {
            // Twenty-two columns: twenty from the instant reminders table, then stagename from
            // ellano_stages and actionname from ellanoautomation_actions. stageid is read so the
            // stage join has its key, though the class exposes only StageName.
            var columns = new[]
            {
                "ellanocommunications_instantreminders.instantreminderid",
                "ellanocommunications_instantreminders.subject",
                "ellanocommunications_instantreminders.body",
                "ellanocommunications_instantreminders.actionid",
                "ellanocommunications_instantreminders.executiondate",
                "ellanocommunications_instantreminders.reportid",
                "ellanocommunications_instantreminders.reminderstatus",
                "ellanocommunications_instantreminders.isscheduled",
                "ellanocommunications_instantreminders.users",
                "ellanocommunications_instantreminders.string1",
                "ellanocommunications_instantreminders.string2",
                "ellanocommunications_instantreminders.string3",
                "ellanocommunications_instantreminders.string4",
                "ellanocommunications_instantreminders.string5",
                "ellanocommunications_instantreminders.isduplicate",
                "ellanocommunications_instantreminders.refguid",
                "ellanocommunications_instantreminders.installedappid",
                "ellanocommunications_instantreminders.stageid",
                "ellanocommunications_instantreminders.createddate",
                "ellanocommunications_instantreminders.externalreportid",
                "ellano_stages.stagename",
                 "ellanoautomation_actions.actionname",
			};

            // Both joins are inner joins. A reminder whose actionid has no row in
            // ellanoautomation_actions, or whose stageid has no row in ellano_stages, is left out
            // of the result entirely.
            return new Select("ellanocommunications_instantreminders")
                .Columns(columns)
                .InnerJoin("ellanoautomation_actions", Exp.EqColumns("ellanoautomation_actions.actionid", "ellanocommunications_instantreminders.actionid"))
                .InnerJoin("ellano_stages", Exp.EqColumns("ellano_stages.stageid", "ellanocommunications_instantreminders.stageid"));
        }

        /// <summary>
        /// The default order is CreatedDate ascending; createddate is among the selected columns,
        /// so the sort has a column to use.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var list = new SortList();
            list.Add(new Sort("CreatedDate", SortOrder.Ascending));
            return list;
        }


    }
}
