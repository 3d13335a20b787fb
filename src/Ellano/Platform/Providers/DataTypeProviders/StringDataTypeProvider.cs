/*
 * Describes the String data type through IDataType. Values go into varchar(500), shorter than the
 * Object type's 1500 and the Text type's max.
 */
using System;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Providers.DataTypeProviders
{
    public class StringDataTypeProvider : IDataType
    {
        public long DataTypeId => (long)Ellano.Data.Enums.DataType.String;
        public string DataTypeUniqueId => Ellano.Platform.Forms.Resources.DataTypes.String;
        public string DataTypeName => Ellano.Data.Enums.DataType.String.ToString();
        public string DbDataType => "varchar(500)";
    }
}
