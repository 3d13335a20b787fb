/*
 * Builds insert, update, delete and drop statements as text for an ISqlDialect. Each builder
 * gathers columns, values and conditions through chained calls that return the same instance.
 * ToString(dialect) writes the SQL, and GetParameters(dialect) returns the values its placeholders
 * refer to. Both must be called with the same dialect so that placeholder names and parameter
 * names match. The parameterless ToString uses SqlDialect.Default.
 */
using System.Collections.Generic;
using System.Linq;
using Ellano.Data.Expressions;

namespace Ellano.Data.Sql
{
    /// <summary>
    /// insert into table (columns) values (@columns) returning the key; each value is a parameter
    /// named after its column.
    /// </summary>
    public class Insert : IDmlQuery
    {
        private readonly string _table;
        private readonly string _pkColumn;
        /// <summary>
        /// Keys serve as both column names and parameter names. A later value for the same column
        /// replaces the earlier one.
        /// </summary>
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Insert(string table, string pkColumn)
        {
            _table = table;
            _pkColumn = pkColumn;
        }

        public Insert Values(IDictionary<string, object> values)
        {
            foreach (var value in values) _values[value.Key] = value.Value;
            return this;
        }

        /// <summary>
        /// Writes the key value given instead of letting the database assign one; an id of 0 keeps
        /// a key the values already hold (a row saved with its key among its values).
        /// </summary>
        public Insert AssignPk(object id)
        {
            // For example, with values {Id=5, Name="x"} and key column Id, AssignPk(0) keeps 5 and
            // AssignPk(7) writes 7. If Id is not among the values, AssignPk(0) adds Id=0.
            if (_values.ContainsKey(_pkColumn) && (id == null || id.ToString() == "0")) return this;
            _values[_pkColumn] = id;
            return this;
        }

        public override string ToString() => ToString(SqlDialect.Default());

        public string ToString(ISqlDialect dialect)
        {
            // The column list and the placeholder list both walk _values.Keys in the same order,
            // so the nth column meets the nth placeholder, e.g. ([name], [age]) values (@name,
            // @age).
            var columns = string.Join(", ", _values.Keys.Select(dialect.Bracket));
            var values = string.Join(", ", _values.Keys.Select(c => dialect.ParameterSymbol + c));
            var sql = dialect.InsertOrReplace + " into " + dialect.Bracket(_table) + " (" + columns + ") values (" + values + ")";
            // With a null or empty key column, no identity clause is added. Otherwise {{pkcolumn}}
            // in the dialect's identity template becomes the bracketed key.
            return string.IsNullOrEmpty(_pkColumn) ? sql : sql + " " + dialect.GetIdentityQuery.Replace("{{pkcolumn}}", dialect.Bracket(_pkColumn));
        }

        public List<Parameter> GetParameters(ISqlDialect dialect)
        {
            return _values.Select(v => new Parameter(v.Key, v.Value)).ToList();
        }
    }

    /// <summary>
    /// update table set column = @column, … where condition. A set value whose name the condition
    /// already uses for another value gets the parameter name column_new.
    /// </summary>
    public class Update : IDmlQuery
    {
        private readonly string _table;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        /// <summary>
        /// Starts empty. Where combines each new condition with &amp;, so repeated Where calls add
        /// AND terms.
        /// </summary>
        private Exp _where = Exp.Empty;

        public Update(string table)
        {
            _table = table;
        }

        public Update Value(string column, object value)
        {
            _values[column] = value;
            return this;
        }

        public Update Values(IDictionary<string, object> values)
        {
            foreach (var value in values) _values[value.Key] = value.Value;
            return this;
        }

        /// <summary>
        /// Column and value pairs: Values("statusid", 1, "lastupdateddate", now).
        /// </summary>
        public Update Values(params object[] columnValuePairs)
        {
            // The loop stops before a column that has no value after it, so Values("a", 1, "b")
            // sets only a.
            for (int i = 0; i + 1 < columnValuePairs.Length; i += 2)
                _values[columnValuePairs[i].ToString()] = columnValuePairs[i + 1];
            return this;
        }

        public Update Where(Exp expression)
        {
            _where = _where & expression;
            return this;
        }

        public override string ToString() => ToString(SqlDialect.Default());

        public string ToString(ISqlDialect dialect)
        {
            var names = SetNames(dialect);
            var sql = "update " + dialect.Bracket(_table) + " set " + string.Join(", ", _values.Keys.Select(c => dialect.Bracket(c) + " = " + dialect.ParameterSymbol + names[c]));
            // Without any Where call, no where clause is written, and the statement applies to
            // every row of the table.
            return _where == Exp.Empty ? sql : sql + " where " + _where.ToString(dialect);
        }

        public List<Parameter> GetParameters(ISqlDialect dialect)
        {
            var names = SetNames(dialect);
            // The set values come first, under the names SetNames chose, and the condition's own
            // parameters follow.
            return _values.Select(v => new Parameter(names[v.Key], v.Value)).Concat(_where.GetParameters(dialect)).ToList();
        }

        private Dictionary<string, string> SetNames(ISqlDialect dialect)
        {
            // Condition parameter names are compared with the leading symbol trimmed and without
            // regard to case. For example, with where statusid = @statusid, a set value for
            // StatusId is renamed StatusId_new, so the two values stay separate.
            var used = new HashSet<string>(_where.GetParameters(dialect).Select(p => p.ParameterName.TrimStart(dialect.ParameterSymbol)), System.StringComparer.OrdinalIgnoreCase);
            return _values.Keys.ToDictionary(c => c, c => used.Contains(c) ? c + "_new" : c);
        }
    }

    /// <summary>
    /// delete from table where condition.
    /// </summary>
    public class Delete : IDmlQuery
    {
        private readonly string _table;
        private Exp _where = Exp.Empty;

        public Delete(string table)
        {
            _table = table;
        }

        public Delete Where(Exp expression)
        {
            _where = _where & expression;
            return this;
        }

        public override string ToString() => ToString(SqlDialect.Default());

        public string ToString(ISqlDialect dialect)
        {
            var sql = "delete from " + dialect.Bracket(_table);
            // As with Update, a Delete without a condition writes no where clause and removes
            // every row.
            return _where == Exp.Empty ? sql : sql + " where " + _where.ToString(dialect);
        }

        public List<Parameter> GetParameters(ISqlDialect dialect) => _where.GetParameters(dialect);
    }

    /// <summary>
    /// drop table if exists table.
    /// </summary>
    public class Drop : IDdlQuery
    {
        private readonly string _table;

        public Drop(string table)
        {
            _table = table;
        }

        public override string ToString() => ToString(SqlDialect.Default());

        /// <summary>
        /// Nothing is parameterized here; the table name goes in bracketed by the dialect.
        /// </summary>
        public string ToString(ISqlDialect dialect) => "drop table if exists " + dialect.Bracket(_table);
    }
}
