/*
 * Provider-side model of an integration provider: its key, integrator type, name and status, its
 * settings and services, the source it feeds, and the owning app's key.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Enums;
using Ellano.Platform.Keys;
using System;

using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Providers
{
    [Serializable]
    public class Provider : BaseProvider
    {
        public UniqueKey UniqueId { get;set;}
        public IntegratorType IntegratorType { get; set; }

        public String ProviderName { get; set; }

        public List<Setting> ProviderSettings { get; set; }

        public List<Service> Services { get; set; }

        public Source Source { get; set; }

        public RowStatus providerStatus { get; set; }

        public UniqueKey AppUniqueId { get; set; }

    }
}
