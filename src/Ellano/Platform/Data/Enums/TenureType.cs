/*
 * Time units and recurrence periods numbered 1 to 16. The singular names from Day to Second are
 * aliases that equal the plural members.
 */
using Newtonsoft.Json;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Data.Enums
{
    public enum TenureType
    {
        Days = 1,

        Months = 2,

        Years = 3,

        Seconds = 4,

        Minutes = 5,

        Hours = 6,

        Week = 7,

        Quarter = 8,

        BiAnnual = 9,

        Annual = 10,

        /// <summary>
        /// Yearly (11) is a separate value and does not equal Years (3) or Annual (10).
        /// </summary>
        Yearly = 11,

        HalfYearly = 12,

        Quarterly = 13,

        Monthly = 14,

        Weekly = 15,

        Daily = 16,

        Day = Days,
        Hour = Hours,
        Minute = Minutes,
        Month = Months,
        Year = Years,
        Second = Seconds
    }
}
