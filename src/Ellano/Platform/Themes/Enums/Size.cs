/*
 * Sizes, dock positions and modal are listed, with None at zero, so an unset Size reads as None.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum Size
    {
        None = 0,
        Mini = 1,
        Medium = 2,
        Large = 3,
        ExtraLarge = 4,
        Auto = 5,
        DockRight=6,
        DockLeft=7,
        Modal=8,
        EightyPercent = 9
    }
}
