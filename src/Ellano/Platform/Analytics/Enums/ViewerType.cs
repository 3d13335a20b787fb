/*
 * Viewer layouts, numbered 1 to 5, so 0 has no name.
 */
namespace Ellano.Platform.Analytics.Enums
{
    public enum ViewerType
    {
        Table = 1,
        Template = 2,
        Calendar = 3,
        Map = 4,
        Card = 5
    }
}
