/*
 * Column request with an id, a name and a data type id; Validate is declared with new, so it hides
 * the base member only when called through a Column reference.
 */
namespace Ellano.Platform.Forms.Requests;

public class Column : Data.BaseRequest
{
    public int ColumnId { get; set; }
    public string? ColumnName { get; set; }
    public long DataTypeId { get; set; }

    public new Data.ActionResponse Validate(Data.ActionRequest request)
    {
        return null;
    }
}
