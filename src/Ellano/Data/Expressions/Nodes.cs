/*
 * Filter nodes of the query model, each holding a condition's columns and values, with
 * GetParameters yielding the named values its text binds; turning a node into text is left to
 * ISqlDialect.ToString(Exp). Composite nodes (JunctionExp, SubExp, InQueryExp, and InExp with a
 * sub query) concatenate their children's parameters, so one call on the root gathers the whole
 * tree in left-to-right order. Nodes with nothing to bind fall back to base.GetParameters. Names
 * come from the column: raw in EqualExp, LGExp and LikeExp, and through dialect.Bracket in InExp,
 * InListExp and BetweenExp, so two nodes on one column yield the same name unless Paramname or
 * ParamName is changed.
 */
using System.Collections.Generic;
using System.Linq;
using Ellano.Data.Enums;
using Ellano.Data.Sql;

namespace Ellano.Data.Expressions
{
    /// <summary>
    /// column = value; with Valueiscolumn, Paramname = Value as SQL text.
    /// </summary>
    public class EqualExp : Exp
    {
        /// <summary>
        /// Paramname starts as the column name; give it another value when the same column is
        /// tested twice in one filter, or both parameters carry one name.
        /// </summary>
        public EqualExp(string column, object value)
        {
            Column = column;
            Value = value;
            Paramname = column;
        }

        public string Column { get; set; }
        public object Value { get; set; }
        public string Paramname { get; set; }
        /// <summary>
        /// When true, Value is SQL text for the right-hand side and GetParameters binds nothing.
        /// </summary>
        public bool Valueiscolumn { get; set; }
        public bool CaseInSensitive { get; set; }

        public override List<Parameter> GetParameters(ISqlDialect dialect)
        {
            if (Valueiscolumn) return base.GetParameters(dialect);
            // Only string values are upper-cased for CaseInSensitive, e.g. "abc" is bound as
            // "ABC"; numbers, dates and null pass through unchanged.
            var value = CaseInSensitive && Value is string s ? s.ToUpper() : Value;
            return new List<Parameter> { new Parameter(Paramname, value) };
        }
    }

    /// <summary>
    /// Compares two columns, so there is no value to bind and the base parameters are used.
    /// </summary>
    public class EqualColumnExp : Exp
    {
        public EqualColumnExp(string column1, string column2)
        {
            Column1 = new SqlIdentifier(column1);
            Column2 = new SqlIdentifier(column2);
        }

        public SqlIdentifier Column1 { get; }
        public SqlIdentifier Column2 { get; }
    }

    /// <summary>
    /// column in (values), each value a parameter column_0, column_1, …; or column in (sub query).
    /// </summary>
    public class InExp : Exp
    {
        public InExp(string column, object[] values)
        {
            Column = column;
            Values = values;
        }

        /// <summary>
        /// With a sub query Values stays null, which GetParameters reads as no listed values.
        /// </summary>
        public InExp(string column, Select subQuery)
        {
            Column = column;
            SubQuery = subQuery;
        }

        public string Column { get; }
        public object[] Values { get; }
        public Select SubQuery { get; }

        public override List<Parameter> GetParameters(ISqlDialect dialect)
        {
            var name = dialect.Bracket(Column);
            // Each value gets its own parameter named Bracket(Column) plus its index, e.g. two
            // values give the suffixes _0 and _1; null Values or an empty array gives an empty
            // list.
            var list = Values == null ? new List<Parameter>() : Values.Select((v, i) => new Parameter(name + "_" + i, v)).ToList();
            // Sub query parameters follow the listed ones.
            if (SubQuery != null) list.AddRange(SubQuery.GetParameters(dialect));
            return list;
        }
    }

    /// <summary>
    /// Binds one value under the bracketed column name; a null Value binds nothing.
    /// </summary>
    public class InListExp : Exp
    {
        public InListExp(string column, object value)
        {
            Column = column;
            Value = value;
        }

        public string Column { get; }
        public object Value { get; }

        public override List<Parameter> GetParameters(ISqlDialect dialect)
        {
            return Value == null ? base.GetParameters(dialect) : new List<Parameter> { new Parameter(dialect.Bracket(Column), Value) };
        }
    }

    /// <summary>
    /// column = (sub query).
    /// </summary>
    public class InQueryExp : Exp
    {
        /// <summary>
        /// The right-hand side is an unaliased SubExp, so every parameter comes from the sub query.
        /// </summary>
        public InQueryExp(string column, Select subQuery)
        {
            Column1 = new SqlIdentifier(column);
            Column2 = new SubExp(subQuery, null);
        }

        public SqlIdentifier Column1 { get; }
        public SubExp Column2 { get; }

        public override List<Parameter> GetParameters(ISqlDialect dialect) => Column2.GetParameters(dialect);
    }

    public class JunctionExp : Exp
    {
        public JunctionExp(Exp exp1, Exp exp2, bool and)
        {
            Exp1 = exp1;
            Exp2 = exp2;
            And = and;
        }

        public Exp Exp1 { get; }
        public Exp Exp2 { get; }
        public bool And { get; }

        public override List<Parameter> GetParameters(ISqlDialect dialect)
        {
            // Exp1's parameters come first, then Exp2's; both children must be non-null, and
            // repeated names are kept rather than merged.
            return Exp1.GetParameters(dialect).Concat(Exp2.GetParameters(dialect)).ToList();
        }
    }

    /// <summary>
    /// column &lt; value, or &lt;= with Equal; negated it reads &gt;= or &gt;. With Valueiscolumn the
    /// value is SQL text.
    /// </summary>
    public class LGExp : Exp
    {
        public LGExp(string column, object value, bool equal, bool valueIsColumn)
        {
            Column = new SqlIdentifier(column);
            Value = value;
            Equal = equal;
            Valueiscolumn = valueIsColumn;
            // As in EqualExp, the parameter name defaults to the unbracketed column text.
            Paramname = column;
        }

        public SqlIdentifier Column { get; }
        public object Value { get; }
        public bool Equal { get; }
        public bool Valueiscolumn { get; }
        public string Paramname { get; set; }

        public override List<Parameter> GetParameters(ISqlDialect dialect)
        {
            return Valueiscolumn ? base.GetParameters(dialect) : new List<Parameter> { new Parameter(Paramname, Value) };
        }
    }

    /// <summary>
    /// column &lt; (or &lt;=) a parameter named after the column.
    /// </summary>
    public class LGColumnExp : Exp
    {
        public LGColumnExp(string column, object value, bool equal)
        {
            Column = new SqlIdentifier(column);
            Value = value;
            Equal = equal;
        }

        public SqlIdentifier Column { get; }
        public object Value { get; }
        public bool Equal { get; }

        public override List<Parameter> GetParameters(ISqlDialect dialect)
        {
            // The parameter name is the identifier as the dialect writes it, not the raw column
            // text that LGExp uses.
            return new List<Parameter> { new Parameter(Column.ToString(dialect), Value) };
        }
    }

    /// <summary>
    /// Case-insensitive pattern match; Str is the pattern with '%' where the SqlLikes mode leaves
    /// the value open (anywhere unless only a start, end or exact match is asked for).
    /// </summary>
    public class LikeExp : Exp
    {
        public LikeExp(string column, string str, SqlLikes likes)
        {
            Column = column;
            ParamName = column;
            // Exact or a null str keeps str as given; otherwise '%' wildcards are added.
            if (str != null && !likes.HasFlag(SqlLikes.Exact))
            {
                var open = likes & SqlLikes.AnyWhere;
                // open keeps only the bits of likes that fall within AnyWhere; when none are set,
                // AnyWhere itself is used.
                if (open == 0) open = SqlLikes.AnyWhere;
                // EndsWith in open puts '%' in front and StartsWith puts it after, e.g. open =
                // StartsWith turns "abc" into "abc%".
                str = (open.HasFlag(SqlLikes.EndsWith) ? "%" : "") + str + (open.HasFlag(SqlLikes.StartsWith) ? "%" : "");
            }
            Str = str;
        }

        public string Column { get; }
        public string Str { get; }
        public string ParamName { get; set; }
        /// <summary>
        /// Removes every space from the bound pattern, inside words as well as around them.
        /// </summary>
        public bool Withoutspaces { get; set; }

        public override List<Parameter> GetParameters(ISqlDialect dialect)
        {
            // A null pattern binds nothing.
            if (Str == null) return base.GetParameters(dialect);
            return new List<Parameter> { new Parameter(ParamName, Withoutspaces ? Str.Replace(" ", "") : Str) };
        }
    }

    /// <summary>
    /// column from MinValue up to MaxValue, as parameters column_min and column_max.
    /// </summary>
    public class BetweenExp : Exp
    {
        public BetweenExp(string column, object minValue, object maxValue)
        {
            Column = column;
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public string Column { get; }
        public object MinValue { get; }
        public object MaxValue { get; }

        public override List<Parameter> GetParameters(ISqlDialect dialect)
        {
            var name = dialect.Bracket(Column);
            // Both bounds are always bound, null ones included, as Bracket(Column) followed by
            // _min and _max.
            return new List<Parameter> { new Parameter(name + "_min", MinValue), new Parameter(name + "_max", MaxValue) };
        }
    }

    /// <summary>
    /// A sub query in parentheses, with an optional alias.
    /// </summary>
    public class SubExp : Exp
    {
        /// <summary>
        /// alias may be null, as InQueryExp passes it.
        /// </summary>
        public SubExp(Select subQuery, string alias)
        {
            SubQuery = subQuery;
            Alias = alias;
        }

        public Select SubQuery { get; }
        public string Alias { get; }

        public override List<Parameter> GetParameters(ISqlDialect dialect) => SubQuery.GetParameters(dialect);
    }

    /// <summary>
    /// Holds only a column, so there is nothing to bind and the base parameters are used.
    /// </summary>
    public class NullExp : Exp
    {
        public NullExp(string column)
        {
            Column = column;
        }

        public string Column { get; }
    }
}
