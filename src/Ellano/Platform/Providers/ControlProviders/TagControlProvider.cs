/*
 * Describes the Tag control through IControl. The class is internal, so it is visible only inside
 * its own assembly. It is marked static, accepts one raw data type id, has an empty property list
 * and names TagFormProperty as its settings type.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Form = Ellano.Platform.Forms;

namespace Ellano.Platform.Providers.ControlProviders
{
    internal class TagControlProvider : IControl
    {
        public static string Assembly { get; } =
            $"Ellano.Platform.Providers.ControlProviders.{nameof(TagControlProvider)},Ellano.Platform.Providers.ControlProviders";
        /// <summary>
        /// The folder is tags, plural, while the file names use tag.
        /// </summary>
        public string URL => "platform/controls/tags/tag.component.js";
        public string SettingsPageUrl => "platform/controls/tags/tag.settings.js";
        public string ControlName => "Tag";
        public Ellano.Platform.Keys.UniqueKey UniqueKey => Form.Resources.Controls.Tag;
        public string JsVariableName => "Ellano.Forms.Controls.Tag";
        public string SettingJsVariableName => "Ellano.Forms.Controls.Tag_Setting";
        /// <summary>
        /// Returns true, as ScanControlProvider does.
        /// </summary>
        public bool IsStaticControl => true;
        public List<int> DataTypeIds => new List<int> { 1 };
        public List<ControlProperties> ControlProperties => ControlsList();
        public string ControlAssembly {
            get
            {
                // The instance is used only for GetType; the result is its assembly-qualified
                // name.
                var settings = new TagFormProperty();
                return settings.GetType().AssemblyQualifiedName;
            } }
        public static List<ControlProperties> ControlsList()
        {
            return new List<ControlProperties>();
        }
        public string ControlJson => null;
    }
}
