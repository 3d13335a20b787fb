using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Enums;

namespace Ellano.Platform.Integrations.Infos;

/// <summary>
///     This class contains properties used to store data of an integration.
/// </summary>
[Ellano("ellanointegrations_syncs", IsUserBased = true)]
public class Sync : BaseInfo, IInfo
{
    #region Properties

    public long SyncId { get; set; }

    public DateTime SyncDate { get; set; }

    public long ServiceIntegratorId { get; set; }

    public long InitiateTypeId { get; set; }
    public int SyncStatusId { get; set; }
    /// <summary>
    /// SyncStatus and InitiateType sit beside their id fields; nothing here keeps the pair in step.
    /// </summary>
    public SyncStatus SyncStatus { get; set; }
    public InitiationType InitiateType { get; set; }
    public int Count { get; set; }

    public string IntegratorGuid { get; set; }
    public string Message { get; set; }
    public string ServiceUniqueId { get; set; }
    public string SyncMemberUniqueId { get; set; }
    public string SyncVersionGuid { get; set; }
    public List<SyncLog> SyncLog { get; set; }
    #endregion

    #region Enums

    public enum Property
    {

        SyncId,

        UniqueId,

        ServiceIntegratorId
    }
    #endregion

    #region Database

    public override Select GetQuery()
    {
        return new Select("ellanointegrations_syncs");
    }

    public SortList GetDefaultSort()
    {
        // Syncs are sorted newest id first, so the latest run comes back at the top by default.
        return new SortList { new Sort("syncid", SortOrder.Descending) };
    }

    #endregion
}
