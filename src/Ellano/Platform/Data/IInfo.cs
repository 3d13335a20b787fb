/*
 * Contract for read models that name their table and supply user columns, a default sort and a
 * base query.
 */
using Ellano.Data.Sorting;
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Data.Sql;

namespace Ellano.Platform.Data
{
    public interface IInfo
    {
        string __TableName { get;  }
        List<UserColumn> GetUserColumns();
        SortList GetDefaultSort();
        Select GetQuery();

    }
}
