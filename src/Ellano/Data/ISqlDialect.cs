/*
 * Dialect contract: each ToString overload renders one query model type to text, Bracket gives a
 * name in the dialect's form (InExp, InListExp and BetweenExp also use it for parameter names),
 * and the three properties supply fixed fragments.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;

namespace Ellano.Data
{
    /// <summary>
    /// Renders the query model in one database's language.
    /// </summary>
    public interface ISqlDialect
    {
        string InsertOrReplace { get; }
        string GetIdentityQuery { get; }
        char ParameterSymbol { get; }

        string Bracket(string name);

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
}
