/*
 * Represents one row of the ellanointegrations_providersettings table, keyed by ProviderSettingId,
 * holding a named setting value for a provider along with type, subtype and index numbers.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Entities
{
    [AuditAttribute(false)]
    internal class ProviderSettingEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public string UniqueId { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
        /// <summary>
        /// A numeric type code stored beside SettingValue; what each of its values means is not
        /// defined in these entities.
        /// </summary>
        public Int32 EncryptDecryptTypeId { get; set; }
        /// <summary>
        /// Holds a provider key by value, the same column name that keys ProviderEntity.
        /// </summary>
        public Int64 ProviderId { get; set; }
        public Int32 SettingTypeId { get; set; }
        public bool IsInput { get; set; }
        public Int32 SettingSubTypeId { get; set; }
        public Int32 Index { get; set; }

        public string __TableName { get { return "ellanointegrations_providersettings"; } }
        public string __PkColumn { get { return "ProviderSettingId"; } }
    }
}
