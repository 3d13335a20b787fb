/*
 * Describes the TextBox control through IControl, using a file-scoped namespace rather than a
 * block. It reports script paths, JavaScript names, a key and five accepted data types. It
 * declares a MaxLength property with an empty default, the same as TextArea, and names
 * TextBoxFormProperty as its settings type at read time.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using DataTypes = Ellano.Data.Enums.DataType;
using Form = Ellano.Platform.Forms;

namespace Ellano.Platform.Providers.ControlProviders;
public class TextBoxControlProvider : IControl
{
    public static string Assembly { get; } =
        $"Ellano.Platform.Providers.ControlProviders.{nameof(TextBoxControlProvider)},Ellano.Platform.Providers.ControlProviders";
    public string URL => "platform/controls/textbox/textbox.component.js";
    public string SettingsPageUrl => "platform/controls/textbox/textbox.settings.js";

    public string ControlName => "TextBox";
    /// <summary>
    /// Keys resolves through the enclosing namespace Ellano.Platform, so it is the same UniqueKey
    /// type the other providers name in full.
    /// </summary>
    public Keys.UniqueKey UniqueKey => Form.Resources.Controls.TextBox;
    public string JsVariableName => "Ellano.Forms.Controls.TextBox";
    /// <summary>
    /// The suffix is the singular _Setting.
    /// </summary>
    public string SettingJsVariableName => "Ellano.Forms.Controls.TextBox_Setting";
    public bool IsStaticControl => false;
    /// <summary>
    /// String, Decimal, Integer, Boolean and JsonArray, cast from the DataType enum, in a new list
    /// on each read.
    /// </summary>
    public List<int> DataTypeIds => new List<int> { (int)DataTypes.String, (int)DataTypes.Decimal, (int)DataTypes.Integer, (int)DataTypes.Boolean, (int)DataTypes.JsonArray };
    public List<ControlProperties> ControlProperties => ControlsList();
    public string ControlAssembly
    {
        get 
        {
            // The instance is created only so that GetType can be called; the result includes the
            // assembly version and culture.
            var settings = new TextBoxFormProperty();
            return settings.GetType().AssemblyQualifiedName;
        }
    }
    public static List<ControlProperties> ControlsList()
    {
        var _properties = new List<ControlProperties>();
        // The same single MaxLength entry with an empty default as in TextAreaControlProvider.
        _properties.Add(new ControlProperties(){ PropertyName = "MaxLength", DefaultValue = ""});
        return _properties;
    }
    public string ControlJson => null;
}
