namespace Ellano.Data.Enums
{
    /// <summary>
    /// Filter operators. The first eight follow the filter codes of the report screens
    /// (1 =, 2 &lt;&gt;, 3 and 4 compare with a column, 5 &gt;, 6 &gt;=, 7 &lt;, 8 &lt;=).
    /// </summary>
    public enum ExpOp
    {
        Equal = 1,
        NotEqual = 2,
        In = 3,
        NotIn = 4,
        GreaterThan = 5,
        GreaterThanOrEqual = 6,
        LessThan = 7,
        LessThanOrEqual = 8,
        LessThanC = 9,
        LessThanOrEqualC = 10,
        GreaterThanC = 11,
        GreaterThanOrEqualC = 12,
        EQUALS = 20,
        NOT_EQUALS = 21,
        LESS_THAN = 22,
        LESS_THAN_OR_EQUALS = 23,
        GREATER_THAN = 24,
        GREATER_THAN_OR_EQUALS = 25,
        LIKE = 26,
        BETWEEN = 27,
        IN = 28,
        NOTIN = 29,
        IS_NULL = 30,
        IS_NOT_NULL = 31,
    }
}
