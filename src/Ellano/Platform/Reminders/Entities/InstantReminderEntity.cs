/*
 * Maps a row of EllanoCommunications_InstantReminders, holding a reminder's subject and body, its
 * action, report, stage and app links, an optional execution date, a scheduled flag and a status.
 * Auditing is turned off for this entity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Reminders.Entities
{
    [Table("EllanoCommunications_InstantReminders")]
    [Audit(false)]
    class InstantReminderEntity : BaseEntity, IEntity<long>, IEntity
    {
        /// <summary>
        /// Stored in the InstantReminderId column and filled by the database identity, so the
        /// database assigns it on insert.
        /// </summary>
        [Column("InstantReminderId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public string Body { get; set; }
        public string Subject { get; set; }
        public long ActionId { get; set; }
        /// <summary>
        /// Nullable, so a reminder can be stored with no execution date.
        /// </summary>
        public DateTime? ExecutionDate { get; set; }
        public long ReportId { get; set; }
        public bool IsScheduled { get; set; }
        /// <summary>
        /// The status is kept as a plain int column, not an enum.
        /// </summary>
        public int ReminderStatus { get; set; }
        /// <summary>
        /// Users is a single string column, not a relation, so any list it holds is packed into
        /// text.
        /// </summary>
        public string Users { get; set; }
        /// <summary>
        /// String1 to String5 are untyped text columns whose meaning is not fixed here.
        /// </summary>
        public string String1 { get; set; }
        public string String2 { get; set; }
        public string String3 { get; set; }
        public string String4 { get; set; }
        public string String5 { get; set; }
        public bool IsDuplicate { get; set; }
        public string RefGuid { get; set; }
        public long StageId { get; set; }
        public long InstalledAppId { get; set; }
        public long ExternalReportId { get; set; }
        /// <summary>
        /// These names repeat the Column and Table attributes and must be changed together with
        /// them.
        /// </summary>
        public string __PkColumn => "InstantReminderId";
        public string __TableName => "EllanoCommunications_InstantReminders";

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
