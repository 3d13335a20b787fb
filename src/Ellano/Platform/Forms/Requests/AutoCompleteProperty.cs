/*
 * Settings for an autocomplete field that gets its options from a report or data list. It names
 * the columns that supply the display text, the filter value, the id and the returned id, and it
 * can point at a second report used for totals. For the report, form and app configuration it
 * carries both numeric ids and unique-id strings, and nothing here keeps each pair consistent.
 */
using Ellano.Platform.Analytics.Providers;
namespace Ellano.Platform.Forms.Requests;
#pragma warning disable S125
public class AutoCompleteProperty
{
    public long AutoCompletePropertyId { get; set; }

    public long ReportId { get; set; }

    public string? DataListName { get; set; }

    public string? AutoCompleteTextColumn { get; set; }

    public string? AutoCompleteFilterColumn { get; set; }

    public string? AutoCompleteIdColumn { get; set; }

    public string? AutoCompleteReturnIdColumn { get; set; }

    /// <summary>
    /// These explicit false defaults are the same as the bool default, so multi-select, tag-select,
    /// the include-all option and total report data all stay off unless a caller sets them.
    /// </summary>
    public bool IsMultiSelect { get; set; } = false;

    public long DocPropertyId { get; set; }

    public bool IsTagSelect { get; set; } = false;

    public long FormId { get; set; }

    public long AppConfigId { get; set; }

    public string? Parameters { get; set; }

    public bool IsIncludeAllOption { get; set; } = false;

    public string? RoleSetting { get; set; }

    public string? FormUniqueId { get; set; }

    /// <summary>
    /// ReportRequest and TotalReportDataReportRequest hold whole Report objects next to the plain
    /// ReportId and TotalDataReportId numbers, and either can be null.
    /// </summary>
    public Report? ReportRequest { get; set; }

    public string? ReportUniqueId { get; set; }

    public string? TextFormPropertyName { get; set; }

    public bool ShowTotalReportData { get; set; } = false;

    public long TotalDataReportId { get; set; }

    public string? MappingIdColumn { get; set; }

    public string? MappingTextColumn { get; set; }

    public string? TotalDataReportName { get; set; }

    public string? AdditionalDataColumn { get; set; }

    public long FormPropertyId { get; set; }

    public string? AppConfigurationUniqueId { get; set; }

    public Report? TotalReportDataReportRequest { get; set; }
}
