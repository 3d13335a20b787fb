/*
 * Supplies the TextArea control's metadata through IControl: script paths, JavaScript names, a key
 * and two raw data type ids. Unlike most providers here, it declares one configurable property,
 * MaxLength, which starts out with an empty default. No settings type is named.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Form = Ellano.Platform.Forms;

namespace Ellano.Platform.Providers.ControlProviders
{
    public class TextAreaControlProvider : IControl
    {
        public static string Assembly { get; } =
            $"Ellano.Platform.Providers.ControlProviders.{nameof(TextAreaControlProvider)},Ellano.Platform.Providers.ControlProviders";
        public string URL => "platform/controls/textarea/textarea.component.js";
        public string SettingsPageUrl => "platform/controls/textarea/textarea.settings.js";
        public string ControlName => "TextArea";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.TextArea;
        public string JsVariableName => "Ellano.Forms.Controls.TextArea";
        public string SettingJsVariableName => "Ellano.Forms.Controls.TextArea_Settings";
        public bool IsStaticControl => false;
        public List<int> DataTypeIds => new List<int> { 1, 2 };
        /// <summary>
        /// ControlsList runs on every read, so each caller gets its own list and changing it does
        /// not affect later reads.
        /// </summary>
        public List<ControlProperties> ControlProperties => ControlsList();
        public string ControlAssembly { get { return "";} }
        public static List<ControlProperties> ControlsList()
        {
            var _properties = new List<ControlProperties>();
            // The default is an empty string rather than a number, so no limit is set until one is
            // configured.
            _properties.Add(new ControlProperties(){ PropertyName = "MaxLength", DefaultValue = ""});
            return _properties;
        }
        public string ControlJson => null;
    }
}
