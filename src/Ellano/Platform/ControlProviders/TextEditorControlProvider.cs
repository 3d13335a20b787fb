/*
 * Describes the Text Editor form control through IControl: script and settings paths, display
 * name, key, script variable names and accepted data type ids, with no control properties.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;

namespace Ellano.Platform.ControlProviders;

public class TextEditorControlProvider : IControl
{
    /// <summary>
    /// Type name and assembly name, joined by a comma.
    /// </summary>
    public static string Assembly => $"Ellano.Platform.ControlProviders.TextEditorControlProvider,Ellano.Platform.Providers.ControlProviders";

    public string URL { get; } = "platform/controls/texteditor/texteditor.component.js";
    public string SettingsPageUrl { get; } = "platform/controls/texteditor/texteditor.settings.js";
    public string ControlName { get; } = "Text Editor";
    public UniqueKey UniqueKey => Controls.TextEditor;
    public string JsVariableName { get; } = "Ellano.Forms.Controls.TextEditor";
    public string SettingJsVariableName { get; } = "Ellano.Forms.Controls.TextEditor_Settings";


    public bool IsStaticControl => false;
    /// <summary>
    /// Each read builds a new list, so changes by one caller reach no other.
    /// </summary>
    public List<int> DataTypeIds => new List<int> {1, 2};

    /// <summary>
    /// Calls ControlsList on every read, giving a fresh empty list.
    /// </summary>
    public List<ControlProperties> ControlProperties => ControlsList();

    public string ControlAssembly { get; } = "";
    /// <summary>
    /// Get-only with no initializer, so it stays null.
    /// </summary>
    public string ControlJson { get; }


    public static List<ControlProperties> ControlsList()
    {
        var controlProperties = new List<ControlProperties>();


        return controlProperties;
    }
}
