/*
 * Maps a row of the tenant event reminders table to settable properties and exposes its table name
 * and key column as fixed strings.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Reminders.Entities
{
    public class TenantReminderEntity : BaseEntity, IEntity<string>
    {
        public string __Id { get; set; }
        public string TenantReminderId { get; set; }
        public long AssignedTenantId { get; set; }
        public DateTime LastExecutedDate { get; set; }
        public int ReminderStatusId { get; set; }
        public int ServiceId { get; set; }

        public string __TableName => "ellanocommon_tenanteventreminders";

        /// <summary>
        /// The key column names the TenantReminderId property, not __Id.
        /// </summary>
        public string __PkColumn => "TenantReminderId";
    }
}
