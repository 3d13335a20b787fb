/*
 * Represents one row of the ellanointegrations_servicesettings table, keyed by ServiceSettingId,
 * holding a named setting for a service with type and encrypt/decrypt codes, an input flag and an
 * index.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Entities
{
    [AuditAttribute(false)]
    internal class ServiceSettingEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        /// <summary>
        /// Most fields here mirror ProviderSettingEntity, but this one points at a ServiceId
        /// instead of a ProviderId and has no SettingSubTypeId.
        /// </summary>
        public Int64 ServiceId { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
        public Int32 SettingTypeId { get; set; }
        public Int32 EncryptDecryptTypeId { get; set; }
        public bool IsInput { get; set; }
        public string UniqueId { get; set; }
        public Int32 Index { get; set; }

        public string __TableName { get { return "ellanointegrations_servicesettings"; } }
        public string __PkColumn { get { return "ServiceSettingId"; } }
    }
}
