/*
 * Represents one row of the ellanointegrations_settings table, keyed by SettingId, storing a value
 * for a service setting.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Entities
{
    [AuditAttribute(false)]
    internal class SettingEntity: BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public Int64 ServiceSettingId { get; set; }
        public string SettingValue { get; set; }
        /// <summary>
        /// Together with ServiceSettingId this ties the value to one service-integrator pairing
        /// rather than to the service alone.
        /// </summary>
        public Int64 ServiceIntegratorId { get; set; }


        public string __TableName { get { return "ellanointegrations_settings"; } }
        public string __PkColumn { get { return "SettingId"; } }
    }
}
