using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Providers.DataTypeProviders
{
    /// <summary>
    /// Json arrays (the values a multi-value control posts) are stored as their JSON text.
    /// </summary>
    public class JsonArrayDataTypeProvider : IDataType
    {
        public long DataTypeId => (long)Ellano.Data.Enums.DataType.JsonArray;
        public string DataTypeUniqueId => Ellano.Platform.Forms.Resources.DataTypes.Text;
        public string DataTypeName => Ellano.Data.Enums.DataType.JsonArray.ToString();
        public string DbDataType => "text";
    }
}
