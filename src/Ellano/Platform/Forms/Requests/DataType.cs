/*
 * Request pairing a data type id with its name.
 */
namespace Ellano.Platform.Forms.Requests;

public class DataType : Data.BaseRequest
{
    public long DataTypeId { get; set; }
    public string? DataTypeName { get; set; }
}
