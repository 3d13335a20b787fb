/*
 * Loads ellano_partitions rows through a select that has no column list, joins or filter, and
 * orders them by partitionid.
 */
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Apps.Infos
{
    /// <summary>
    /// A date-range partition from ellano_partitions, covering FromDate to ToDate.
    /// </summary>
    public class Partition : BaseInfo, IInfo
    {
        public enum Property
        {
            PartitionId,
            PartitionName,
            FromDate,
            ToDate,
            RefId
        }


        #region properties
        public Int64 PartitionId { get; set; }
        public String PartitionName { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public Int64 RefId { get; set; }

        public string __TableName => "ellano_partitions";


        public override Select GetQuery()
        {
            // No Columns call is made, so the column set is whatever Select uses by default for a
            // bare table.
            return new Select("ellano_partitions");
        }

        public SortList GetDefaultSort()
        {

            var result = new SortList();
            // The only key is partitionid, so ranges come back in id order rather than in FromDate
            // order.
            result.Add(new Sort("partitionid"));
            return result;
        }

        #endregion
    }
}
