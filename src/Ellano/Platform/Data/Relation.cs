/*
 * Holds the child column, parent table, parent column and RelationType that link two tables.
 */
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.Data
{
    public class Relation
    {
        // Column Name in Child & Parent Table
        public string ColumnName { get; set; }
        public string ParentTable { get; set; }
        public string ParentColumn { get; set; }
        public RelationType RelationType { get; set; }
    }
}
