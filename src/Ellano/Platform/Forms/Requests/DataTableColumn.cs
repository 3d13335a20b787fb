using Ellano.Data.Enums;

namespace Ellano.Platform.Forms.Requests;

/// <summary>
/// One column of a DataTable request. Length and Scale size the column, NotNull and IsUnique
/// constrain it, and the flags decide whether it shows on forms and in audits.
/// </summary>
public class DataTableColumn : Data.BaseRequest
{
    public long IndexNumber { get; set; }
    public int Length { get; set; }
    /// <summary>
    /// This hides the base Name with new, so code that goes through a BaseRequest reference does
    /// not see this value.
    /// </summary>
    public new string? Name { get; set; }
    public long DocPropertyId { get; set; }
    /// <summary>
    /// DataTypeId and the DataType enum both describe the type. This code does not keep them in
    /// step.
    /// </summary>
    public long DataTypeId { get; set; }

    public Ellano.Data.Enums.DataType DataType { get; set; }
    /// <summary>
    /// Constraints allow you to define rules regarding the values allowed in columns and therefore define
    /// the type of data that can go into a table.
    /// </summary>
    public string constraints { get; set; }

    public long Scale { get; set; }
    public bool NotNull { get; set; }
    public long ControlId { get; set; }
    public string PropertyWidth { get; set; }
    public bool IsUnique { get; set; }
    public bool IsContact { get; set; }
    public bool IsExcludeFormProperty { get; set; }
    public bool IsExcludeFromAudit { get; set; }
}
