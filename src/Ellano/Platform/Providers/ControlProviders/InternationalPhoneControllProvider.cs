/*
 * Describes the InternationalPhone form control to the platform through IControl: the script paths
 * for the control and its settings page, the JavaScript names they use, a key, the accepted data
 * type ids and an empty property list. Every member returns a constant or builds a new object when
 * read, so instances hold no state.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Form = Ellano.Platform.Forms;
namespace Ellano.Platform.Providers.ControlProviders
{
    internal class InternationalPhoneControllProvider : IControl
    {
        /// <summary>
        /// Written out in full rather than built with nameof, so renaming the class does not change
        /// this string.
        /// </summary>
        public static string Assembly { get; } =
           "Ellano.Platform.Providers.ControlProviders.InternationalPhoneControllProvider,Ellano.Platform.Providers.ControlProviders";
        public string URL => "platform/controls/internationalphone/internationalphone.component.js";
        public string SettingsPageUrl => "platform/controls/internationalphone/internationalphone.settings.js";
        public string ControlName => "InternationalPhone";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.InternationalPhone;
        public string JsVariableName => "Ellano.Forms.Controls.InternationalPhone";
        public string SettingJsVariableName => "Ellano.Forms.Controls.InternationalPhone_Settings";
        public bool IsStaticControl => false;
        /// <summary>
        /// Raw numbers rather than DataType enum members, and a new list is built on every read.
        /// </summary>
        public List<int> DataTypeIds => new List<int> { 1, 2 };
        public List<ControlProperties> ControlProperties => ControlsList();
        public string ControlAssembly { get { return "";} }
        public static List<ControlProperties> ControlsList()
        {
            return new List<ControlProperties>();
        }
        public string ControlJson => null;
    }
}
