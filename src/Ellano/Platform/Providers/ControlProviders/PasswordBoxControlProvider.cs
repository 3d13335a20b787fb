/*
 * Describes the PasswordBox control through IControl: where its component and settings scripts
 * are, the JavaScript names they use, its key and the data types it accepts. It declares no extra
 * properties and no settings type. Each getter returns a constant or a newly built list, so
 * instances are interchangeable.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using DataTypes = Ellano.Data.Enums.DataType;
using Form = Ellano.Platform.Forms;

namespace Ellano.Platform.Providers.ControlProviders
{
    public class PasswordBoxControlProvider : IControl
    {
        public static string Assembly { get; } =
            $"Ellano.Platform.Providers.ControlProviders.{nameof(PasswordBoxControlProvider)},Ellano.Platform.Providers.ControlProviders";
        public string URL => "platform/controls/passwordbox/passwordbox.component.js";
        public string SettingsPageUrl => "platform/controls/passwordbox/passwordbox.settings.js";
        public string ControlName => "PasswordBox";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.PasswordBox;
        public string JsVariableName => "Ellano.Forms.Controls.PasswordBox";
        /// <summary>
        /// String and JsonArray ids cast from the DataType enum, in a new list on each read.
        /// </summary>
        public List<int> DataTypeIds => new List<int> { (int)DataTypes.String, (int)DataTypes.JsonArray };
        public List<ControlProperties> ControlProperties => ControlsList();
        public bool IsStaticControl => false;
        public string SettingJsVariableName => "Ellano.Forms.Controls.PasswordBox_Settings";
        /// <summary>
        /// Empty string, not null. No settings type is given for this control.
        /// </summary>
        public string ControlAssembly { get { return "";} }
        public static List<ControlProperties> ControlsList()
        {
            return new List<ControlProperties>();
        }
        public string ControlJson => null;
    }
}
