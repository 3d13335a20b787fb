/*
 * Describes a form control through read-only properties: its unique key, name, page and settings
 * URLs, JavaScript variable names, property list, supported data type ids, assembly and JSON
 * definition.
 */
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Providers
{
    public interface IControl
    {
        UniqueKey UniqueKey { get; }
        string ControlName { get; }
        string URL { get; }
        string SettingsPageUrl { get; }
        string JsVariableName { get; }
        bool IsStaticControl { get; }
        string SettingJsVariableName { get; }
        List<ControlProperties> ControlProperties { get; }
        List<int> DataTypeIds { get; }
        string ControlAssembly { get; }
        string ControlJson { get; }
    }
}
