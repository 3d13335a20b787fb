using Ellano.Platform.Data;
using Ellano.Platform.Forms.Requests;
using System.Collections.Generic;

namespace Ellano.Platform.Objects.Forms.Requests;

public class Control : BaseRequest
{
    public long ControlId { get; set; }

    /// <summary>
    ///     Provides name of control.
    /// </summary>
    public string ControlName { get; set; }

    /// <summary>
    /// The URL and SettingsPageUrl values are passed through as given.
    /// </summary>
    public string URL { get; set; }
    public string SettingsPageUrl { get; set; }
    public string ControlUniqueId { get; set; }

    public string JsVariableName { get; set; }

    public bool IsStaticControl { get; set; }

    public string SettingJsVariableName { get; set; }

    public string Assembly { get; set; }

    /// <summary>
    ///     Control properties
    /// </summary>
    public List<ControlProperty> ControlProperties { get; set; }

    /// <summary>
    ///     Used to specify data type supported by control.
    /// </summary>
    public List<long> DataTypeIds { get; set; }

    /// <summary>
    /// InstalledAppIds is one string, unlike the list used for DataTypeIds.
    /// </summary>
    public string InstalledAppIds { get; set; }
    public string ControlJson { get; set; }
}
