/*
 * Describes the ImagePicker control: script paths, JavaScript names, its key and the data type ids
 * it accepts. It returns an empty string for ControlAssembly and adds a static FormJson that, like
 * ControlJson, returns null. Values are computed on read with no shared state.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Providers.ControlProviders
{
    public class ImagePickerControlProvider : IControl
    {
        #region Properties
        public static string Assembly { get { return "Ellano.Platform.Providers.ControlProviders.ImagePickerControlProvider,Ellano.Platform.Providers.ControlProviders"; } }
        public string URL { get { return "platform/controls/imagepicker/imagepicker.component.js"; } }
        public string SettingsPageUrl { get { return "platform/controls/imagepicker/imagepicker.settings.js"; } }
        public string ControlName { get { return "ImagePicker"; } }
        public UniqueKey UniqueKey { get { return Controls.ImagePicker; } }
        public string JsVariableName { get { return "Ellano.Forms.Controls.ImagePicker"; } }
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
                // Ids 8, 2 and 1, in that order; a new list is created per read.
                return new List<int>() { 8, 2, 1 };
            }
        }

        /// <summary>
        /// Delegates to ControlsList, which returns a new empty list, so no properties are
        /// declared.
        /// </summary>
        public List<ControlProperties> ControlProperties { get { return ControlsList(); } }

        public string SettingJsVariableName { get { return "Ellano.Forms.Controls.ImagePicker_Settings"; } }
        public string ControlAssembly
        {
            get
            {
                // Returns an empty string rather than an assembly-qualified type name; no
                // form-property object is created.
                return "";
            }
        }
        #endregion

        #region Methods
        public static List<ControlProperties> ControlsList()
        {
            return new List<ControlProperties>();
        }
        #endregion

        /// <summary>
        /// Static, so it is read without an instance and is not one of the instance members the
        /// other providers share; it returns null.
        /// </summary>
        public static string FormJson
        {
            get { return null; }
        }

        public string ControlJson
        {
            // Returns null for every caller.
            get { return null; }
        }
    }
}
