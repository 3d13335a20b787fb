/*
 * Describes the FolderUpload control: its script paths, JavaScript names, key and the single data
 * type id it accepts. Like FileDragNDrop it returns an empty string for ControlAssembly rather
 * than a form-property type name. All values are computed on read with no stored state.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Providers.ControlProviders
{
    public class FolderUploadControlProvider : IControl
    {
        #region Properties
        public static string Assembly { get { return "Ellano.Platform.Providers.ControlProviders.FolderUploadControlProvider,Ellano.Platform.Providers.ControlProviders"; } }
        /// <summary>
        /// The scripts sit in a folderdraganddrop folder, not one named after ControlName, and the
        /// settings file ends in .setting.js; both paths are used as written.
        /// </summary>
        public string URL { get { return "platform/controls/folderdraganddrop/folderupload.component.js"; } }
        public string SettingsPageUrl { get { return "platform/controls/folderdraganddrop/folderupload.setting.js"; } }
        public string ControlName { get { return "FolderUpload"; } }
        public UniqueKey UniqueKey { get { return Controls.FolderUpload; } }
        public string JsVariableName { get { return "Ellano.Forms.Controls.FolderUpload"; } }

        public string SettingJsVariableName { get { return "Ellano.Forms.Controls.FolderUpload_Settings"; } }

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
                // Only id 4 is accepted; a new list is returned on each read.
                return new List<int>() { 4 };
            }
        }

        public List<ControlProperties> ControlProperties
        {
            // Returns a new empty list, so this control has no declared properties.
            get { return ControlsList(); }
        }

        public string ControlAssembly
        {
            get
            {
                // No form-property type is named here; an empty string is returned and nothing is
                // instantiated.
                return "";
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
            // Returns null for every caller.
            get { return null; }
        }
        #endregion
    }
}
