/*
 * Each member returns fixed metadata describing the radio-box control: its script and
 * settings-page paths, JavaScript variable names, key, accepted data type ids and settings type
 * name. Apart from the static Assembly string, every member builds its value when read, so no
 * state is kept and call order does not matter.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using DataTypes = Ellano.Data.Enums.DataType;
using Form = Ellano.Platform.Forms;
namespace Ellano.Platform.Providers.ControlProviders
{
    /// <summary>
    /// Describes the radio-box control. Its settings type is RadioBoxFormProperty.
    /// </summary>
    public class RadioBoxControlProvider : IControl
    {
        /// <summary>
        /// Only the class part tracks a rename through nameof; the namespace and assembly parts are
        /// literals.
        /// </summary>
        public static string Assembly { get; } =
           $"Ellano.Platform.Providers.ControlProviders.{nameof(RadioBoxControlProvider)},Ellano.Platform.Providers.ControlProviders";
        public string URL => "platform/controls/radiobox/radiobox.component.js";
        public string SettingsPageUrl => "platform/controls/radiobox/radiobox.setting.js";

        public string ControlName => "RadioBox";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.RadioBox;
        public string JsVariableName => "Ellano.Forms.Controls.RadioBox";
        public string SettingJsVariableName => "Ellano.Forms.Controls.RadioBox_Settings";
        /// <summary>
        /// Five ids, cast from the enum so they follow its values; each read returns a new list.
        /// </summary>
        public List<int> DataTypeIds =>
            new List<int> { (int)DataTypes.Integer, (int)DataTypes.Decimal, (int)DataTypes.String, (int)DataTypes.JsonArray, (int)DataTypes.KeyValue };
        public List<ControlProperties> ControlProperties => ControlsList();
        /// <summary>
        /// Returns an empty list, never null; entries added here become the control's default
        /// properties.
        /// </summary>
        public static List<ControlProperties> ControlsList()
        {
            return new List<ControlProperties>();
        }
        public string ControlAssembly
        {
            get
            {
                // The assembly-qualified name lets Type.GetType resolve RadioBoxFormProperty from
                // another assembly.
                var settings = new RadioBoxFormProperty();
                // A new settings object is built on every read just to get its type name.
                return settings.GetType().AssemblyQualifiedName;
            }
        }
        public bool IsStaticControl => false;
        public string ControlJson => null;
    }
}
