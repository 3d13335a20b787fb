using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;

namespace Ellano.Platform.Integrations.Infos;

/// <summary>
///     This class contains properties of table - ellanointegrations_synclogs
///     It also supplies methods for database operations
/// </summary>
[Ellano("ellanointegrations_synclogs", IsUserBased = true)]
public class SyncLog : BaseInfo, IInfo
{
    #region properties

    public long ServiceIntegratorId { get; set; }
    public int InitiateTypeId { get; set; }

    public int SyncStatusId { get; set; }

    public long SyncLogId { get; set; }

    public long SyncId { get; set; }

    public long SyncMemberId { get; set; }

    public int Count { get; set; }

    public string Notes { get; set; }

    public int SyncLogStatusId { get; set; }

    #endregion

    #region Enums

    public enum Property
    {
        SyncLogId,

        SyncId
    }

    #endregion

    #region Database

    public override Select GetQuery()
    {
        // The table is read with no joins, so only columns of the log table fill this record.
        return new Select("ellanointegrations_synclogs");
    }

    public SortList GetDefaultSort()
    {
        // Logs come back in ascending synclogid order.
        return new SortList { new Sort("synclogid") };
    }

    #endregion
}
