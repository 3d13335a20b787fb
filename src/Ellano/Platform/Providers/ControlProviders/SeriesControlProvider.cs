/*
 * Supplies the Series control's metadata through IControl: script paths, JavaScript names, a key
 * and four accepted data types. It has an empty property list, built by ControlsPropertiesList
 * instead of ControlsList as most providers here use. ControlAssembly is worked out at read time
 * from SeriesFormProperty.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using DataTypes = Ellano.Data.Enums.DataType;
using Form = Ellano.Platform.Forms;
namespace Ellano.Platform.Providers.ControlProviders
{
    public class SeriesControlProvider : IControl
    {
        public static string Assembly { get; } =
           $"Ellano.Platform.Providers.ControlProviders.{nameof(SeriesControlProvider)},Ellano.Platform.Providers.ControlProviders";
        public string URL => "platform/controls/series/series.component.js";
        public string SettingsPageUrl => "platform/controls/series/series.settings.js";
        public string ControlName => "Series";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.Series;
        public string JsVariableName => "Ellano.Forms.Controls.Series";
        public string SettingJsVariableName => "Ellano.Forms.Controls.Series_Setting";
        /// <summary>
        /// Calls ControlsPropertiesList on every read, so each caller gets a new empty list.
        /// </summary>
        public List<ControlProperties> ControlProperties => ControlsPropertiesList();

        public bool IsStaticControl => false;
        public List<int> DataTypeIds =>
            new List<int> { (int)DataTypes.Decimal, (int)DataTypes.Integer, (int)DataTypes.String, (int)DataTypes.JsonArray };
        public static List<ControlProperties> ControlsPropertiesList()
        {
            return new List<ControlProperties>();
        }
        public string ControlJson => null;
        public string ControlAssembly
        {
            get
            {
                // The instance is used only for GetType; the result is the full assembly-qualified
                // name of SeriesFormProperty.
                var settings = new SeriesFormProperty();
                return settings.GetType().AssemblyQualifiedName;
            }
        }
    }
}
