namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Data type ids of data list columns (DataListColumn.DataTypeId), numbered as the report
    /// column data types (1 string, 3 int, 4 long, 9 boolean).
    /// </summary>
    public static class ColumnTypeEnum
    {
        public const int Text = 1, Int = 3, Long = 4, Bool = 9;
    }
}
