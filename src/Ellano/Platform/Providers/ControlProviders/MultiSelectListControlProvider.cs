/*
 * Describes the multi-select list control to the platform through IControl. It reports the script
 * paths and JavaScript names, a key, three accepted data types and an empty property list.
 * ControlAssembly is worked out at read time from a form property type, while every other member
 * is a constant or a new list.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using DataTypes = Ellano.Data.Enums.DataType;
using Form = Ellano.Platform.Forms;
namespace Ellano.Platform.Providers.ControlProviders
{
    public class MultiSelectListControlProvider : IControl
    {
        public static string Assembly { get; } =
           $"Ellano.Platform.Providers.ControlProviders.{nameof(MultiSelectListControlProvider)},Ellano.Platform.Providers.ControlProviders";
        public string URL => "platform/controls/multiselectlist/multiselectlist.component.js";
        
        public string SettingsPageUrl => "platform/controls/multiselectlist/multiselectlist.settings.js";

        public string ControlName => "MultiSelectList";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.MultiSelectList;
        /// <summary>
        /// Written in lowercase as multiselectlist, unlike ControlName, and the settings name
        /// follows the same casing.
        /// </summary>
        public string JsVariableName => "Ellano.Forms.Controls.multiselectlist";
        public string SettingJsVariableName => "Ellano.Forms.Controls.multiselectlist_settings";
        public List<ControlProperties> ControlProperties => ControlsPropertiesList();
        public bool IsStaticControl => false;
        /// <summary>
        /// The ids come from DataType enum members cast to int, so they stay in step with that
        /// enum.
        /// </summary>
        public List<int> DataTypeIds =>
            new List<int> { (int)DataTypes.Integer, (int)DataTypes.Decimal, (int)DataTypes.String };
        public string ControlAssembly
        {
            get
            {
                // An AutoCompleteFormProperty is created only so that GetType can be called on it.
                // The result is that type's full assembly-qualified name, including the assembly
                // version and culture.
                var settings = new AutoCompleteFormProperty();
                return settings.GetType().AssemblyQualifiedName;
            }
        }
        public static List<ControlProperties> ControlsPropertiesList()
        {
            return new List<ControlProperties>();
        }
        public string ControlJson => null;
    }
}
