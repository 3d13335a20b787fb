/*
 * Holds one sync log line, which links a sync run and a sync member and records a count, notes and
 * a status id. This part of the partial class supplies the read query and default sort. The other
 * part declares the integrator, start type and status columns and the Property enum.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Integrations.Infos
{
    /// <summary>
    /// Read model of one sync log line.
    /// </summary>
    [Serializable]
    public partial class SyncLog : BaseInfo, IInfo
    {
        
        public long SyncLogId { get; set; }

        /// <summary>
        /// SyncId points the line at a Sync run. The Property enum on this class names only
        /// SyncLogId and SyncId.
        /// </summary>
        public long SyncId { get; set; }

        public long SyncMemberId { get; set; }

        public int Count { get; set; }

        public string Notes { get; set; }

        public int SyncLogStatusId { get; set; }  
        #region IInfo implementation

        public override Select GetQuery()
        {
            // Selects every column of the sync log table.
            string[] columns = { "*"  };
            return new Select("ellanointegrations_synclogs").Columns(columns);
        }
        public string __TableName
        {
            get
            {
                // This returns the same table that GetQuery reads and that the class's Ellano
                // attribute names.
                return "ellanointegrations_synclogs";
            }

        }

        public SortList GetDefaultSort()
        {
            var defaultSort = new SortList();

            // The default order is by synclogid, ascending.
            defaultSort.Add(new Sort("synclogid", SortOrder.Asc));

            return defaultSort;
        }

        #endregion



    }
}
