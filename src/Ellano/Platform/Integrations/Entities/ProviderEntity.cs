/*
 * Represents one row of the ellanointegrations_providers table, keyed by ProviderId, naming a
 * provider with its integrator type, reference source, installed app id and an SSL switch.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Entities
{
    [AuditAttribute(false)]
    internal class ProviderEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public Int64 IntegratorType { get; set; }
        public string ProviderName { get; set; }
        public string UniqueId { get; set; }
        public Int64 RefSourceId { get; set; }
        public Int64 InstalledAppId { get; set; }
        public bool EnableSSL { get; set; }


        public string __TableName { get { return "ellanointegrations_providers"; } }
        public string __PkColumn { get { return "ProviderId"; } }
    }
}
