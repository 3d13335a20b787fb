/*
 * Maps a row of table ellanointegrations_syncs, keyed by column SyncId, to an entity with a long
 * key.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Entities
{
    [Audit(false)]
    class SyncEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// Carries the SyncId value that SyncLogEntity rows reference.
        /// </summary>
        public long __Id { get; set; }
        public DateTime SyncDate { get; set; }
        public long ServiceIntegratorId { get; set; }
        public int InitiateTypeId { get; set; }
        public int SyncStatusId { get; set; }
        public Guid RefGuid { get; set; }

        public string __TableName => "ellanointegrations_syncs";

        public string __PkColumn => "SyncId";

    }
}
