/*
 * Request describing a database table for a doc type: its name, primary key column, database type,
 * identity and audit flags, and optional partition column, plus nested columns and relations.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Requests;

public class DataTable : Data.BaseRequest
{
    public string? TableName { get; set; }
    public string? PrimaryKeyColumn { get; set; }
    public string? DbType { get; set; }
    public int DbTypeId { get; set; }
    public bool IsIdentity { get; set; }
    public bool IsExcludeFromAudit { get; set; }
    public long InstalledAppId { get; set; }
    public long DocTypeId { get; set; }
    public int index { get; set; }
    public string? PartitionColumn { get; set; }
    public bool EnablePartition { get; set; }
    public string? UniqueId { get; set; }

    /// <summary>
    /// The three lists are nullable and have no initializer, so they are null rather than empty
    /// until a caller assigns them.
    /// </summary>
    public List<DataTableColumn>? Columns { get; set; }
    public List<DocTypeRelation>? DoctypeRelation { get; set; }
    public List<DocPropertyRelation>? DocPropertyRelation { get; set; }
}
