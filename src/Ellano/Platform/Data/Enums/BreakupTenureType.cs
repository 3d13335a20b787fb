/*
 * Numbers the sub-periods of a tenure in one range: half years 1–2, quarters 3–6, months 7–18,
 * weeks 19–22 and days of the month 23–53.
 */
using Newtonsoft.Json;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Data.Enums
{
    public enum BreakupTenureType
    {
        HalfYear1 = 1,
        HalfYear2 = 2,
        Quarter1 = 3,
        Quarter2 = 4,
        Quarter3 = 5,
        Quarter4 = 6,
        /// <summary>
        /// Month n is stored as n + 6; for example, Mar is 3 + 6 = 9.
        /// </summary>
        Jan = 7,
        Feb = 8,
        Mar = 9,
        Apr = 10,
        May = 11,
        Jun = 12,
        Jul = 13,
        Aug = 14,
        Sep = 15,
        Oct = 16,
        Nov = 17,
        Dec = 18,
        Week1 = 19,
        Week2 = 20,
        Week3 = 21,
        Week4 = 22,
        /// <summary>
        /// Day n is stored as n + 22; for example, Day15 is 15 + 22 = 37.
        /// </summary>
        Day1 = 23,
        Day2 = 24,
        Day3 = 25,
        Day4 = 26,
        Day5 = 27,
        Day6 = 28,
        Day7 = 29,
        Day8 = 30,
        Day9 = 31,
        Day10 = 32,
        Day11 = 33,
        Day12 = 34,
        Day13 = 35,
        Day14 = 36,
        Day15 = 37,
        Day16 = 38,
        Day17 = 39,
        Day18 = 40,
        Day19 = 41,
        Day20 = 42,
        Day21 = 43,
        Day22 = 44,
        Day23 = 45,
        Day24 = 46,
        Day25 = 47,
        Day26 = 48,
        Day27 = 49,
        Day28 = 50,
        Day29 = 51,
        Day30 = 52,
        Day31 = 53
    
    }
}
