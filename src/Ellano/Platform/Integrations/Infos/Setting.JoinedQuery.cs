/*
 * Adds to the partial Setting info a ServiceId property, a Property enum, and the query that reads
 * settings joined to their service settings. GetQuery selects the listed columns of
 * ellanointegrations_settings and adds one joined column, the serviceid of the owning service
 * setting. GetDefaultSort orders by settingid.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Infos;

[Ellano("info_ellanointegrations_settings", IsUserBased = true)]
public partial class Setting : BaseInfo, IInfo
{
    #region Properties

    /// <summary>
    /// ServiceId is not a column of ellanointegrations_settings. The query takes it from the joined
    /// ellanointegrations_servicesettings row.
    /// </summary>
    public long ServiceId { get; set; }

    #endregion

    #region Enums

    public enum Property
    {
        ServiceSettingId,
        SettingId,
        ServiceId,
        ServiceIntegratorId
    }

    #endregion

    #region Database

    /// <summary>
    /// Returns a fixed string equal to the name given in the Ellano attribute, rather than reading
    /// the attribute, so the two must be changed together.
    /// </summary>
    public string __TableName
    {
        get
        {
            return "info_ellanointegrations_settings";
        }
    }

    public override Select GetQuery()
    {
        string[] columns =
        {
            "ellanointegrations_settings.settingid",
            "ellanointegrations_settings.servicesettingid",
            "ellanointegrations_settings.settingvalue",
            "ellanointegrations_settings.serviceintegratorid",
            "ellanointegrations_settings.statusid",
            "ellanointegrations_settings.versionguid",
            "ellanointegrations_settings.createddate",
            "ellanointegrations_settings.createdby",
            "ellanointegrations_settings.lastupdateddate",
            "ellanointegrations_settings.lastupdatedby",
            "ellanointegrations_settings.latid",
            "ellanointegrations_settings.lngid",
            "ellanointegrations_settings.sourceid",
            "ellanointegrations_settings.ownerid",
            "ellanointegrations_settings.remoteid",
            "ellanointegrations_settings.tenantid",
            "ellanointegrations_settings.ipaddress",
            "ellanointegrations_settings.deviceid",
            "ellanointegrations_servicesettings.serviceid"
        };

        // The inner join drops settings whose servicesettingid has no row in
        // ellanointegrations_servicesettings.
        var instance = new Select("ellanointegrations_settings")
            .Columns(columns)
            .InnerJoin("ellanointegrations_servicesettings",
                Exp.EqColumns("ellanointegrations_settings.servicesettingid",
                    "ellanointegrations_servicesettings.servicesettingid"));

        return instance;
    }

    /// <summary>
    /// Sorts on settingid, the key column of ellanointegrations_settings.
    /// </summary>
    public SortList GetDefaultSort()
    {
        return new SortList { new Sort("settingid") };
    }

    #endregion
}
