using System.Collections.Generic;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;

namespace Ellano.Data.Sql
{
    /// <summary>
    /// A table or column name, or any SQL text standing for one ("t x", "count(*) as n").
    /// </summary>
    public class SqlIdentifier : ISqlInstruction
    {
        public SqlIdentifier(string identifier)
        {
            Identifier = identifier;
        }

        public string Identifier { get; }

        public string ToString(ISqlDialect dialect)
        {
            return dialect.Bracket(Identifier);
        }
    }

    /// <summary>
    /// An aggregate column; a null Column aggregates "*".
    /// </summary>
    public class SelectAgregate : ISqlInstruction
    {
        public string Column { get; set; }
        public string Alias { get; set; }
        public AgregateType AgregateType { get; set; }
        public bool IsPivot { get; set; }

        public string ToString(ISqlDialect dialect) => dialect.ToString(this);
    }

    /// <summary>
    /// A column written through a to_char pattern.
    /// </summary>
    public class FormatColumn : ISqlInstruction
    {
        public string Name { get; set; }
        public Format Format { get; set; }
        public DataType DataType { get; set; }
        public bool IsPivot { get; set; }
        public string DisplayName { get; set; }

        public string ToString(ISqlDialect dialect) => dialect.ToString(this);
    }

    public class JoinInfo
    {
        public Select.SqlJoin JoinType { get; set; }
        public ISqlInstruction With { get; set; }
        public Exp On { get; set; }
    }

    public class ForeignKeyInfo
    {
        public object With { get; set; }
        public string Column { get; set; }
    }

    /// <summary>
    /// A column definition of a Create or Alter. AllowNull set makes the column NOT NULL, as the
    /// dialect writes it.
    /// </summary>
    public class SqlColumn
    {
        public string Name { get; set; }
        public DataType DataType { get; set; }
        public bool AllowNull { get; set; }
        public object DefaultValue { get; set; }
        public int Length { get; set; }
        public List<ForeignKeyInfo> foreignkeys { get; } = new List<ForeignKeyInfo>();
        public ModifyType ModifyType { get; set; }
        public bool AppendIfNotExists { get; set; }
        public string ReName { get; set; }
        public bool Unique { get; set; }
        public string TableName { get; set; }
    }
}
