/*
 * Carries a provider's settings list with its request timeout, certificate validation and SSL
 * flags, keyed by integrator provider id.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Infos
{
    public class ApiProvider
    {
        public List<ProviderSetting> ProviderSettings { get; set; }

        public int RequestTimeOut { get; set; }

        public bool RemoteCertificateValidation { get; set; }

        public bool IsSslRequired { get; set; }
        public long IntegratorProviderId { get; set; }

    }
}
