/*
 * Serializable provider-side setting that pairs a string name and value with its setting type, an
 * int subtype, an encrypt/decrypt type and an IsInput flag, all identified by a UniqueKey.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Enums;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Integrations.Providers
{
    /// <summary>
    /// Provider-side setting definition, with its encryption type, setting type and subtype.
    /// </summary>
    [Serializable]
    public class Setting : BaseProvider
    {
        public UniqueKey UniqueId { get; set; }

        public EncryptDecryptType EncryptDecryptType { get; set; }

        public System.String SettingName { get; set; }

        public System.String SettingValue { get; set; }

        public SettingType SettingType { get; set; }

        public int SettingSubType { get; set; }

        public bool IsInput { get; set; }
    }
}
