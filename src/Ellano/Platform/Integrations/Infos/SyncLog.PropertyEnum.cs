using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;

namespace Ellano.Platform.Integrations.Infos;

/// <summary>
///     This class contains properties of table - ellanointegrations_synclogs
///     It also supplies methods for database operations
/// </summary>
[Ellano("ellanointegrations_synclogs", IsUserBased = true)]
public partial class SyncLog : BaseInfo, IInfo
{
    #region properties

    public long ServiceIntegratorId { get; set; }
    public int InitiateTypeId { get; set; }

    public int SyncStatusId { get; set; }

    #endregion

    #region Enums

    public enum Property
    {
        SyncLogId,

        SyncId
    }

    #endregion

}
