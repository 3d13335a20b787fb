/*
 * Holds one sync run for a service integrator, with how it was started and its status kept as
 * enums. The query selects every column of the syncs table and sorts by sync id, ascending.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;

using Ellano.Data.Expressions;
using Ellano.Platform.Data;

using Ellano.Platform.Integrations.Enums;


namespace Ellano.Platform.Integrations.Infos
{
    /// <summary>
    /// Read model of a sync run.
    /// </summary>
    [Serializable] 
    public partial class Sync : BaseInfo, IInfo
    {
        public long SyncId { get; set; }
        public DateTime SyncDate { get; set; }
        public long ServiceIntegratorId { get; set; }
        /// <summary>
        /// The start type and status are enum-typed here, while SyncLog stores the same kinds of
        /// values as the plain ints InitiateTypeId and SyncStatusId.
        /// </summary>
        public InitiationType InitiateType { get; set; }
        public SyncStatus SyncStatus { get; set; }
        public DateTime LastUpdatedDate { get; set; }
        #region IInfo implementation

        public override Select GetQuery()
        {
            // Selects every column, so table columns map by name onto the properties here.
            string[] columns = { "*"  };
            return new Select("ellanointegrations_syncs").Columns(columns);
        }
        /// <summary>
        /// Unlike the info_-prefixed names that ServiceSetting and Source return, this is the same
        /// table that GetQuery reads.
        /// </summary>
        public string __TableName
        {
            get
            {
                return "ellanointegrations_syncs";
            }

        }

        public SortList GetDefaultSort()
        {
            var defaultSort = new SortList();

            defaultSort.Add(new Sort("syncId", SortOrder.Asc));

            return defaultSort;
        }

        #endregion



    }
}
