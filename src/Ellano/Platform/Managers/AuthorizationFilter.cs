/*
 * Pairs a filter expression with an inner select query.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sql;

namespace Ellano.Platform.Managers
{
    class AuthorizationFilter
    {
        public Exp Filter { get; set; }
        public Select InnerQuery { get; set; }

    }
}
