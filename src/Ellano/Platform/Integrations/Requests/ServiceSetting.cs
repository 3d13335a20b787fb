/*
 * Request shape for one service setting: its name, value and type (as text and as an id), the
 * owning service key, a URL, an EncryptDecryptType choice, an input flag and an index.
 */
using System;
using Ellano.Platform.Integrations.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Requests
{
    [Serializable]
    public class ServiceSetting : BaseRequest
    {
        public long ServiceSettingId { get; set; }

        public string UniqueId { get; set; }

        public string ServiceUniqueId { get; set; }

        public string Url { get; set; }

        public EncryptDecryptType EncryptDecryptType { get; set; }

        public string SettingName { get; set; }

        public string SettingValue { get; set; }

        public string SettingType { get; set; }

        public int SettingTypeId { get; set; }

        public bool IsInput { get; set; }

        public int Index { get; set; }
    }
}
