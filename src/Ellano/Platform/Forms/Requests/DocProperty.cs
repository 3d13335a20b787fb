/*
 * Request describing one property of a doc type as it appears on a form: its control, data type,
 * width, section, placeholder, and storage table and column. It also carries the column shape
 * found on DataTableColumn, namely length, scale, not-null, unique and the audit exclusion. Nested
 * settings for dropdown columns, autocomplete, validations and tags hang off it, and each of these
 * is null until set.
 */
#pragma warning disable S125
#pragma warning disable S1135

using System.Collections.Generic;

namespace Ellano.Platform.Forms.Requests;

public class DocProperty : Data.BaseRequest
{
    public long DocPropertyId { get; set; }
    public long DocTypeId { get; set; }
    public string? DocPropertyName { get; set; }
    public bool IsRequired { get; set; }
    public long ControlId { get; set; }
    /// <summary>
    /// PropertyWidth, UniqueId, ValidationId and SectionName are non-nullable strings without
    /// initializers, so they are null until assigned.
    /// </summary>
    public string PropertyWidth { get; set; }
    public string UniqueId { get; set; }
    public long DataTypeId { get; set; }
    public string ValidationId { get; set; }
    public bool IsMultiple { get; set; }
    public long FormId { get; set; }
    public List<DropDownColumn>? ddlColumnArray { get; set; }

    public AutoCompleteProperty? AutoComplete { get; set; }

    public List<Validation>? ValidationList { get; set; }

    public Tag? TagDetails { get; set; }

    public string? ControlJsonText { get; set; }

    /// <summary>
    /// The stage and role filters are single strings, and this type fixes no format for them.
    /// </summary>
    public string? IncludedStages { get; set; }

    public string? ExcludedStages { get; set; }

    public string? IncludedRoles { get; set; }

    public string? ExcludedRoles { get; set; }

    public long SectionId { get; set; }
    public string SectionName { get; set; }

    public string? PlaceHolder { get; set; }

    public string? PropTableName { get; set; }

    public string? PropColumnName { get; set; }

    public bool IsDefault { get; set; }

    public bool IsExcludeFromForm { get; set; }
    public bool IsUnique { get; set; }
    public bool IsContact { get; set; }
    public bool IsExtProperty { get; set; }
    public int Length { get; set; }
    public long IndexNumber { get; set; }
    public long Scale { get; set; }
    public bool NotNull { get; set; }
    public bool IsExcludeFromAudit { get; set; }
}
