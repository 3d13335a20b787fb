/*
 * Describes the Object data type through IDataType, with values stored as varchar(1500).
 */
using System;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Providers.DataTypeProviders
{
    public class ObjectDataTypeProvider : IDataType
    {
        public long DataTypeId => (long)Ellano.Data.Enums.DataType.Object;
        /// <summary>
        /// Unlike the other providers, the unique id here is the enum member's name rather than a
        /// resource string.
        /// </summary>
        public string DataTypeUniqueId => Ellano.Data.Enums.DataType.Object.ToString();
        public string DataTypeName => "Object";
        public string DbDataType => "varchar(1500)";
    }
}
