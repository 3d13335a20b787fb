/*
 * Scheduling intervals numbered after Events in alphabetical order, not by length. For example,
 * Daily is 2 and OneMinute is 10, so comparing values does not compare durations.
 */
namespace Ellano.Platform.Automation.Enums
{
    public enum SchedulerType
    {
        
        Events = 1,

        Daily = 2,

        FifteenMinute = 3,

        FiveMinute = 4,

        FortyFiveMinute = 5,

        HalfYearly = 6,

        Monthly = 7,

        NineHour = 8,

        OneHour = 9,

        OneMinute = 10,

        Quarterly = 11,

        SixHour = 12,

        ThirtyMinute = 13,

        ThreeHour = 14,

        ThreeMinute = 15,

        TwelveHour = 16,

        TwoHour = 17,

        TwoMinute = 18,

        Yearly = 19,

        Immediate = Events

    }
}
