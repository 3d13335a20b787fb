/*
 * A List<Sort> with an Add that builds each Sort from name and order, and a ToString handing the
 * whole list to the dialect.
 */
using System.Collections.Generic;
using Ellano.Data.Enums;
using Ellano.Data.Sql;

namespace Ellano.Data.Sorting
{
    /// <summary>
    /// Order-by entries in the order given.
    /// </summary>
    public class SortList : List<Sort>
    {
        public void Add(string propertyName, SortOrder order)
        {
            Add(new Sort(propertyName, order));
        }

        public string ToString(ISqlDialect dialect)
        {
            return dialect.ToString(this);
        }
    }
}
