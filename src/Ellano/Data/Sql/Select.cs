/*
 * Builds a select statement as mutable state that a dialect later turns into SQL and a parameter
 * list. Builder methods fill lists of tables, columns, joins, group-by columns and unions, combine
 * where and having conditions with the & operator, and set paging numbers. Each builder call
 * returns the same instance, so calls chain. ToString and GetParameters hand the instance to an
 * ISqlDialect, by default SqlDialect.Default(), and the getters at the end expose the state.
 * Because every call changes this object, reusing one Select for a second query carries the first
 * query's parts into it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;

namespace Ellano.Data.Sql
{
    /// <summary>
    /// A select statement built step by step; every step changes this instance and returns it.
    /// Conditions given to Where are joined with "and"; values travel as parameters.
    /// </summary>
    public class Select : IDmlQuery
    {
        /// <summary>
        /// These are the join kinds stored in JoinInfo; GetJoinsString writes any kind that is
        /// neither InnerJoin nor LeftJoin as a right outer join.
        /// </summary>
        public enum SqlJoin { InnerJoin, LeftJoin, RightJoin }

        /// <summary>
        /// Table entries are SqlIdentifier for names and SubExp for aliased sub queries;
        /// GetParameters reads parameters only from entries that are Exp, so plain names add none.
        /// </summary>
        private readonly List<ISqlInstruction> _tables = new List<ISqlInstruction>();
        private readonly List<ISqlInstruction> _columns = new List<ISqlInstruction>();
        private readonly List<JoinInfo> _joins = new List<JoinInfo>();
        /// <summary>
        /// Holds the raw strings given to GroupBy, in call order.
        /// </summary>
        private readonly List<object> _groupBy = new List<object>();
        private readonly List<Select> _unions = new List<Select>();
        /// <summary>
        /// OrderBy(SortList) replaces it and OrderBy(column, ascending) appends to it; it is never
        /// null, since a null list is swapped for a new one.
        /// </summary>
        private SortList _orderBy = new SortList();
        /// <summary>
        /// Both conditions start as Exp.Empty and grow through the &amp; operator; RemoveExp resets
        /// only _where.
        /// </summary>
        private Exp _where = Exp.Empty;
        private Exp _having = Exp.Empty;
        /// <summary>
        /// Holds raw SQL from FromQuery and is returned by GetQuery; it stays null unless set.
        /// </summary>
        private string _query;
        private bool _allColumns;
        private bool _distinct;
        /// <summary>
        /// The paging values start at 0 and are only stored here; the dialect reads them through
        /// FirstResult and MaxResults.
        /// </summary>
        private int _firstResult;
        private int _maxResults;

        public Select(params string[] tables)
        {
            // With no arguments, params yields an empty array, so the table list starts empty.
            From(tables);
        }

        public Select From(params string[] tables)
        {
            // Each name becomes a SqlIdentifier, so the dialect brackets it when rendering.
            _tables.AddRange(tables.Select(t => new SqlIdentifier(t)));
            return this;
        }

        public Select From(Select subQuery, string alias)
        {
            _tables.Add(new SubExp(subQuery, alias));
            return this;
        }

        /// <summary>
        /// Selects from the given SQL as a derived table named q.
        /// </summary>
        public Select FromQuery(string sql)
        {
            // The text is only kept; nothing here clears tables or columns, so the dialect
            // receives both this text and any From entries.
            _query = sql;
            return this;
        }

        public Select Columns(params string[] columns)
        {
            _columns.AddRange(columns.Select(c => new SqlIdentifier(c)));
            return this;
        }

        public Select AllColumns()
        {
            _allColumns = true;
            return this;
        }

        public Select Distinct()
        {
            _distinct = true;
            return this;
        }

        public Select SelectCount()
        {
            // Column stays null, so the count covers all rows.
            _columns.Add(new SelectAgregate { AgregateType = AgregateType.Count });
            return this;
        }

        public Select SelectCount(string column)
        {
            _columns.Add(new SelectAgregate { AgregateType = AgregateType.Count, Column = column });
            return this;
        }

        public Select SelectMonth(string column, string alias)
        {
            // The alias goes into DisplayName; DataType DateTime marks the source column as a date
            // for the month pattern.
            _columns.Add(new FormatColumn { Name = column, DisplayName = alias, Format = Format.MonthName, DataType = DataType.DateTime });
            return this;
        }

        public Select SelectYear(string column, string alias)
        {
            _columns.Add(new FormatColumn { Name = column, DisplayName = alias, Format = Format.Year, DataType = DataType.DateTime });
            return this;
        }

        public Select Where(Exp expression)
        {
            // Each call adds to the current condition rather than replacing it; call RemoveExp
            // first to start over.
            _where = _where & expression;
            return this;
        }

        public Select Where(string column, object value)
        {
            return Where(Exp.Eq(column, value));
        }

        public Exp Where()
        {
            return _where;
        }

        public Select InnerJoin(string table, Exp on) => Join(SqlJoin.InnerJoin, new SqlIdentifier(table), on);

        public Select InnerJoin(Select subQuery, string alias, Exp on) => Join(SqlJoin.InnerJoin, new SubExp(subQuery, alias), on);

        public Select LeftOuterJoin(string table, Exp on) => Join(SqlJoin.LeftJoin, new SqlIdentifier(table), on);

        public Select RightOuterJoin(string table, Exp on) => Join(SqlJoin.RightJoin, new SqlIdentifier(table), on);

        public Select RightOuterJoin(Select subQuery, string alias, Exp on) => Join(SqlJoin.RightJoin, new SubExp(subQuery, alias), on);

        /// <summary>
        /// Every join helper ends here, so the order of the calls is the order of the JoinInfo
        /// entries, and therefore of GetJoinsString output and of join parameters.
        /// </summary>
        private Select Join(SqlJoin type, ISqlInstruction with, Exp on)
        {
            _joins.Add(new JoinInfo { JoinType = type, With = with, On = on });
            return this;
        }

        public Select GroupBy(params string[] columns)
        {
            _groupBy.AddRange(columns);
            return this;
        }

        public Select Having(Exp expression)
        {
            _having = _having & expression;
            return this;
        }

        public Exp Having()
        {
            return _having;
        }

        /// <summary>
        /// Replaces the sort; null leaves it empty.
        /// </summary>
        public Select OrderBy(SortList sortList)
        {
            // The given list is kept, not copied, so a later OrderBy(column, ascending) also adds
            // to the caller's SortList.
            _orderBy = sortList ?? new SortList();
            return this;
        }

        public Select OrderBy(string column, bool ascending)
        {
            _orderBy.Add(new Sort(column, ascending ? SortOrder.Asc : SortOrder.Desc));
            return this;
        }

        public SortList OrderBy()
        {
            return _orderBy;
        }

        public Select Union(params Select[] selects)
        {
            // Unions are kept by reference; changes made to those selects later still show when
            // this query renders.
            _unions.AddRange(selects);
            return this;
        }

        public Select SetFirstResult(int firstResult)
        {
            _firstResult = firstResult;
            return this;
        }

        public Select SetMaxResults(int maxResults)
        {
            _maxResults = maxResults;
            return this;
        }

        /// <summary>
        /// Same as SetMaxResults; there is no separate top field.
        /// </summary>
        public Select Top(int count) => SetMaxResults(count);

        public override string ToString()
        {
            // Uses the default dialect at the time of the call, so the text changes if start-up
            // sets another dialect.
            return ToString(SqlDialect.Default());
        }

        public string ToString(ISqlDialect dialect)
        {
            return dialect.ToString(this);
        }

        public List<Parameter> GetParameters()
        {
            return GetParameters(SqlDialect.Default());
        }

        public List<Parameter> GetParameters(ISqlDialect dialect)
        {
            var list = new List<Parameter>();
            // Parameters are gathered in this order: sub-query tables, then each join's table
            // followed by its condition, then where, then having, then each union's own list.
            foreach (var table in _tables.OfType<Exp>()) list.AddRange(table.GetParameters(dialect));
            foreach (var join in _joins)
            {
                if (join.With is Exp with) list.AddRange(with.GetParameters(dialect));
                list.AddRange(join.On.GetParameters(dialect));
            }
            list.AddRange(_where.GetParameters(dialect));
            list.AddRange(_having.GetParameters(dialect));
            foreach (var union in _unions) list.AddRange(union.GetParameters(dialect));
            return list;
        }

        /// <summary>
        /// The where clause as " where …", or "" when there is none.
        /// </summary>
        public string GetExpString()
        {
            // This always renders with the default dialect, whatever dialect the rest of the query
            // uses; after RemoveExp, _where is Exp.Empty again and the result is "".
            return _where == Exp.Empty ? "" : " where " + _where.ToString(SqlDialect.Default());
        }

        public Select RemoveExp()
        {
            _where = Exp.Empty;
            return this;
        }

        /// <summary>
        /// The join clauses as the dialect writes them in the statement.
        /// </summary>
        public string GetJoinsString()
        {
            var dialect = SqlDialect.Default();
            var sql = new StringBuilder();
            foreach (var join in _joins)
            {
                // Example: an InnerJoin on table b with condition c gives " inner join ", then b
                // bracketed by the dialect, " on " and c's text. LeftJoin gives " left outer join
                // ".
                sql.Append(join.JoinType == SqlJoin.InnerJoin ? " inner join " : join.JoinType == SqlJoin.LeftJoin ? " left outer join " : " right outer join ");
                sql.AppendFormat("{0} on {1}", join.With.ToString(dialect), join.On.ToString(dialect));
            }
            return sql.ToString();
        }

        public Select RemoveJoins()
        {
            _joins.Clear();
            return this;
        }

        public bool GetDistinct() => _distinct;
        /// <summary>
        /// These getters return the live lists, so a caller that edits them changes this query.
        /// </summary>
        public List<ISqlInstruction> GetSelectedColumns() => _columns;
        public bool GetAllColumns() => _allColumns;
        public Pivot Pivot() => null;
        public string GetQuery() => _query;
        public List<ISqlInstruction> GetSelectedTables() => _tables;
        public List<JoinInfo> GetJoins() => _joins;
        public List<object> GetGroupBy() => _groupBy;
        public List<Select> Unions() => _unions;
        public bool IsRowLockEnabled() => false;
        public int MaxResults() => _maxResults;
        public int FirstResult() => _firstResult;
    }
}
