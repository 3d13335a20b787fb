/*
 * Describes the ColorPicker control and, unlike the other providers in the document, supplies a
 * non-empty property list: LabelName, PlaceHolder, Width and Height. The remaining members return
 * constants computed on read: script paths, JavaScript names, its key, accepted data type ids and
 * its form-property type. The class holds no state.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Providers.ControlProviders
{
    public class ColorPickerControlProvider : IControl
    {
        #region Properties
        /// <summary>
        /// Named Assemblys here rather than Assembly; code that reads it by name must use this
        /// spelling.
        /// </summary>
        public static string Assemblys { get { return "Ellano.Platform.Providers.ControlProviders.ColorPickerControlProvider,Ellano.Platform.Providers.ControlProviders"; } }
        public string URL { get { return "platform/controls/colorpicker/colorpicker.component.js"; } }
        public string SettingsPageUrl { get { return "platform/controls/colorpicker/colorpicker.settings.js"; } }
        public string ControlName { get { return "ColorPicker"; } }
        /// <summary>
        /// The key used is Controls.Color, whose name differs from ControlName; the two values are
        /// independent.
        /// </summary>
        public UniqueKey UniqueKey { get { return Controls.Color; } }
        public string JsVariableName { get { return "Ellano.Forms.Controls.ColorPicker"; } }

        public string SettingJsVariableName { get { return "Ellano.Forms.Controls.colorpicker_settings"; } }

        public List<ControlProperties> ControlProperties { get { return ControlsList(); } }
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
                // Five ids are accepted: 4, 3, 1, 2 and 5. A new list is built on each read.
                return new List<int>() { 4, 3, 1, 2, 5 };
            }
        }

        public string ControlAssembly
        {
            get
            {
                // Instantiated only to read its assembly-qualified type name, so the constructor
                // runs per read.
                ColorPickerFormProperty Control = new ColorPickerFormProperty();
                return Control.GetType().AssemblyQualifiedName;
            }
        }

        #endregion

        #region Methods
        public static List<ControlProperties> ControlsList()
        {
            // A new list is built on every call, so each caller gets its own four fresh
            // ControlProperties objects that it can change without affecting others.
            List<ControlProperties> ControlsList = new List<ControlProperties>();
            // Entries are added in the order LabelName, PlaceHolder, Width, Height, and each has
            // an empty DefaultValue; the returned list keeps that order.
            ControlProperties LabelName = new ControlProperties() { PropertyName = "LabelName", DefaultValue = "" };
            ControlsList.Add(LabelName);
            ControlProperties PlaceHolder = new ControlProperties() { PropertyName = "PlaceHolder", DefaultValue = "" };
            ControlsList.Add(PlaceHolder);
            ControlProperties Width = new ControlProperties() { PropertyName = "Width", DefaultValue = "" };
            ControlsList.Add(Width);
            ControlProperties Height = new ControlProperties() { PropertyName = "Height", DefaultValue = "" };
            ControlsList.Add(Height);
            return ControlsList;
        }

        #endregion

        public string ControlJson
        {
            // Returns null; it sits outside the regions but belongs to the same IControl member
            // set.
            get { return null; }
        }
    }
}
