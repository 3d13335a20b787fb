/*
 * Serializable record that ties a doctype and a partition id to the name of a partition table; it
 * has no validation.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    [Serializable]
    public class PartitionLog : BaseRequest
    {
        public long PartitionLogId { get; set; }
        public long DocTypeId { get; set; }
        public long PartitionId { get; set; }
        public string PartitionTableName { get; set; }
    }
}
