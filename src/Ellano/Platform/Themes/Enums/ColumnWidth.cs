/*
 * One to Twelve map to 1 to 12, and None is 13 rather than zero.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum ColumnWidth
    {
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8,
        Nine = 9,
        Ten = 10,
        Eleven = 11,
        Twelve = 12,
        None= 13,

        /// <summary>
        /// Full, TwelveColumn and TwelveInches all equal 12 and ThreeColumn equals 4, so converting
        /// 12 to text may yield any one of its names.
        /// </summary>
        Full = Twelve,
        TwelveColumn = Twelve,
        TwelveInches = Twelve,

        ThreeColumn = Four,
    }



}
