/*
 * Parameters for a paged read: table, filter text, primary key column, page index and size, and
 * the columns to return.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Data
{
    public class GetOptions
    {
        public string TableName { get; set; }
        public string Filter { get; set; }
        public string PkColumn { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public List<string> Columns { get; set; }
    }
}
