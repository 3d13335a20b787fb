using System.Collections.Generic;
using System.Text;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;

namespace Ellano.Data.Sql
{
    /// <summary>
    /// Renders the query model in one database's language.
    /// </summary>
    public interface ISqlDialect
    {
        string InsertOrReplace { get; }
        string GetIdentityQuery { get; }
        bool SupportNotNamedParameters { get; }
        char ParameterSymbol { get; }

        string Bracket(string name);
        string ConcatColumns(string[] columns);
        void SetPagging(StringBuilder select, int max, int offset);

        string ToString(Exp expression);
        string ToString(Select select);
        string ToString(Create create);
        string ToString(Alter alter);
        string ToString(Pivot pivot);
        string ToString(SelectAgregate aggr);
        string ToString(FormatColumn frmtCol);
        string ToString(SortList sortlist);
        string ToString(Sort sort);
        string ToString(Copy copy);
    }

    /// <summary>
    /// Anything written into a query through the dialect: a name, a column form or a sub query.
    /// </summary>
    public interface ISqlInstruction
    {
        string ToString(ISqlDialect dialect);
    }

    /// <summary>
    /// A statement that reads or writes rows and carries its parameters.
    /// </summary>
    public interface IDmlQuery
    {
        string ToString(ISqlDialect dialect);
        List<Parameter> GetParameters(ISqlDialect dialect);
    }

    /// <summary>
    /// A statement that changes the schema; it has no parameters.
    /// </summary>
    public interface IDdlQuery
    {
        string ToString(ISqlDialect dialect);
    }

    /// <summary>
    /// The dialect that queries render with when none is given. Start-up sets it; before that it
    /// is the PostgreSQL dialect.
    /// </summary>
    public static class SqlDialect
    {
        private static ISqlDialect _default;

        public static ISqlDialect Default()
        {
            return _default ??= new Ellano.Data.DbProviders.PgSqlDbProvider.SqlDialect();
        }

        public static void Default(ISqlDialect dialect)
        {
            _default = dialect;
        }
    }
}
