/*
 * The widths One to Twelve equal their own numbers, and None comes after them at 13 rather than at
 * 0.
 */
namespace Ellano.Platform.Navigation.Enums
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
        None = 13
    }
}
