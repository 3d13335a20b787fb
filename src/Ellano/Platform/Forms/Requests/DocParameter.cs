/*
 * Request carrying a doc type name, its primary key column and a dictionary of named parameter
 * values.
 */
using Ellano.Platform.Data;
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Requests;

public class DocParameter : BaseRequest
{
    public string? DocType { get; set; }
    public string? PrimaryKeyColumn { get; set; }
    public string? Pk_DatatypeUniqueKey { get; set; }
    /// <summary>
    /// Both the dictionary itself and any value in it may be null.
    /// </summary>
    public IDictionary<string, object?>? Parameters { get; set; }
}
