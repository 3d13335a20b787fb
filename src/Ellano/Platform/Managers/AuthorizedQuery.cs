/*
 * Carries a select statement together with a list of parameters, both settable.
 */
using System.Collections.Generic;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;

namespace Ellano.Platform.Managers
{
    class AuthorizedQuery
    {
        public Select Select { get; set; }
        public List<Parameter> Parameters { get; set; }
    }
}
