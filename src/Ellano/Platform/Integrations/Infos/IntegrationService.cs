/*
 * Groups one service, its service settings, provider settings, data API and service integrator
 * into a single serializable object; it holds no query, loading or sort logic of its own.
 */
using System.Collections.Generic;
using System;
using System.Dynamic;
using Ellano.Platform.DataSources.Infos;

namespace Ellano.Platform.Integrations.Infos
{
    [Serializable]
    public class IntegrationService
    {
        public long ServiceIntegratorId { get; set; }
        public Service ServiceInfo { get; set; }
        public List<ServiceSetting> ServiceSettings { get; set; }

        public List<ProviderSetting> ProviderSettings { get; set; }

        public DataApi DataApiInfo { get; set; }

        public ServiceIntegrator ServiceIntegratorInfo { get; set; }
    }
}
