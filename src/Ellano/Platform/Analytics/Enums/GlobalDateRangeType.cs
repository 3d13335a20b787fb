/*
 * Preset date ranges whose values are the ids that DateTimeHelper switches on; there 0 gives the
 * fiscal year and 13 uses the identity's own dates.
 */
namespace Ellano.Platform.Analytics.Enums
{
    public enum GlobalDateRangeType
    {
        None = 0,
        Today = 1,
        Yesterday = 2,
        Last7Days = 3,
        Last30Days = 4,
        ThisMonth = 5,
        LastMonth = 6,
        ThisQuarter = 7,
        LastQuarter = 8,
        YTD = 9,
        LastYear = 10,
        FiyYear = 11,
        PFiyYear = 12,
        CustomRange = 13
    }
}
