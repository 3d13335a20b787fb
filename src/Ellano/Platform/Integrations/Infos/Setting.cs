/*
 * Holds one stored setting value for a service integrator, with its setting provider id and unique
 * id, an integrator reference guid, and its last update time and time interval.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Integrations.Infos
{
    [Serializable]
    public partial class Setting : BaseInfo, IInfo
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
