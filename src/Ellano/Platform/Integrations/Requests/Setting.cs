/*
 * Request counterpart of the Setting info, with the same fields: a setting value for a service
 * integrator, its provider ids, a reference guid and its update timing.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Requests
{
    
    [Serializable]
    public class Setting : BaseRequest
    {
        public long ServiceSettingId { get; set; }
        public long SettingProviderId { get; set; }

        public long ServiceIntegratorId { get; set; }
        public string SettingValue { get; set; }

        public string IntegratorRefGuid { get; set; }

        public string SettingProviderUniqueId { get; set; }

        public long SettingId { get; set; }

        public DateTime LastUpdatedDate { get; set; }

        public int TimeInterval { get; set; }
    }
}
