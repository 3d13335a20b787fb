/*
 * Maps ellano_partitionlog rows, each pairing a DocTypeId and a PartitionId with a
 * PartitionTableName, and lists them by PartitionLogId.
 */
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Apps.Infos
{
    public class PartitionLog : BaseInfo, IInfo
    {
        public enum Property
        {
            PartitionLogId,
            DocTypeId,
            PartitionId,
            PartitionTableName
        }


        #region properties
        public Int64 PartitionLogId { get; set; }
        public Int64 DocTypeId { get; set; }
        public Int64 PartitionId { get; set; }
        public string PartitionTableName { get; set; }

        public string __TableName => "ellano_partitionlog";


        public override Select GetQuery()
        {
            // Plain select over ellano_partitionlog with all columns.
            return new Select("ellano_partitionlog");
        }

        public SortList GetDefaultSort()
        {
            var result = new SortList();
            // Ordered by the log's own id, so entries come back in id order and are not grouped by
            // doc type or partition.
            result.Add(new Sort("PartitionLogId"));
            return result;
        }

        #endregion
    }
}
