/*
 * Describes one checkbox option of a control: its text and value, its position, whether it is a
 * parent and the parent's name, and the multiple and switch modes, tied to doc and form properties
 * by id.
 */
namespace Ellano.Platform.Forms.Requests;

public class CheckBoxColumn
{
    public long CheckBoxColumnId { get; set; }
    public long DocPropertyId { get; set; }
    public string? ColumnText { get; set; }
    public string? ColumnValue { get; set; }
    public long ControlId { get; set; }
    public long IndexNumber { get; set; }
    public bool IsParent { get; set; }
    /// <summary>
    /// ControlName, ParentCheckBoxColumnName and Controluniqueid are non-nullable strings with no
    /// initializer, so they hold null until assigned.
    /// </summary>
    public string ControlName { get; set; }
    public string ParentCheckBoxColumnName { get; set; }
    public bool IsMultiple { get; set; }
    public bool IsSwitch { get; set; }
    public string Controluniqueid { get; set; }

    public long FormPropertyId { get; set; }
}
