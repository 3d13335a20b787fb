using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Infos;

/// <summary>
///     This class contains properties of table - ellanointegrations_serviceresponses
///     It also supplies methods for database operations
/// </summary>
[Serializable]
[Ellano("ellanointegrations_serviceresponses", IsUserBased = true)]
public class ServiceResponse : BaseInfo, IInfo
{
    #region Properties

    public long ServiceResponseId { get; set; }

    public long ServiceId { get; set; }

    public string PropertyName { get; set; }

    public string PropertyValue { get; set; }

    public string ResponseMessage { get; set; }

    public int ResponseStatusId { get; set; }

    public string UniqueId { get; set; }

    public long ResponseServiceId { get; set; }

    public int Duration { get; set; }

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

    #region DataBase

    /// <summary>
    /// Response rows come back ordered by serviceresponseid, which is insertion order only if ids
    /// increase.
    /// </summary>
    public override Select GetQuery()
    {
        string[] columns =
        {
            "ellanointegrations_serviceresponses.serviceresponseid",
            "ellanointegrations_serviceresponses.serviceid",
            "ellanointegrations_serviceresponses.uniqueid",
            "ellanointegrations_serviceresponses.propertyname",
            "ellanointegrations_serviceresponses.propertyvalue",
            "ellanointegrations_serviceresponses.responsemessage",
            "ellanointegrations_serviceresponses.responsestatusid",
            "ellanointegrations_serviceresponses.duration",
            "ellanointegrations_serviceresponses.responseserviceid",
            "ellanointegrations_serviceresponses.tenantid",
            "ellanointegrations_serviceresponses.versionguid",
            "ellanointegrations_serviceresponses.statusid",
            "ellanointegrations_serviceresponses.createddate",
            "ellanointegrations_serviceresponses.createdby",
            "ellanointegrations_serviceresponses.lastupdateddate",
            "ellanointegrations_serviceresponses.lastupdatedby",
            "ellanointegrations_serviceresponses.latid",
            "ellanointegrations_serviceresponses.lngid",
            "ellanointegrations_serviceresponses.sourceid",
            "ellanointegrations_serviceresponses.ownerid",
            "ellanointegrations_serviceresponses.remoteid",
            "ellanointegrations_serviceresponses.ipaddress",
            "ellanointegrations_serviceresponses.deviceid",
            "ellanointegrations_serviceresponses.index",
            "s.servicename"
        };

        // The left join keeps responses with no matching response service; ServiceName is then
        // null.
        var instance = new Select("ellanointegrations_serviceresponses")
            .Columns(columns)
            .LeftOuterJoin("ellanointegrations_services s",
                Exp.EqColumns("ellanointegrations_serviceresponses.responseserviceid",
                    "s.serviceid"));

        return instance;
    }

    public SortList GetDefaultSort()
    {
        return new SortList { new Sort("serviceresponseid") };
    }

    #endregion DataBase
}
