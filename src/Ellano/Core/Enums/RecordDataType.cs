namespace Ellano.Core.Enums
{
    /// <summary>
    /// Data type ids of report columns (ReportColumn.DataType), the values of
    /// Ellano.Platform.Analytics.Enums.DataType: ids are Int64, dates DateTime.
    /// </summary>
    public static class RecordDataType
    {
        public const int
            String = 1,
            Integer = 3,
            Guid = 4,
            DateTime = 7,
            Bool = 9;
    }
}
