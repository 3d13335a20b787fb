using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Entities
{
    [Audit(false)]
    class SyncLogEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        /// <summary>
        /// Holds the key of a SyncEntity row (column SyncId in ellanointegrations_syncs).
        /// </summary>
        public long SyncId { get; set; }
        public long SyncMemberId { get; set; }
        public int Count { get; set; }
        public string Notes { get; set; }
        public int SyncLogStatusId { get; set; }
        /// <summary>
        /// Casing differs from the sync table name, so it must stay exactly as the schema spells
        /// it.
        /// </summary>
        public string __TableName => "ellanointegrations_syncLogs";

        public string __PkColumn => "SyncLogId";
    }
}
