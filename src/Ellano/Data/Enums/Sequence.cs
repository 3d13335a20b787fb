namespace Ellano.Data.Enums
{
    /// <summary>
    /// Column-to-column comparison codes of the filter screens (the same numbers as Exp.Op's
    /// column operators).
    /// </summary>
    public enum Sequence
    {
        EqualColumn = 3,
        NotEqualColumn = 4,
        LessThanColumn = 9,
        LessThanorEqualColumn = 10,
        GreaterThanColumn = 11,
        GreaterThanorEqualColumn = 12
    }
}
