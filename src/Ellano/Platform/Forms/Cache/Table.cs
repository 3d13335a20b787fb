/*
 * Cached table layout: a Table has a name, index, multiple flag and a Columns list that is null
 * until assigned. Each Column flags primary key and text type and holds its value as a string.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Cache
{
    public class Column
    {
        public string ColumnName { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsTextDbType { get; set; }
        public string Value { get; set; }
    }

    public class Table
    {
        public string TableName { get; set; }
        public int TableIndex { get; set; }
        public bool IsMultiple { get; set; }
        public List<Column> Columns { get; set; }
    }
}
