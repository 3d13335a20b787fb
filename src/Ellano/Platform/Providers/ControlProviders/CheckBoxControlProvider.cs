/*
 * Describes the CheckBox control: where its component and settings scripts live, the JavaScript
 * names they register under, its key, the data type ids it accepts and its form-property type. All
 * members are computed on read from constants, and nothing is stored between calls.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Providers.ControlProviders
{
    public class CheckBoxControlProvider : IControl
    {
        #region Properties
        public static string Assembly { get { return "Ellano.Platform.Providers.ControlProviders.CheckBoxControlProvider,Ellano.Platform.Providers.ControlProviders"; } }
        public string URL { get { return "platform/controls/checkbox/checkbox.component.js"; } }
        public string SettingsPageUrl { get { return "platform/controls/checkbox/checkbox.settings.js"; } }
        public string ControlName { get { return "CheckBox"; } }
        /// <summary>
        /// The key comes from the Controls class of keys and is returned unchanged on each read.
        /// </summary>
        public UniqueKey UniqueKey { get { return Controls.CheckBox; } }
        public string JsVariableName { get { return "Ellano.Forms.Controls.CheckBox"; } }

        public string SettingJsVariableName { get { return "Ellano.Forms.Controls.CheckBox_Settings"; } }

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
                // Ids 1, 2 and 9, in that order; a new list is made per read, so edits by one
                // caller do not leak to another.
                return new List<int>() { 1, 2, 9 };
            }
        }

        public List<ControlProperties> ControlProperties
        {
            // Reads the static builder, which hands back a new empty list, so the control has no
            // declared properties.
            get { return ControlsList(); }
        }

        public string ControlAssembly
        {
            get
            {
                // Created just to obtain its type name; any work its constructor does happens on
                // each read.
                CheckBoxFormProperty Control = new CheckBoxFormProperty();
                return Control.GetType().AssemblyQualifiedName;
            }
        }

        public string ControlJson
        {
            // No JSON is supplied for this control; callers get null.
            get { return null; }
        }
        #endregion

        #region Methods
        public static List<ControlProperties> ControlsList()
        {
            return new List<ControlProperties>();
        }
        #endregion
    }
}
