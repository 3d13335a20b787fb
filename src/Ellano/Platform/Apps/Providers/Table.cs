/*
 * Names a table and holds its Columns list, stored exactly as passed to the constructor, null
 * included.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Apps.Providers
{
    public class Table
    {
        public string TableName { get; set; }
        public List<Column> Columns { get; set; }
        public Table(string TableName, List<Column> Columns)
        {
            this.TableName = TableName;
            this.Columns = Columns;
        }
    }
}
