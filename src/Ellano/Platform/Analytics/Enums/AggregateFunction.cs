/*
 * Aggregation choices for a column, with None = 7 placed between Month and Day.
 */
namespace Ellano.Platform.Analytics.Enums
{
    public enum AggregateFunction
    {
        Count = 0,
        Sum = 1,
        Avg = 2,
        Max = 3,
        Min = 4,
        Year = 5,
        Month = 6,
        None = 7,
        Day = 8
    }
}
