/*
 * Describes the Select2 control through IControl: script paths, JavaScript names, a key, two raw
 * data type ids and an empty property list. ControlAssembly reports the assembly-qualified name of
 * Select2FormProperty at read time. The other members are constants or new lists, so the provider
 * keeps no state.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Form = Ellano.Platform.Forms;
namespace Ellano.Platform.Providers.ControlProviders
{
    public class Select2ControlProvider : IControl
    {
        public static string Assembly { get; } =
           $"Ellano.Platform.Providers.ControlProviders.{nameof(Select2ControlProvider)},Ellano.Platform.Providers.ControlProviders";
        public string URL => "platform/controls/select2/select2.component.js";
        public string SettingsPageUrl => "platform/controls/select2/select2.settings.js";
        public string ControlName => "Select2";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.Select2;
        /// <summary>
        /// Lowercase select2, unlike ControlName, and the settings name uses the same casing.
        /// </summary>
        public string JsVariableName => "Ellano.Forms.Controls.select2";
        public string SettingJsVariableName => "Ellano.Forms.Controls.select2_settings";
        public bool IsStaticControl => false;
        public List<int> DataTypeIds => new List<int> { 1, 2 };
        public List<ControlProperties> ControlProperties => ControlsList();
        public string ControlAssembly
        {
            get
            {
                // An instance is created only so that GetType can be called on it.
                var settings = new Select2FormProperty();
                return settings.GetType().AssemblyQualifiedName;
            }
        }

        public static List<ControlProperties> ControlsList()
        {
            return new List<ControlProperties>();
        }
        public string ControlJson => null;
    }
}
