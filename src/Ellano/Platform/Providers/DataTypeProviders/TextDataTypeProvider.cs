/*
 * Describes the Text data type through IDataType. Its nvarchar(max) storage is the only Unicode
 * and the only unbounded column type among these providers.
 */
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Providers.DataTypeProviders
{
    public class TextDataTypeProvider : IDataType
    {
        public long DataTypeId => (long)Ellano.Data.Enums.DataType.Text;
        public string DataTypeUniqueId => Ellano.Platform.Forms.Resources.DataTypes.Text;
        public string DataTypeName => Ellano.Data.Enums.DataType.Text.ToString();
        public string DbDataType => "nvarchar(max)";
    }
}
