/*
 * Extends the partial ServiceIntegrator info with the fields and the joined query used to read a
 * service integrator along with its integrator, service, provider, user and data API. The joins to
 * integrators, services and providers are inner joins, so a row is returned only when all three
 * match. The user and data API joins are left outer joins, so their columns may be null. A
 * Property enum names the fields, and GetDefaultSort orders by serviceintegratorid.
 */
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

    /// <summary>
    /// The query returns defaultsession from the joined user's staticsession column. When userid
    /// matches no user, that column is null.
    /// </summary>
    public string DefaultSession { get; set; }

    public int IntegratorType { get; set; }

    public string IntegratorGalmelioId { get; set; }

    public string ServiceCode { get; set; }

    /// <summary>
    /// The query builds serviceintegratorname as integratorname, then an underscore, then
    /// servicecode; for example, integrator Alpha with code X1 gives Alpha_X1. In PostgreSQL, a
    /// null part makes the whole concatenation null.
    /// </summary>
    public string ServiceIntegratorName { get; set; }

    /// <summary>
    /// The query coalesces the data API's executiontypeid to 0, so a service with no matching data
    /// API gives 0 rather than null.
    /// </summary>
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

    #region Database

    public override Select GetQuery()
    {
        // Columns are qualified by full table name, except the data API table, which is aliased d.
        // The '_'::text cast and the || operator are PostgreSQL syntax.
        string[] columns =
        {
            "ellanointegrations_serviceintegrators.serviceintegratorid",
            "ellanointegrations_serviceintegrators.integratorid",
            "ellanointegrations_serviceintegrators.statusid",
            "ellanointegrations_serviceintegrators.serviceid",
            "ellanointegrations_serviceintegrators.userid",
            "ellanointegrations_serviceintegrators.sourceid",
            "ellanointegrations_serviceintegrators.timeinterval",
            "ellanointegrations_serviceintegrators.lastupdateddate",
            "ellanointegrations_serviceintegrators.versionguid",
            "ellanointegrations_serviceintegrators.createddate",
            "ellanointegrations_serviceintegrators.createdby",
            "ellanointegrations_serviceintegrators.lastupdatedby",
            "ellanointegrations_serviceintegrators.ipaddress",
            "ellanointegrations_services.servicename",
            "ellanointegrations_services.uniqueid",
            "ellanocmn_users.staticsession AS defaultsession",
            "ellanointegrations_services.servicetypeid",
            "ellanocmn_users.ellanoid AS integratorellanoid",
            "ellanointegrations_providers.integratortype",
            "ellanointegrations_services.servicecode",
            "ellanointegrations_services.dataapiid",
            "coalesce(d.executiontypeid, 0) AS executiontypeid",
            "ellanointegrations_providers.providername",
            "ellanointegrations_providers.providerid",
            "ellanointegrations_providers.enablessl",
            "(ellanointegrations_integrators.integratorname || '_'::text) || ellanointegrations_services.servicecode AS serviceintegratorname",
            "ellanointegrations_integrators.integratorname",
            "ellanointegrations_integrators.isuser",
            "ellanointegrations_integrators.nextscheduledate",
            "ellanointegrations_serviceintegrators.tenantid",
            "ellanointegrations_services.url",
            "ellanointegrations_serviceintegrators.isupdate",
            "ellanointegrations_serviceintegrators.displaytext",
            "ellanointegrations_serviceintegrators.lastsyncdate",
            "ellanointegrations_serviceintegrators.todate",
            "ellanointegrations_serviceintegrators.istodate"
        };

        // The provider is joined through the service's providerid, so the provider returned is the
        // one that owns the service, not one linked to the integrator.
        var instance = new Select("ellanointegrations_serviceintegrators")
           .Columns(columns)
           .LeftOuterJoin("ellanocmn_users",
               Exp.EqColumns("ellanointegrations_serviceintegrators.userid", "ellanocmn_users.userid"))
           .InnerJoin("ellanointegrations_integrators",
               Exp.EqColumns("ellanointegrations_serviceintegrators.integratorid",
                   "ellanointegrations_integrators.integratorid"))
           .InnerJoin("ellanointegrations_services",
               Exp.EqColumns("ellanointegrations_serviceintegrators.serviceid",
                   "ellanointegrations_services.serviceid"))
           .LeftOuterJoin("ellanodatasources_dataapis d",
               Exp.EqColumns("ellanointegrations_services.dataapiid", "d.dataapiid"))
           .InnerJoin("ellanointegrations_providers",
               Exp.EqColumns("ellanointegrations_providers.providerid", "ellanointegrations_services.providerid"));

        return instance;
    }

    /// <summary>
    /// Sorts on serviceintegratorid, the key column of the base table.
    /// </summary>
    public SortList GetDefaultSort()
    {
        return new SortList { new Sort("serviceintegratorid") };
    }

    #endregion
}
