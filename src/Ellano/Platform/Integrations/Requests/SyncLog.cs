/*
 * Request shape for one log entry of a sync: the sync and member ids, a count, notes and a status
 * id.
 */
using System;
using Ellano.Platform.Data;
using Exp = Ellano.Data.Expressions.Exp;
using Ellano.Dependency;
using Ellano.Platform.Integrations.Infos;


using Ellano.Platform.Integrations.Enums;

namespace Ellano.Platform.Integrations.Requests
{
    [Serializable]
    public class SyncLog : BaseRequest
    {
        public long SyncLogId { get; set; }

        public long SyncId { get; set; }

        public long SyncMemberId { get; set; }

        public int Count { get; set; }

        public string Notes { get; set; }

        public int SyncLogStatusId { get; set; }
    }
}
