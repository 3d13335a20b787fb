namespace Ellano.Platform.Analytics.Enums
{
    /// <summary>
    /// Data Type for the Column in Report
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Values start at 1, so a default of 0 matches no data type.
        /// </summary>
        String = 1,
        Text = 2,
        Int32 = 3,
        Int64 = 4,
        Decimal = 5,
        Date = 6,
        DateTime = 7,
        Byte = 8,
        Boolean = 9,
        Object = 10,
        DataList = 11,

        SingleLineText = String,
        Number = Int64,
        UniqueIdentifier = String,

        Long = Int64,
        Int = Int32,
        Integer = Int32,

        Short = 12
    }

    /// <summary>
    /// Report column data types as the ints ReportColumn.DataType holds.
    /// </summary>
    public static class EntityAttributeType
    {
        public const int String = (int)DataType.String, Int = (int)DataType.Int32, Byte = (int)DataType.Byte;
    }
}
