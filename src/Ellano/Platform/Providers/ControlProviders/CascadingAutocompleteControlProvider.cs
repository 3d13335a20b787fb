/*
 * Describes the CascadingAutocomplete control to the platform: script paths, JavaScript variable
 * names, its key, the data type ids it accepts and the form-property type behind it. Every member
 * is a fixed value computed on read, with no shared state and no required order of calls.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Providers.ControlProviders
{
    public class CascadingAutocompleteControlProvider : IControl
    {
        #region Properties
        /// <summary>
        /// Static, so it can be read without an instance; it joins type name and assembly name with
        /// a comma and carries no version.
        /// </summary>
        public static string Assembly { get { return "Ellano.Platform.Providers.ControlProviders.CascadingAutocompleteControlProvider,Ellano.Platform.Providers.ControlProviders"; } }
        public string URL { get { return "platform/controls/cascadingautocomplete/cascadingautocomplete.component.js"; } }
        public string SettingsPageUrl { get { return "platform/controls/cascadingautocomplete/cascadingautocomplete.settings.js"; } }
        public string ControlName { get { return "CascadingAutocomplete"; } }
        public UniqueKey UniqueKey { get { return Controls.CascadingAutocomplete; } }
        public string JsVariableName { get { return "Ellano.Forms.Controls.CascadingAutocomplete"; } }

        public bool IsStaticControl
        {
            get
            {
                return false;
            }
        }


        public string SettingJsVariableName { get { return "Ellano.Forms.Controls.CascadingAutocomplete_Settings"; } }

        public List<int> DataTypeIds
        {
            get
            {
                // Accepts ids 4 and 3 only, which is 1 fewer than the AutoComplete provider lists;
                // a fresh list is returned on each read.
                return new List<int>() { 4, 3 };
            }
        }
        public List<ControlProperties> ControlProperties
        {
            // Returns a new empty list on each read, so no properties are declared for this
            // control.
            get { return ControlsList(); }
        }
        public string ControlAssembly
        {
            get
            {
                // Built only to take its assembly-qualified type name; its constructor runs on
                // each read.
                CascadingAutocompleteFormProperty Control = new CascadingAutocompleteFormProperty();
                return Control.GetType().AssemblyQualifiedName;
            }
        }
        public string ControlJson
        {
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
