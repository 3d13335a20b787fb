using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ellano.Data.Enums;
using Ellano.Data.Sql;

namespace Ellano.Data.Expressions
{
    /// <summary>
    /// A condition of a query. Each node is rendered by the dialect; its values travel as
    /// parameters named after the column (or the parameter name given), so "designationid" = 5
    /// becomes "(designationid)=(@designationid)" with parameter designationid = 5.
    /// Exp.Empty is one shared instance meaning "no condition": "&amp;" and "|" drop it and null
    /// operands, and the dialects leave out a where clause only for that instance.
    /// </summary>
    public class Exp : ISqlInstruction
    {
        public static readonly Exp Empty = new Exp();

        /// <summary>
        /// Always true: "1 = 1" in SQL, the empty filter for documents.
        /// </summary>
        public static readonly Exp True = new EqualColumnExp("1", "1");

        /// <summary>
        /// Operator codes of the filter screens.
        /// </summary>
        public enum Op
        {
            Eq = 1,
            Is = 1,
            Isnt = 2,
            EqualsColumn = 3,
            NotEqualsColumn = 4,
            Gt = 5,
            Ge = 6,
            Lt = 7,
            Le = 8,
            LessThanColumn = 9,
            LessThanOrEqualsColumn = 10,
            GreaterThanColumn = 11,
            GreaterThanOrEqualsColumn = 12,
            Contains = 15,
            NotIn = 29
        }

        protected Exp()
        {
        }

        public bool Not { get; private set; }

        public string ToString(ISqlDialect dialect)
        {
            return dialect.ToString(this);
        }

        public override string ToString()
        {
            return ToString(SqlDialect.Default());
        }

        /// <summary>
        /// The values the rendered text refers to, named as the dialect writes them.
        /// </summary>
        public virtual List<Parameter> GetParameters(ISqlDialect dialect)
        {
            return new List<Parameter>();
        }

        public static Exp operator &(Exp exp1, Exp exp2)
        {
            return Junction(exp1, exp2, true);
        }

        public static Exp operator |(Exp exp1, Exp exp2)
        {
            return Junction(exp1, exp2, false);
        }

        /// <summary>
        /// Returns a negated copy, so a shared expression is never changed.
        /// </summary>
        public static Exp operator !(Exp exp)
        {
            if (exp == null || exp == Empty) return exp;
            var copy = (Exp)exp.MemberwiseClone();
            copy.Not = !exp.Not;
            return copy;
        }

        private static Exp Junction(Exp exp1, Exp exp2, bool and)
        {
            var empty1 = exp1 == null || exp1 == Empty;
            var empty2 = exp2 == null || exp2 == Empty;
            if (empty1 && empty2) return Empty;
            if (empty1) return exp2;
            if (empty2) return exp1;
            return new JunctionExp(exp1, exp2, and);
        }

        public static Exp And(Exp exp1, Exp exp2) => exp1 & exp2;

        public static Exp Or(Exp exp1, Exp exp2) => exp1 | exp2;

        public static Exp Eq(string column, object value) => new EqualExp(column, value);

        public static Exp Eq(string column, object value, string paramName) => new EqualExp(column, value) { Paramname = paramName };

        public static Exp EqString(string column, string value) => new EqualExp(column, value);

        /// <summary>
        /// Compares upper(column) with the upper-cased value.
        /// </summary>
        public static Exp EqCaseInSensitive(string column, string value) => new EqualExp(column, value) { CaseInSensitive = true };

        public static Exp EqColumns(string column1, string column2) => new EqualColumnExp(column1, column2);

        public static Exp Lt(string column, object value) => new LGExp(column, value, false, false);

        public static Exp Lt(string column, object value, string paramName) => new LGExp(column, value, false, false) { Paramname = paramName };

        public static Exp Le(string column, object value) => new LGExp(column, value, true, false);

        public static Exp Le(string column, object value, string paramName) => new LGExp(column, value, true, false) { Paramname = paramName };

        // The dialects read a negated LGExp as the other direction: not "<" is ">", not "<=" is ">=".
        public static Exp Gt(string column, object value) => !Lt(column, value);

        public static Exp Gt(string column, object value, string paramName) => !Lt(column, value, paramName);

        public static Exp Ge(string column, object value) => !Le(column, value);

        public static Exp Ge(string column, object value, string paramName) => !Le(column, value, paramName);

        public static Exp LtColumns(string column1, string column2) => new LGExp(column1, column2, false, true);

        public static Exp GtColumns(string column1, string column2) => !new LGExp(column1, column2, false, true);

        public static Exp In(string column, IEnumerable values) => new InExp(column, values.Cast<object>().ToArray());

        public static Exp In(string column, Select subQuery) => new InExp(column, subQuery);

        /// <summary>
        /// Compares the column with the single value the sub query returns.
        /// </summary>
        public static Exp InQuery(string column, Select subQuery) => new InQueryExp(column, subQuery);

        public static Exp Like(string column, string str) => Like(column, str, SqlLikes.AnyWhere);

        public static Exp Like(string column, string str, SqlLikes likes) => new LikeExp(column, str, likes);

        public static Exp Null(string column) => new NullExp(column);

        /// <summary>
        /// From min, included, up to max, left out.
        /// </summary>
        public static Exp Between(string column, object minValue, object maxValue) => new BetweenExp(column, minValue, maxValue);
    }
}
