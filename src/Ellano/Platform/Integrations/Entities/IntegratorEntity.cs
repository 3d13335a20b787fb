/*
 * Represents one row of the ellanointegrations_integrators table, keyed by IntegratorId,
 * describing an integrator with its type, name, optional auth token, next schedule date, series
 * and owning user. The class is marked AuditAttribute(false).
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Entities
{
    [AuditAttribute(false)]
    internal class IntegratorEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public int IntegratorType { get; set; }
        public string IntegratorName { get; set; }
        public string UniqueId { get; set; }
        /// <summary>
        /// Several provider ids are kept together in one string rather than as one numeric key.
        /// </summary>
        public string ProviderIds { get; set; }
        public string? AuthToken { get; set; }
        public DateTime NextScheduleDate { get; set; }
        /// <summary>
        /// Holds a true/false flag even though its name ends in Id.
        /// </summary>
        public bool IntegratorstatusId { get; set; }
        public int IntegratorReferenceId { get; set; }
        public string Description { get; set; }
        public string Code { get; set; }
        public long SeriesId { get; set; }
        public long UserId { get; set; }
        public bool IsUser { get; set; }

        public string __TableName { get { return "ellanointegrations_integrators"; } }
        public string __PkColumn { get { return "IntegratorId"; } }
    }
}
