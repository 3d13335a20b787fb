/*
 * Represents one row of the ellanointegrations_serviceresponses table, keyed by serviceresponseid,
 * recording a property name and value, a message, status code, duration and index for a service.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Entities
{
    [AuditAttribute(false)]
    internal class ServiceResponseEntity: BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public Int64 ServiceId { get; set; }
        public string PropertyName { get; set; }
        public string PropertyValue { get; set; }
        public string ResponseMessage { get; set; }
        public Int32 ResponseStatusId { get; set; }
        public string UniqueId { get; set; }
        /// <summary>
        /// A second service reference next to ServiceId, with the same name as a field on
        /// ServiceEntity.
        /// </summary>
        public Int64 ResponseServiceId { get; set; }
        public int Duration { get; set; }
        public int Index { get; set; }

        public string __TableName { get { return "ellanointegrations_serviceresponses"; } }
        public string __PkColumn { get { return "serviceresponseid"; } }
    }
}
