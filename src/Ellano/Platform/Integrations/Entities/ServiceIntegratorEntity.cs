/*
 * Represents one row of the ellanointegrations_serviceintegrators table, keyed by
 * ServiceIntegratorId, pairing a service id with an integrator id for a user, with a time
 * interval, update and to-date flags, display text and sync dates.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Entities
{
    [AuditAttribute(false)]
    internal class ServiceIntegratorEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public long ServiceId { get; set; }
        public long IntegratorId { get; set; }
        public long UserId { get; set; }
        public int TimeInterval { get; set; }
        public bool IsUpdate { get; set; }
        public bool IsTodate { get; set; }
        public string DisplayText { get; set; }
        public DateTime LastSyncDate { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so a newly created instance holds DateTime.MinValue here rather
        /// than null.
        /// </summary>
        public DateTime ToDate { get; set; }


        public string __TableName { get { return "ellanointegrations_serviceintegrators"; } }
        public string __PkColumn { get { return "ServiceIntegratorId"; } }
    }
}
