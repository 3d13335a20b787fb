/*
 * Maps a row of ellano_columns, a column name with its data type id; GetQuery reads that table
 * alone, and GetDefaultSort puts the highest columnid first, so ids 3, 7 and 5 come back as 7, 5,
 * 3.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data;
using Ellano.Data.Enums;

namespace Ellano.Platform.Forms.Infos
{
    public class Column : BaseInfo, IInfo
    {
        public int ColumnId { get; set; }
        public string ColumnName { get; set; }
        public long DataTypeId { get; set; }
        public string __TableName => "ellano_columns";

        public override Select GetQuery()
        {
            return new Select("ellano_columns");
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("columnid", SortOrder.Desc));
            return sort;
        }
        public enum Property
        {
            ColumnId,
            ColumnName,
            DataTypeId
        }
    }
}
