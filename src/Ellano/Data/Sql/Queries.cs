using System.Collections.Generic;

namespace Ellano.Data.Sql
{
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
