/*
 * Describes the Scan control through IControl. Along with the usual script paths, names and key,
 * it is marked as static, accepts only file data and names ScanFormProperty as its settings type.
 * The property list is empty, and every value is either fixed or built when it is read.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using DataTypes = Ellano.Data.Enums.DataType;
using Form = Ellano.Platform.Forms;
namespace Ellano.Platform.Providers.ControlProviders
{
    public class ScanControlProvider : IControl
    {
        public static string Assembly { get; } =
            $"Ellano.Platform.Providers.ControlProviders.{nameof(ScanControlProvider)},Ellano.Platform.Providers.ControlProviders";
        public string URL => "platform/controls/scan/scan.component.js";
        public string SettingsPageUrl => "platform/controls/scan/scan.settings.js";
        public string ControlName => "Scan";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.Scan;
        public string JsVariableName => "Ellano.Forms.Controls.Scan";
        /// <summary>
        /// The suffix is the singular _Setting, unlike the _Settings used by several other
        /// providers.
        /// </summary>
        public string SettingJsVariableName => "Ellano.Forms.Controls.Scan_Setting";
        /// <summary>
        /// Returns true, unlike most providers shown here, which return false.
        /// </summary>
        public bool IsStaticControl => true;
        public List<int> DataTypeIds =>
            new List<int> { (int)DataTypes.Files };
        public List<ControlProperties> ControlProperties => ControlsList();
        public string ControlAssembly
        {
            get
            {
                // The ScanFormProperty instance is made only so that GetType can be called; the
                // result is its assembly-qualified name.
                var settings = new ScanFormProperty();
                return settings.GetType().AssemblyQualifiedName;
            }
        }
        public static List<ControlProperties> ControlsList()
        {
            return new List<ControlProperties>();
        }
        public string ControlJson => null;
    }
}
