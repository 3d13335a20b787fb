/*
 * Aggregation choices numbered from 1, so None is 1, not zero.
 */
using System.Xml.Serialization;

namespace Ellano.Platform.Themes.Enums;

public enum AggregationType
{
    None = 1,
    Count = 2,
    Sum = 3,
    Average = 4,
    Max = 5,
    Min = 6
}
