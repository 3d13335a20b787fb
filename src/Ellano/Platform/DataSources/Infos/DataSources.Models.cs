/*
 * Holds tabular data as column names, rows of string cells and an error message.
 */
using System.Collections.Generic;

namespace Ellano.Platform.DataSources.Infos;

public class TableData
{
    public List<string> columns { get; set; }
    public List<string[]> rows { get; set; }
    public string error { get; set; }
}
