namespace Ellano.Data.Enums
{
    /// <summary>
    /// Column data type. Values are stored as data type ids and names are compared as text, so
    /// every member keeps a value of its own.
    /// </summary>
    public enum DataType
    {
        Undefined = 0,
        String = 1,
        Text = 2,
        Integer = 3,
        Long = 4,
        Decimal = 5,
        Date = 6,
        DateTime = 7,
        Byte = 8,
        Boolean = 9,
        Object = 10,
        Int = 11,
        BigInt = 12,
        Blob = 13,
        DateTimeNT = 14,
        NVarchar = 15,
        Bool = 16,
        Number = 17,
        Numeric = 18,
        BooleanYesNo = 19,
        Float = 20,
        NUMBER = 21,
        INTEGER = 22,
        STRING = 23,
        TEXT = 24,
        DECIMAL = 25,
        DATETIME = 26,
        DATE = 27,
        BYTE = 28,
        BOOLEAN = 29,
        JsonArray = 30,
        KeyValue = 31,
        Files = 32,
    }
}
