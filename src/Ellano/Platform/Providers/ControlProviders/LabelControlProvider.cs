/*
 * Supplies the metadata for the Label form control through IControl: the component and settings
 * script paths, the JavaScript names they register under, five accepted data type ids and no extra
 * properties. Each getter returns a constant or a new object, so instances share nothing and any
 * number can be created.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Form = Ellano.Platform.Forms;

namespace Ellano.Platform.Providers.ControlProviders
{
    public class LabelControlProvider : IControl
    {
        /// <summary>
        /// Type name, comma, assembly name, the form Type.GetType reads. Here it yields
        /// "Ellano.Platform.Providers.ControlProviders.LabelControlProvider,Ellano.Platform.Providers.ControlProviders".
        /// </summary>
        public static string Assembly { get; } = $"Ellano.Platform.Providers.ControlProviders.{nameof(LabelControlProvider)},Ellano.Platform.Providers.ControlProviders";
        public string URL => "platform/controls/label/label.component.js";
        /// <summary>
        /// The file name ends in the singular .setting.js, where most providers in this folder use
        /// .settings.js.
        /// </summary>
        public string SettingsPageUrl => "platform/controls/label/label.setting.js";
        public string ControlName => "Label";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.Label;
        public string JsVariableName => "Ellano.Forms.Controls.Label";
        public string SettingJsVariableName => "Ellano.Forms.Controls.Label_Settings";
        public bool IsStaticControl => false;
        public List<int> DataTypeIds => new List<int> { 1, 4, 3, 5, 2 };
        public List<ControlProperties> ControlProperties => ControlsList();
        /// <summary>
        /// Holds only the namespace and type name, with no assembly part, unlike the
        /// assembly-qualified names that other providers return. The interpolated string has no
        /// placeholders.
        /// </summary>
        public string ControlAssembly => $"Ellano.Platform.Forms.Providers.LabelFormProperty";
        public static List<ControlProperties> ControlsList()
        {
            return new List<ControlProperties>();
        }
        public string ControlJson => null;
    }
}
