/*
 * Request shape for one sync run of a service integrator: when it ran, how it was started, its
 * status and its last update time.
 */
using System;
using Ellano.Platform.Data;
using Exp = Ellano.Data.Expressions.Exp;
using Ellano.Dependency;
using Ellano.Platform.Integrations.Infos;


using Ellano.Platform.Integrations.Enums;
using Ellano.Platform.Integrations.Managers;

namespace Ellano.Platform.Integrations.Requests
{
    [Serializable]
    public class Sync : BaseRequest
    {
        public long SyncId { get; set; }
        public DateTime SyncDate { get; set; }

        public long ServiceIntegratorId { get; set; }

        public InitiationType InitiateType { get; set; }

        public SyncStatus SyncStatus { get; set; }

        public DateTime LastUpdatedDate { get; set; }
    }
}
