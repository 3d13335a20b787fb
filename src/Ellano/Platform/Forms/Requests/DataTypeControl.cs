/*
 * Request linking a control to a data type and to a doc property, all by id.
 */
namespace Ellano.Platform.Forms.Requests;

public class DataTypeControl : Data.BaseRequest
{
    public long DataTypeControlId { get; set; }
    public long ControlId { get; set; }
    public long DataTypeId { get; set; }
    public long DocPropertyId { get; set; }
}
