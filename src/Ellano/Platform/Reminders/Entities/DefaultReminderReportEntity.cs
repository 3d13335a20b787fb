/*
 * Maps a row of EllanoCommunications_DefaultReminderReports that links a user to a report, with
 * IsDefault marking that link as the default; auditing is turned off for this entity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Reminders.Entities
{
    [Table("EllanoCommunications_DefaultReminderReports")]
    [Audit(false)]
    class DefaultReminderReportEntity : BaseEntity, IEntity<long>, IEntity
    {
        /// <summary>
        /// Stored in the DefaultReportId column and filled by the database identity, so the
        /// database assigns it on insert.
        /// </summary>
        [Column("DefaultReportId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public long UserId { get; set; }
        public long ReportId { get; set; }
        public bool IsDefault { get; set; }
        /// <summary>
        /// These names repeat the Column and Table attributes and must be changed together with
        /// them.
        /// </summary>
        public string __PkColumn => "DefaultReportId";
        public string __TableName => "EllanoCommunications_DefaultReminderReports";


        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
