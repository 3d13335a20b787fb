/*
 * Holds the ids that link an imported record: the import row, table, record and import ids.
 * __TableName and GetDefaultSort throw NotSupportedException, so it is never read as a table.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Portability.Infos
{
    public class ImportRow : BaseInfo, IInfo
    {


        public long ImportRowId { get; set; }
        public int TableId { get; set; }
        public int RecordId { get; set; }
        public int ImportId { get; set; }

        public string __TableName => throw new NotSupportedException();

        public SortList GetDefaultSort()
        {
            throw new NotSupportedException();
        }

    }
}
