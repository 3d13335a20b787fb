/*
 * Describes the DropDown control: script paths, JavaScript variable names, its key, the data type
 * ids it accepts and its form-property type. Each member returns a constant or freshly built value
 * on read, so there is no shared state or call order.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Providers.ControlProviders
{
    public class DropDownControlProvider : IControl
    {
        #region Properties
        public static string Assembly { get { return "Ellano.Platform.Providers.ControlProviders.DropDownControlProvider,Ellano.Platform.Providers.ControlProviders"; } }
        public string URL { get { return "platform/controls/dropdown/dropdown.component.js"; } }
        public string SettingsPageUrl { get { return "platform/controls/dropdown/dropdown.settings.js"; } }
        public string ControlName { get { return "DropDown"; } }
        public UniqueKey UniqueKey { get { return Controls.DropDown; } }
        /// <summary>
        /// Its casing, Dropdown, differs from ControlName and from the DropDown_Settings name
        /// below; each string is kept as written.
        /// </summary>
        public string JsVariableName { get { return "Ellano.Forms.Controls.Dropdown"; } }

        public string SettingJsVariableName { get { return "Ellano.Forms.Controls.DropDown_Settings"; } }

        public bool IsStaticControl
        {
            get
            {
                return false;
            }
        }
        public List<int> DataTypeIds
        {
            get
            {
                // Ids 4, 3, 9 and 1, in that order; a fresh list is created per read.
                return new List<int>() { 4, 3, 9, 1 };
            }
        }

        /// <summary>
        /// Reads the static builder, which returns a new empty list, so no properties are declared.
        /// </summary>
        public List<ControlProperties> ControlProperties { get { return ControlsList(); } }

        public string ControlAssembly
        {
            get
            {
                DropDownFormProperty Control = new DropDownFormProperty();
                // The instance exists only to yield its assembly-qualified name; its constructor
                // runs on each read.
                return Control.GetType().AssemblyQualifiedName;
            }
        }
        #endregion

        #region Methods
        public static List<ControlProperties> ControlsList()
        {
            return new List<ControlProperties>();
        }

        public string ControlJson
        {
            get { return null; }
        }
        #endregion
    }
}
