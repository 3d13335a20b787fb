using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Infos;

[Ellano("info_ellanointegrations_serviceintegrators", IsUserBased = true)]
public partial class ServiceIntegrator : BaseInfo, IInfo
{
    #region Properties

    public long ServiceProviderId { get; set; }

    public string AliasName { get; set; }
    public string ServiceName { get; set; }

    public string RefGuid { get; set; }

    public string IntegratorUrl { get; set; }

    public string ServiceUniqueId { get; set; }

    public string BusinessControllerClass { get; set; }

    public string DefaultSession { get; set; }

    public int IntegratorType { get; set; }

    public string IntegratorGalmelioId { get; set; }

    public string ServiceCode { get; set; }

    public string ServiceIntegratorName { get; set; }

    public int ExecutionTypeId { get; set; }

    public long DataApiId { get; set; }

    public long UserId { get; set; }

    //Provider Parameters
    public long ProviderId { get; set; }
    public string ProviderName { get; set; }

    public bool IsUser { get; set; }

    public string DisplayText { get; set; }

    public DateTime LastSyncDate { get; set; }

    public DateTime ToDate { get; set; }

    public bool EnableSsl { get; set; }
    #endregion

    #region Enums

    public enum Property
    {
        ServiceIntegratorId,
        IntegratorId,
        TenantId,
        RefGuid,
        ServiceUniqueId,
        DefaultSession,
        ServiceTypeId,
        IntegratorType,
        ServiceCode,
        UserId,
        ServiceIntegratorName,
        IsUser,
        DisplayText,
        ServiceId,
        ProviderId,
        ToDate,
        StatusId,
        IsUpdate
    }

    #endregion

}
