using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Enums;

namespace Ellano.Platform.Integrations.Infos;

[Serializable]
[Ellano("ellanointegrations_servicesettings", IsUserBased = true)]
public class ServiceSetting : BaseInfo, IInfo
{

    #region Properties

    public long ServiceSettingId { get; set; }

    public string UniqueId { get; set; }
    public long ServiceId { get; set; }
    public string SettingName { get; set; }

    public string SettingValue { get; set; }

    public string SettingTypeName { get; set; }

    public string SettingSubType { get; set; }

    public int SettingSubTypeId { get; set; }

    public int SettingTypeId { get; set; }

    public int EncryptDecryptTypeId { get; set; }

    public bool IsInput { get; set; }

    public SettingType SettingType { get; set; }

    public long SettingId { get; set; }

    public int Index { get; set; }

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
        SettingTypeId
    }

    #endregion

    #region Database

    public override Select GetQuery()
    {
        // The plain table is selected with no joins, so SettingTypeName, SettingSubType and
        // SettingType are not filled by this query.
        return new Select("ellanointegrations_servicesettings");
    }

    public SortList GetDefaultSort()
    {
        // Default order is by serviceid, so settings of one service are grouped but their order
        // within a service is not fixed.
        return new SortList { new Sort("serviceid") };
    }

    #endregion
}
