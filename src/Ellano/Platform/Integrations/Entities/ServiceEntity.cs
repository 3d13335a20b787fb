/*
 * Represents one row of the ellanointegrations_services table, keyed by ServiceId, describing a
 * service under a provider: its name, code, URL, method and service type codes, and flags for
 * custom JSON, logging and pagination.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Entities
{
    [AuditAttribute(false)]
    internal class ServiceEntity: BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public Int64 ProviderId { get; set; }
        /// <summary>
        /// Unlike the other ids this is a nullable string, so a service can be stored with no
        /// parent.
        /// </summary>
        public string? ParentServiceId { get; set; }
        public string ServiceName { get; set; }
        public string ServiceCode { get; set; }
        public string UniqueId { get; set; }
        public Int64 DataApiId { get; set; }
        public Int32 MethodTypeId { get; set; }
        public Int32 ServiceTypeId { get; set; }
        /// <summary>
        /// Refers to another service by its numeric id.
        /// </summary>
        public Int64 ResponseServiceId { get; set; }
        public bool IsCustomJson { get; set; }
        public string Url { get; set; }
        public Int64 IntegrationProviderId { get; set; }
        public bool EnableLog { get; set; }
        public bool IsPagination { get; set; }
        /// <summary>
        /// Kept beside IsPagination as a plain number; nothing in these entities sets or advances
        /// it.
        /// </summary>
        public Int32 PageIndex { get; set; }

        public string __TableName { get { return "ellanointegrations_services"; } }
        public string __PkColumn { get { return "ServiceId"; } }
    }
}
