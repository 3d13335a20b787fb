/*
 * Describes the DatePicker control: component and settings script paths, the JavaScript names, its
 * key, the single data type id it accepts and its form-property type. Values are computed on each
 * read from constants, with no stored state.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Providers.ControlProviders
{
    public class DatePickerControlProvider : IControl
    {
        #region Properties
        public static string Assembly { get { return "Ellano.Platform.Providers.ControlProviders.DatePickerControlProvider,Ellano.Platform.Providers.ControlProviders"; } }
        public string URL { get { return "platform/controls/datepicker/datepicker.component.js"; } }
        public string SettingsPageUrl { get { return "platform/controls/datepicker/datepicker.settings.js"; } }
        public string ControlName { get { return "DatePicker"; } }
        public UniqueKey UniqueKey { get { return Controls.DatePicker; } }
        public string JsVariableName { get { return "Ellano.Forms.Controls.DatePicker"; } }
        /// <summary>
        /// This name uses a _Settings suffix on the control name; it is not derived from
        /// JsVariableName.
        /// </summary>
        public string SettingJsVariableName { get { return "Ellano.Forms.Controls.DatePicker_Settings"; } }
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
                // Only id 7 is accepted, and a new one-element list is returned per read.
                return new List<int>() { 7 };
            }
        }

        /// <summary>
        /// Delegates to ControlsList, which returns an empty list, so no properties are declared.
        /// </summary>
        public List<ControlProperties> ControlProperties { get { return ControlsList(); } }

        public string ControlAssembly
        {
            get
            {
                // Created solely to read its runtime type; its constructor runs on each read of
                // the property.
                DatePickerFormProperty Control = new DatePickerFormProperty();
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
            // Declared inside the Methods region but is a property; it always returns null.
            get { return null; }
        }
        #endregion
    }
}
