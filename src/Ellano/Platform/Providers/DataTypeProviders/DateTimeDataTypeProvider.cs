/*
 * Describes the DateTime data type to IDataType consumers. Its id and name come from one enum
 * member, and values are stored in a datetime column.
 */
using System;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Providers.DataTypeProviders
{
    public class DateTimeDataTypeProvider : IDataType
    {
        public long DataTypeId => (long)Ellano.Data.Enums.DataType.DateTime;
        public string DataTypeUniqueId => Ellano.Platform.Forms.Resources.DataTypes.DateTime;
        public string DataTypeName => Ellano.Data.Enums.DataType.DateTime.ToString();
        public string DbDataType => "datetime";
    }
}
