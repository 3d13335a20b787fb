/*
 * Configures an autocomplete control whose choices come from a report, taking option text and
 * value from the report columns named in ReportColumnText and ReportColumnValue. It is linked to a
 * parent property by numeric ids and by a unique-id string.
 */
using Ellano.Platform.Analytics.Providers;

namespace Ellano.Platform.Forms.Requests;

public class CascadingAutocomplete
{
    public long CascadingId { get; set; }
    public long ControlId { get; set; }
    public long DocPropertyId { get; set; }
    public long FormPropertyId { get; set; }
    public long FormId { get; set; }
    public long ReportId { get; set; }
    public string? ReportColumnText { get; set; }
    public string? ReportColumnValue { get; set; }
    public string? ApplyFor { get; set; }
    /// <summary>
    /// The parent ids and ParentFormPropertyUniqueId are separate fields, and this type does not
    /// keep them in step.
    /// </summary>
    public long ParentFormPropertyId { get; set; }
    public long ParentDocPropertyId { get; set; }

    public Report? ReportRequest { get; set; }
    public string? ReportUniqueId { get; set; }
    public string? ControlUniqueId { get; set; }
    public string? FormUniqueId { get; set; }
    public string? ParentFormPropertyUniqueId { get; set; }
}
