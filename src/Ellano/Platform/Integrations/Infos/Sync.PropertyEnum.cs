/*
 * Adds to the partial Sync info, mapped to ellanointegrations_syncs, the fields that describe one
 * sync run: its initiate type, status, count, message, identifying guids and a list of SyncLog
 * entries. The Property enum names SyncId, UniqueId and ServiceIntegratorId.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Enums;
using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Infos;

/// <summary>
///     This class contains properties used to store data of an integration.
/// </summary>
[Ellano("ellanointegrations_syncs", IsUserBased = true)]
public partial class Sync : BaseInfo, IInfo
{
    #region Properties

    public long InitiateTypeId { get; set; }
    public int SyncStatusId { get; set; }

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

}
