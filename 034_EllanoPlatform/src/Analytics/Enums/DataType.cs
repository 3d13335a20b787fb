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

        // Other names 027's providers use.
        SingleLineText = String,
        Number = Int64,
        UniqueIdentifier = String
    }
}
