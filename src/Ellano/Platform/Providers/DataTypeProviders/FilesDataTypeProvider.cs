using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Providers.DataTypeProviders
{
    /// <summary>
    /// Files (the file list a scan control posts) are stored as their JSON text.
    /// </summary>
    public class FilesDataTypeProvider : IDataType
    {
        public long DataTypeId => (long)Ellano.Data.Enums.DataType.Files;
        public string DataTypeUniqueId => Ellano.Platform.Forms.Resources.DataTypes.Text;
        public string DataTypeName => Ellano.Data.Enums.DataType.Files.ToString();
        public string DbDataType => "text";
    }
}
