/*
 * Serializable request naming a partition with from and to dates and a reference id; nothing here
 * checks the date range.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    [Serializable]
    public class Partition : BaseRequest
    {
        public long PartitionId { get; set; }
        public string PartitionName { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public long RefId { get; set; }
    }
}
