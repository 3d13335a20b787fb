using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Infos;

/// <summary>
///     This class contains properties of table - ellanointegrations_serviceresponses
///     It also supplies methods for database operations
/// </summary>
[Ellano("ellanointegrations_serviceresponses", IsUserBased = true)]
public partial class ServiceResponse : BaseInfo, IInfo
{
    #region Properties

    public string ServiceName { get; set; }

    public int Index { get; set; }

    #endregion

    #region Enums

    /// <summary>
    /// ServiceSettingId is listed as a property though this class has no such member.
    /// </summary>
    public enum Property
    {
        UniqueId,

        ServiceSettingId,

        ServiceResponseId,

        ServiceId
    }

    #endregion

}
