/*
 * Describes the FileDragNDrop control: script paths, JavaScript names, its key and the single data
 * type id it accepts. It names no form-property type, returning an empty string for
 * ControlAssembly where other providers build an instance. Values are computed on read and nothing
 * is stored.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Providers.ControlProviders
{
    public class FileDragNDropControlProvider : IControl
    {
        #region Properties
        public static string Assembly { get { return "Ellano.Platform.Providers.ControlProviders.FileDragNDropControlProvider,Ellano.Platform.Providers.ControlProviders"; } }
        public string URL { get { return "platform/controls/filedragndrop/filedragndrop.component.js"; } }
        public string SettingsPageUrl { get { return "platform/controls/filedragndrop/filedragndrop.settings.js"; } }
        public string ControlName { get { return "FileDragNDrop"; } }
        public UniqueKey UniqueKey { get { return Controls.FileDragNDrop; } }
        public string JsVariableName { get { return "Ellano.Forms.Controls.FileDragNDrop"; } }

        public string SettingJsVariableName { get { return "Ellano.Forms.Controls.FileDragNDrop_Settings"; } }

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
                // Accepts id 4 only, in a new list built on each read.
                return new List<int>() { 4 };
            }
        }

        /// <summary>
        /// Delegates to ControlsList, which returns a new empty list, so no properties are
        /// declared.
        /// </summary>
        public List<ControlProperties> ControlProperties { get { return ControlsList(); } }

        public string ControlAssembly
        {
            get
            {
                // Returns an empty string instead of an assembly-qualified type name, and no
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

        public string ControlJson
        {
            // Returns null, the same as ControlJson in the other providers.
            get { return null; }
        }
        #endregion
    }
}
