using System.Collections.Generic;
using Ellano.Data.Sql;

namespace Ellano.Data.Expressions
{
    /// <summary>
    /// Turns the values in rows into output columns, each the aggregate over the rows whose
    /// pivotColumn holds that value.
    /// </summary>
    public class Pivot
    {
        public List<object> rows = new List<object>();
        public SelectAgregate aggregationType;
        public ISqlInstruction pivotColumn;

        public string ToString(ISqlDialect dialect)
        {
            return dialect.ToString(this);
        }
    }
}
