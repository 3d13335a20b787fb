/*
 * Supplies the NumberBox control's metadata through IControl: script paths, JavaScript names, a
 * key and the accepted data types. The property list is empty and no settings type is named. All
 * values are constants or are rebuilt on each read, so the provider keeps no state between calls.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using DataTypes = Ellano.Data.Enums.DataType;
using Form = Ellano.Platform.Forms;
namespace Ellano.Platform.Providers.ControlProviders
{
    public class NumberBoxControlProvider : IControl
    {
        public static string Assembly { get; } =
            $"Ellano.Platform.Providers.ControlProviders.{nameof(NumberBoxControlProvider)},Ellano.Platform.Providers.ControlProviders";
        public string URL => "platform/controls/numberbox/numberbox.component.js";
        /// <summary>
        /// Singular .setting.js, where most other providers in this folder use .settings.js.
        /// </summary>
        public string SettingsPageUrl => "platform/controls/numberbox/numberbox.setting.js";
        public string ControlName => "NumberBox";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.NumberBox;
        public string JsVariableName => "Ellano.Forms.Controls.NumberBox";
        public string SettingJsVariableName => "Ellano.Forms.Controls.NumberBox_Settings";
        public bool IsStaticControl => false;
        /// <summary>
        /// Integer, Decimal and Boolean ids, taken from the DataType enum.
        /// </summary>
        public List<int> DataTypeIds => new List<int> { (int)DataTypes.Integer, (int)DataTypes.Decimal, (int)DataTypes.Boolean };
        public List<ControlProperties> ControlProperties => ControlsList();
        /// <summary>
        /// Returns an empty string rather than null, so callers get a non-null value even though no
        /// settings type is named.
        /// </summary>
        public string ControlAssembly { get { return "";} }
        public static List<ControlProperties> ControlsList()
        {
            return new List<ControlProperties>();
        }
        public string ControlJson => null;
    }
}
