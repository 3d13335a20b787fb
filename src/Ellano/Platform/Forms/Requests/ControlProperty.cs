/*
 * Request naming one property of a control, by control id, with its default value kept as a
 * string.
 */
namespace Ellano.Platform.Forms.Requests;

#pragma warning disable S101

public class ControlProperty : Data.BaseRequest
{
    public long ControlPropertyId { get; set; }
    public long ControlId { get; set; }
    public string? PropertyName { get; set; }
    public string? DefaultValue { get; set; }
}
