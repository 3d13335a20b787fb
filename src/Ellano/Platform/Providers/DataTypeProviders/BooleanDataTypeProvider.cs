/*
 * Describes the Boolean data type through IDataType. The same enum member supplies both the
 * numeric id and the name, and values are stored as bit.
 */
using System;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Providers.DataTypeProviders
{
    public class BooleanDataTypeProvider : IDataType
    {
        public long DataTypeId => (long)Ellano.Data.Enums.DataType.Boolean;
        public string DataTypeUniqueId => Ellano.Platform.Forms.Resources.DataTypes.Boolean;
        public string DataTypeName => Ellano.Data.Enums.DataType.Boolean.ToString();
        public string DbDataType => "bit";
    }
}
