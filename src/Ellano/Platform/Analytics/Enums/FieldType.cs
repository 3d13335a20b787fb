namespace Ellano.Platform.Analytics.Enums
{
    /// <summary>
    /// Data type ids of report columns (ReportColumn.DataType) under the names the automation report
    /// providers use: the values of DataType.
    /// </summary>
    public static class FieldType
    {
        public const int
            String = (int)DataType.String,
            Text = (int)DataType.Text,
            Number = (int)DataType.Number,
            Date = (int)DataType.Date;
    }
}
