/*
 * Supplies the PhoneNumber control's metadata through IControl: script paths, JavaScript names, a
 * key and the accepted data type ids. It has an empty property list and no settings type. All
 * values are fixed or rebuilt when read, so the provider holds no state.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Form = Ellano.Platform.Forms;
namespace Ellano.Platform.Providers.ControlProviders
{
    public class PhoneNumberControlProvider : IControl
    {
        public static string Assembly { get; } =
            $"Ellano.Platform.Providers.ControlProviders.{nameof(PhoneNumberControlProvider)},Ellano.Platform.Providers.ControlProviders";
        public string URL => "platform/controls/phonenumber/phonenumber.component.js";
        public string SettingsPageUrl => "platform/controls/phonenumber/phonenumber.settings.js";
        public string ControlName => "PhoneNumber";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.PhoneNumber;
        public string JsVariableName => "Ellano.Forms.Controls.PhoneNumber";
        public string SettingJsVariableName => "Ellano.Forms.Controls.PhoneNumber_Settings";
        public bool IsStaticControl => false;
        /// <summary>
        /// The same two raw ids as InternationalPhone, written as numbers rather than DataType enum
        /// members.
        /// </summary>
        public List<int> DataTypeIds => new List<int> { 1, 2 };
        public List<ControlProperties> ControlProperties => ControlsList();
        /// <summary>
        /// Empty string rather than null, the same as the other providers that name no settings
        /// type.
        /// </summary>
        public string ControlAssembly { get { return ""; } }
        public static List<ControlProperties> ControlsList()
        {
            return new List<ControlProperties>();
        }
        public string ControlJson => null;
    }
}
