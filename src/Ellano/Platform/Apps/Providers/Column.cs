/*
 * Describes a table column by name, data type, nullability, length and related table columns;
 * Table groups a list of these under a table name.
 */
using System.Collections.Generic;
using Ellano.Data.Enums;

namespace Ellano.Platform.Apps.Providers
{
    public class Column
    {
        public string ColumnName { get; set; }
        public DataType DataType { get; set; }
        public bool IsNull { get; set; }
        public int Length { get; set; }
        public List<Relation> Relations { get; set; }

        public Column(string ColumnName, DataType DataType, bool IsNull, int Length, List<Relation> Relations)
        {
            this.ColumnName = ColumnName;
            this.DataType = DataType;
            this.IsNull = IsNull;
            this.Length = Length;
            // The list is stored as given, so a null Relations stays null and later changes to the
            // caller's list show through here.
            this.Relations = Relations;
        }

        /// <summary>
        /// Chains to the full constructor with Length 0, so Column(name, type, true, rels) ends up
        /// with Length 0.
        /// </summary>
        public Column(string ColumnName, DataType DataType, bool IsNull, List<Relation> Relations) : this(ColumnName, DataType, IsNull, 0, Relations) { }
    }

    public class Relation
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }

        public Relation(string TableName, string ColumnName)
        {
            this.TableName = TableName;
            this.ColumnName = ColumnName;
        }
    }
}
