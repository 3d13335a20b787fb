namespace Ellano.Platform.Portability.Enums
{
    /// <summary>
    /// Data type ids of import columns (ImportColumn.DataTypeId), as CreateFlatTableAsync maps
    /// them to table columns; numbered like the report column data types (7 is DateTime).
    /// </summary>
    public enum datatypes
    {
        String = 1,
        Text = 2,
        Number = 3,
        Long = 4,
        Decimal = 5,
        Date = 6,
        DateTime = 7,
        Attatchment = 8,
        Boolean = 9
    }
}
