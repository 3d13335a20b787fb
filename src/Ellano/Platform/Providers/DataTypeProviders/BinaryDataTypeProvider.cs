/*
 * Describes the Byte data type through IDataType. Its enum id and enum name are paired with a
 * unique id from resources and the database type string "Byte".
 */
using System;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Providers.DataTypeProviders
{
    public class BinaryDataTypeProvider : IDataType
    {
        public long DataTypeId => (long)Ellano.Data.Enums.DataType.Byte;
        public string DataTypeUniqueId => Ellano.Platform.Forms.Resources.DataTypes.Byte;
        public string DataTypeName => Ellano.Data.Enums.DataType.Byte.ToString();
        public string DbDataType => "Byte";
    }
}
