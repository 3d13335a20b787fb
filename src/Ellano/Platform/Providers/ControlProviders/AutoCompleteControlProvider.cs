/*
 * Describes the AutoComplete form control through IControl: its component and settings scripts,
 * the JavaScript names they expose, its key, the data type ids it accepts and the form-property
 * type that holds its settings. Each member computes a fixed value when read, and the class keeps
 * no state, so instances need no setup or call order.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Providers.ControlProviders
{
    public class AutoCompleteControlProvider : IControl
    {
        #region Properties
        /// <summary>
        /// Type name and assembly name joined by a comma, the form Type.GetType accepts; no version
        /// or public key is part of it.
        /// </summary>
        public static string Assembly { get { return "Ellano.Platform.Providers.ControlProviders.AutoCompleteControlProvider,Ellano.Platform.Providers.ControlProviders"; } }
        public string URL { get { return "platform/controls/autocomplete/autocomplete.component.js"; } }
        public string SettingsPageUrl { get { return "platform/controls/autocomplete/autocomplete.settings.js"; } }
        public string ControlName { get { return "AutoComplete"; } }

        public UniqueKey UniqueKey
        {
            get
            {
                return Controls.AutoComplete;
            }
        }

        public string JsVariableName { get { return "Ellano.Forms.Controls.AutoComplete"; } }

        public string SettingJsVariableName
        {
            get
            {
                return "Ellano.Forms.Controls.autocomplete_settings";
            }
        }

        public List<ControlProperties> ControlProperties
        {
            // Delegates to the static builder below, which returns an empty list, so this control
            // declares no editable properties.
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
                // A new list is built on each read, so a caller that changes it does not alter
                // later reads.
                return new List<int>() { 4, 3, 1 };
            }
        }

        public string ControlAssembly
        {
            get
            {
                // An instance is created only to read its runtime type, so the constructor runs on
                // every read.
                AutoCompleteFormProperty Control = new AutoCompleteFormProperty();
                return Control.GetType().AssemblyQualifiedName;
            }
        }

        public string ControlJson
        {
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
