namespace Ellano.Data.Enums
{
    /// <summary>
    /// Column data type. Values are stored as data type ids (a doc property's, the data type
    /// providers'), so the upper-case names a doc type's columns carry are the same types as their
    /// providers'; names are compared lower-cased.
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
        NUMBER = Long,
        INTEGER = Integer,
        STRING = String,
        TEXT = Text,
        DECIMAL = Decimal,
        DATETIME = DateTime,
        DATE = Date,
        BYTE = Byte,
        BOOLEAN = Boolean,
        JsonArray = 30,
        KeyValue = 31,
        Files = 32,
    }
}
