/*
 * Describes the Integer data type through IDataType. Values are stored in an int column, while
 * DataTypeId itself is cast to long.
 */
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Providers.DataTypeProviders
{
    public class IntegerDataTypeProvider : IDataType
    {
        public long DataTypeId => (long)Ellano.Data.Enums.DataType.Integer;
        public string DataTypeUniqueId => Ellano.Platform.Forms.Resources.DataTypes.Integer;
        public string DataTypeName => Ellano.Data.Enums.DataType.Integer.ToString();
        public string DbDataType => "int";
    }
}
