/*
 * Extends the partial Service info with joined display fields, a conversion to ApiService, and the
 * select used to load it. GetQuery reads each service row together with its provider, its response
 * service and its integration provider. All three are left outer joins, so a service lacking any
 * of them is still returned, with those columns null. ToApiService copies the identity and
 * settings of a loaded service into a request object that has fixed timeout and SSL flags.
 * GetDefaultSort orders results by serviceid.
 */
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Infos;

[Ellano("info_ellanointegrations_services", IsUserBased = true)]
public partial class Service : BaseInfo, IInfo
{
    #region Properties

    public string ParentServiceId { get; set; }

    public string ParentServiceName { get; set; }

    public int IntegratorType { get; set; }

    public List<ServiceResponse> ServiceResponses { get; set; }

    public long RefSourceId { get; set; }

    public string ResponseServiceName { get; set; }

    public string ProviderName { get; set; }

    public int ProviderStatusId { get; set; }

    public bool EnableSSL { get; set; }

    public string IntegrationProviderName { get; set; }

    public bool IsPagination { get; set; }

    public int PageIndex { get; set; }

    #endregion

    /// <summary>
    ///     To convert <see cref ="Service(DataModels.Integrations.Info.Service)" /> to object <see cref ="Integrations.ApiService()" />
    /// </summary>
    /// <returns>An instance of object <see cref ="Integrations.ApiService()" /></returns>
    public ApiService ToApiService()
    {
        // The timeout and both certificate/SSL flags are constants here, not values loaded from
        // the row.
        var apiService = new ApiService
        {
            RequestTimeOut = 70000,
            RemoteCertificateValidation = true,
            IsSslRequired = true,
            IntegratorProviderId = ProviderId,
            ServiceId = ServiceId
        };
        // When ServiceSettings is null, the ApiService's ServiceSettings is never assigned.
        if (ServiceSettings != null)
        {
            var serviceSettings = new List<ServiceSetting>();
            foreach (var item in ServiceSettings)
            {
                // A SettingTypeId of 0 gets an empty type name. Any other id is cast to
                // SettingType and its enum name is used; an id with no matching member turns into
                // its number as text, e.g. "7". SettingType itself is set by the same cast even
                // when the id is 0.
                serviceSettings.Add(new ServiceSetting
                {
                    SettingName = item.SettingName,
                    SettingTypeName = item.SettingTypeId == 0 ? "" : ((SettingType)item.SettingTypeId).ToString(),
                    SettingSubType = item.SettingSubType,
                    SettingValue = item.SettingValue,
                    SettingTypeId = item.SettingTypeId,
                    SettingSubTypeId = item.SettingSubTypeId,
                    SettingType = (SettingType)item.SettingTypeId,
                    ServiceSettingId = item.ServiceSettingId,
                    ServiceId = item.ServiceId,
                    IsInput = item.IsInput
                });
            }

            apiService.ServiceSettings = serviceSettings;
        }

        return apiService;
    }

    #region Database

    public override Select GetQuery()
    {
        // The provider's statusid is aliased providerstatusid so it does not clash with the
        // service's own a.statusid.
        string[] columns =
        {
            "a.serviceid",
            "a.servicecode",
            "a.servicename",
            "a.servicetypeid",
            "a.parentserviceid",
            "a.uniqueid",
            "a.dataapiid",
            "a.methodtypeid",
            "a.providerid",
            "b.refsourceid",
            "a.responseserviceid",
            "s.servicename AS responseservicename",
            "a.statusid",
            "b.statusid AS providerstatusid",
            "b.enablessl",
            "b.integratortype",
            "b.providername",
            "a.iscustomjson",
            "a.url",
            "a.integrationproviderid",
            "i.servicename AS integrationprovidername",
            "a.enablelog",
            "a.ispagination",
            "a.pageindex"
        };

        // Aliases a and s both name ellanointegrations_services. The table is joined to itself as
        // s to fetch the name of the service that responseserviceid points to.
        return new Select("ellanointegrations_services a")
            .Columns(columns)
            .LeftOuterJoin("ellanointegrations_providers b",
                Exp.EqColumns("a.providerid", "b.providerid"))
            .LeftOuterJoin("ellanointegrations_services s",
                Exp.EqColumns("a.responseserviceid", "s.serviceid"))
            .LeftOuterJoin("ellanointegrations_integrationproviders i",
                Exp.EqColumns("i.integrationproviderid", "a.integrationproviderid"));
    }

    /// <summary>
    /// Sorts on serviceid, which is selected as a.serviceid.
    /// </summary>
    public SortList GetDefaultSort()
    {
        return new SortList { new Sort("serviceid") };
    }

    #endregion
}
