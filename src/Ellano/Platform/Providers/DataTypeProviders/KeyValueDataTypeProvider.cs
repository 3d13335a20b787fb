using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Providers.DataTypeProviders
{
    /// <summary>
    /// Key/value pairs are stored as their JSON text.
    /// </summary>
    public class KeyValueDataTypeProvider : IDataType
    {
        public long DataTypeId => (long)Ellano.Data.Enums.DataType.KeyValue;
        public string DataTypeUniqueId => Ellano.Platform.Forms.Resources.DataTypes.Text;
        public string DataTypeName => Ellano.Data.Enums.DataType.KeyValue.ToString();
        public string DbDataType => "text";
    }
}
