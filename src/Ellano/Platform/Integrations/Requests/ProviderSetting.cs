/*
 * A serializable property bag for one setting of a provider, tied to it by ProviderId. It has a
 * name and a string value, a type and subtype given both as names and as ids, an encrypt-decrypt
 * type id, an input flag and an Index.
 */
using System;

using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Requests
{
    [Serializable]
    public class ProviderSetting : BaseRequest
    {
        public long ProviderSettingId { get; set; }
        public long ProviderId { get; set; }
        public String UniqueId { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
        public string SettingTypeName { get; set; }
        public string SettingSubType { get; set; }
        public int SettingTypeId { get; set; }
        public int EncryptDecryptTypeId { get; set; }
        public bool IsInput { get; set; }
        public int SettingSubTypeId { get; set; }
        public int Index { get; set; }
    }
}
