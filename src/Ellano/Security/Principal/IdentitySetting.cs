/*
 * Holds one named setting value. The constructor with arguments lowercases the name so that it
 * matches AppIdentity lookups, which also lowercase.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json;
using Ellano.Dependency;
using Ellano.Security;

namespace Ellano.Security.Principal
{
    public class IdentitySetting
    {
        public string SettingName { get; set; }
        public object SettingValue { get; set; }

        /// <summary>
        /// Names set through this constructor or through the property are not lowercased, so they
        /// match lookups only if they are already lowercase.
        /// </summary>
        public IdentitySetting() { }

        public IdentitySetting(string settingName, object settingValue)
        {
            SettingName = settingName.ToLower();
            SettingValue = settingValue;
        }
    }
}
