/*
 * Legend placements and styles, numbered 1 to 8, so 0 has no name.
 */
namespace Ellano.Platform.Analytics.Enums
{
    public enum LegendType
    {
        Top = 1,
        Right = 2,
        Bottom = 3,
        Left = 4,
        Simple = 5,
        Pageable = 6,
        Popup = 7,
        Google = 8
    }
}
