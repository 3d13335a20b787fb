/*
 * Represents one row of the ellanointegrations_integrationproviders table as an IEntity<long>
 * keyed by integrationproviderid, holding a service name, unique id, controller class name and
 * numeric API type.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Entities
{
    internal class IntegrationProviderEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public string ServiceName { get; set; }

        public string UniqueId { get; set; }
        public string ControllerClass { get; set; }
        public Int32 ApiType { get; set; }


        public string __TableName { get { return "ellanointegrations_integrationproviders"; } }
        public string __PkColumn { get { return "integrationproviderid"; } }
    }
}
