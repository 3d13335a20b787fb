/*
 * Numbers the aggregate functions from 1; an unset value is 0, which names no member.
 */
using Ellano.Platform.Navigation.Managers;

namespace Ellano.Platform.Navigation.Enums
{
    public enum AggregationType
    {
        None = 1,
        Count = 2,
        Sum = 3,
        Average = 4,
        Max = 5,
        Min = 6
    }
}
