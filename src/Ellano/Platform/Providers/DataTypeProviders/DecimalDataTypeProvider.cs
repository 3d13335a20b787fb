/*
 * Describes the Decimal data type through IDataType. The enum member supplies the id and name,
 * resources supply the unique id, and storage is decimal.
 */
using System;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Providers.DataTypeProviders
{
    public class DecimalDataTypeProvider : IDataType
    {
        public long DataTypeId => (long)Ellano.Data.Enums.DataType.Decimal;
        public string DataTypeUniqueId => Ellano.Platform.Forms.Resources.DataTypes.Decimal;
        public string DataTypeName => Ellano.Data.Enums.DataType.Decimal.ToString();
        public string DbDataType => "decimal";
    }
}
