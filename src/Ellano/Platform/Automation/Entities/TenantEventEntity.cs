/*
 * Maps one ellanocommon_tenantevents row, keyed by the string column TenantEventId. It records an
 * assigned tenant id, when the event was last executed, an audit status and a service id.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
    public class TenantEventEntity : BaseEntity,IEntity<string>
    {
        public string __Id { get; set; }
        public string TenantEventId { get; set; }
        public long AssignedTenantId { get; set; }
        public DateTime LastExecutedDate { get; set; }
        public int AuditStatusId { get; set; }
        public int ServiceId { get; set; }

        public string __TableName
        {
            get { return "ellanocommon_tenantevents"; }
        }

        public string __PkColumn
        {
            get { return "TenantEventId"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
