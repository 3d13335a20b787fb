namespace Ellano.Platform.Data.Enums
{
    /// <summary>
    /// Data type ids of data-list columns (DataListColumn.DataTypeId), the values of
    /// Ellano.Platform.Analytics.Enums.DataType; LookUp (a column shown through its lookup) after them.
    /// </summary>
    public static class DataTypes
    {
        public const int
            Text = 2,
            Integer = 3,
            Boolean = 9,
            LookUp = 11;
    }
}
