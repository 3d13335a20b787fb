/*
 * Describes the subform control through IControl: script paths, JavaScript names, a key, a single
 * raw data type id and an empty property list. ControlAssembly names SubFormProperty by its
 * assembly-qualified name. Every value is a constant or is built when read.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Form = Ellano.Platform.Forms;
namespace Ellano.Platform.Providers.ControlProviders
{
    public class SubformControlProvider : IControl
    {
        public static string Assembly { get; } =
            $"Ellano.Platform.Providers.ControlProviders.{nameof(SubformControlProvider)},Ellano.Platform.Providers.ControlProviders";
        public string URL => "platform/controls/subform/subform.component.js";
        public string SettingsPageUrl => "platform/controls/subform/subform.settings.js";
        /// <summary>
        /// Spelled SubForm, while the key member it reads is named Subform.
        /// </summary>
        public string ControlName => "SubForm";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.Subform;
        public string JsVariableName => "Ellano.Forms.Controls.SubForm";
        public string SettingJsVariableName => "Ellano.Forms.Controls.SubForm_Setting";
        public bool IsStaticControl => false;
        /// <summary>
        /// A single raw id, not a DataType enum member.
        /// </summary>
        public List<int> DataTypeIds => new List<int> { 10 };
        public List<ControlProperties> ControlProperties => ControlsList();
        public string ControlAssembly { get {
                // Created only so that GetType can be called on it.
                var settings = new SubFormProperty();
                return settings.GetType().AssemblyQualifiedName;
            } }
        public string ControlJson => null;
        public static List<ControlProperties> ControlsList()
        {
            return new List<ControlProperties>();
        }
    }
}
