/*
 * Builds query conditions from a column-name string, each method delegating to the matching Exp
 * factory, so results combine with & and |.
 */
using Ellano.Data.Expressions;

namespace Ellano.Data
{
    /// <summary>
    /// Conditions written from the column name: "statusid".Equal(1).
    /// </summary>
    public static class ExpressionExtensions
    {
        public static Exp Equal(this string column, object value) => Exp.Eq(column, value);

        /// <summary>
        /// Exp.Gt returns a negated less-than, which the dialects write as "&gt;".
        /// </summary>
        public static Exp GraterThen(this string column, object value) => Exp.Gt(column, value);

        public static Exp LessThen(this string column, object value) => Exp.Lt(column, value);
    }
}
