namespace Ellano.Data.Enums
{
    /// <summary>
    /// Aggregate function; the dialect writes the member name as the SQL function.
    /// </summary>
    public enum AgregateType
    {
        None = 0,
        Sum = 1,
        Max = 2,
        Min = 3,
        Avg = 4,
        Count = 5,
        AvgIfNull = 6,
    }
}
