/*
 * Maps a row of EllanoCommunications_ReminderFilters: a column name and its values, tied to an
 * instant reminder and a report. Auditing is turned off for this entity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Reminders.Entities
{
    [Table("EllanoCommunications_ReminderFilters")]
    [Audit(false)]
    class ReminderFilterEntity : BaseEntity, IEntity<long>, IEntity
    {
        /// <summary>
        /// Stored in the ReminderFilterId column and filled by the database identity.
        /// </summary>
        [Column("ReminderFilterId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public string ColumnName { get; set; }
        /// <summary>
        /// One string, so several values share a single column.
        /// </summary>
        public string ColumnValues { get; set; }
        public long InstantReminderId { get; set; }
        public long ReportId { get; set; }
        /// <summary>
        /// These names repeat the Column and Table attributes and must be changed together with
        /// them.
        /// </summary>
        public string __PkColumn => "ReminderFilterId";
        public string __TableName => "EllanoCommunications_ReminderFilters";

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
