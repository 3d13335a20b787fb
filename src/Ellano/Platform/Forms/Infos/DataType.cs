/*
 * Maps a row of ellanoforms_datatypes, pairing a data type's name and unique id with DbDataType;
 * GetQuery reads that table alone with no joins, and GetDefaultSort returns the highest datatypeid
 * first.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data;
using Ellano.Data.Enums;

namespace Ellano.Platform.Forms.Infos
{
    public class DataType : BaseInfo, IInfo
    {
        public long DataTypeId { get; set; }
        public string DataTypeName { get; set; }
        public string DataTypeUniqueId { get; set; }
        public string DbDataType { get; set; }
        public string __TableName => "ellanoforms_datatypes";

        public override Select GetQuery()
        {
            return new Select("ellanoforms_datatypes");
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("datatypeid", SortOrder.Desc));
            return sort;
        }
        /// <summary>
        /// DbDataType has no entry here, unlike the three other properties.
        /// </summary>
        public enum Property
        {
            DataTypeId,
            DataTypeName,
            DataTypeUniqueId
        }
    }
}
