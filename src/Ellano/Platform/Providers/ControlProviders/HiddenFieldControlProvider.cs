/*
 * Describes the HiddenField control: script paths, lowercase JavaScript variable names, its key,
 * the data type ids it accepts and its form-property type. It accepts the widest id list among the
 * providers in the document. Each member is computed on read, and the class has no state.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Providers.ControlProviders
{
    public class HiddenFieldControlProvider : IControl
    {
        #region Properties
        public static string Assembly { get { return "Ellano.Platform.Providers.ControlProviders.HiddenFieldControlProvider,Ellano.Platform.Providers.ControlProviders"; } }
        public string URL { get { return "platform/controls/hiddenfield/hiddenfield.component.js"; } }
        public string SettingsPageUrl { get { return "platform/controls/hiddenfield/hiddenfield.settings.js"; } }
        public string ControlName { get { return "HiddenField"; } }
        public UniqueKey UniqueKey { get { return Controls.HiddenField; } }
        /// <summary>
        /// Both JavaScript names here are lowercase, unlike ControlName; they are separate strings,
        /// not derived from it.
        /// </summary>
        public string JsVariableName { get { return "Ellano.Forms.Controls.hiddenfield"; } }
        public string SettingJsVariableName { get { return "Ellano.Forms.Controls.hiddenfield_settings"; } }

        public List<ControlProperties> ControlProperties
        {
            // Uses ControlsPropertiesList, the same builder name the AutoComplete provider uses,
            // and gets back a new empty list.
            get { return ControlsPropertiesList(); }
        }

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
                // Nine ids, 3, 4, 1, 2, 5, 7, 8, 9 and 10, built into a new list on each read.
                return new List<int>() { 3, 4, 1, 2, 5, 7, 8, 9, 10 };
            }
        }

        public string ControlAssembly
        {
            get
            {
                // Instantiated only to read its type's assembly-qualified name, so the constructor
                // runs per read.
                HiddenFieldFormProperty Control = new HiddenFieldFormProperty();
                return Control.GetType().AssemblyQualifiedName;
            }
        }

        public string ControlJson
        {
            // Returns null.
            get { return null; }
        }
        #endregion

        #region Methods
        public static List<ControlProperties> ControlsPropertiesList()
        {
            return new List<ControlProperties>();
        }

        #endregion
    }
}
