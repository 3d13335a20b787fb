/*
 * Per-service counterpart of the provider settings holder: service settings, timeout, certificate
 * and SSL flags, plus the integrator provider and service ids.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Infos
{
    public class ApiService
    {
        public List<ServiceSetting> ServiceSettings { get; set; }

        public int RequestTimeOut { get; set; }
        public bool RemoteCertificateValidation { get; set; }

        public bool IsSslRequired { get; set; }
        public long IntegratorProviderId { get; set; }

        public long ServiceId { get; set; }
    }
}
