/*
 * Adds a typed SettingType property and a Property enum naming the setting's fields to the partial
 * ServiceSetting info. Service.ToApiService fills SettingType by casting SettingTypeId.
 */
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Enums;

namespace Ellano.Platform.Integrations.Infos;

[Ellano("ellanointegrations_servicesettings", IsUserBased = true)]
public partial class ServiceSetting : BaseInfo, IInfo
{
    #region Properties

    public SettingType SettingType { get; set; }

    #endregion

    #region Enums

    public enum Property
    {
        ServiceSettingUniqueId,
        UniqueId,
        ServiceSettingId,
        ServiceUniqueId,
        ServiceId,
        IsInput,
        SettingName,
        SettingValue,
        SettingTypeId,
        StatusId
    }

    #endregion

}
