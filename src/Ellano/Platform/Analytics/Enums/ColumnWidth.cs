/*
 * Twelve named column widths, One through Twelve, each equal to its integer 1 to 12.
 */
namespace Ellano.Platform.Analytics.Enums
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
        Twelve = 12
    }
}
