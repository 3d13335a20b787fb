using Ellano.Data.Sql;

namespace Ellano.Data.NoSql
{
    /// <summary>
    /// The dialect document filters render with when none is given; start-up sets it.
    /// </summary>
    public static class NoSqlDialect
    {
        private static ISqlDialect _default;

        public static ISqlDialect Default()
        {
            return _default;
        }

        public static void Default(ISqlDialect dialect)
        {
            _default = dialect;
        }
    }
}
