/*
 * Describes the Long data type through IDataType. Its enum id and name stay together, and values
 * are stored in a bigint column.
 */
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Providers.DataTypeProviders
{
    public class LongDataTypeProvider : IDataType
    {
        public long DataTypeId => (long)Ellano.Data.Enums.DataType.Long;
        public string DataTypeUniqueId => Ellano.Platform.Forms.Resources.DataTypes.Long;
        public string DataTypeName => Ellano.Data.Enums.DataType.Long.ToString();
        public string DbDataType => "bigint";
    }
}
