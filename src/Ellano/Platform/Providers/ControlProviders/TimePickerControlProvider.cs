/*
 * Supplies the TimePicker control's metadata through IControl: script paths, JavaScript names, a
 * key and a single raw data type id. It declares two configurable properties, LabelName and Width,
 * both starting as empty strings, and names no settings type. The property list is rebuilt on
 * every read.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Form = Ellano.Platform.Forms;
namespace Ellano.Platform.Providers.ControlProviders
{
    public class TimePickerControlProvider : IControl
    {
        public static string Assembly { get; } =
            $"Ellano.Platform.Providers.ControlProviders.{nameof(TimePickerControlProvider)},Ellano.Platform.Providers.ControlProviders";
        public string URL => "platform/controls/timepicker/timepicker.component.js";
        public string SettingsPageUrl => "platform/controls/timepicker/timepicker.settings.js";
        public string ControlName => "TimePicker";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.TimePicker;
        public string JsVariableName => "Ellano.Forms.Controls.TimePicker";
        public string SettingJsVariableName => "Ellano.Forms.Controls.TimePicker_Settings";
        public bool IsStaticControl => false;
        /// <summary>
        /// A single raw id, not a DataType enum member.
        /// </summary>
        public List<int> DataTypeIds => new List<int> { 7 };
        public List<ControlProperties> ControlProperties => ControlsList();
        public string ControlAssembly { get { return "";} }
        public static List<ControlProperties> ControlsList()
        {
            // A new list on each call, so callers can change it without affecting later reads of
            // ControlProperties.
            var _properties = new List<ControlProperties>();
            // Entries are added in order, LabelName first and then Width, and both defaults are
            // empty strings.
            _properties.Add(new ControlProperties(){ PropertyName = "LabelName", DefaultValue = "" });
            _properties.Add(new ControlProperties(){ PropertyName = "Width", DefaultValue = "" });
            return _properties;
        }
        public string ControlJson => null;
    }
}
