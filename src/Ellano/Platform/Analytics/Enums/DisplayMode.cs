/*
 * Display targets DeskTop, Mobile or Both; Both is a separate value, not a flag combination.
 */
namespace Ellano.Platform.Analytics.Enums
{
    public enum DisplayMode
    {
        DeskTop = 1,
        Mobile = 2,
        Both = 3,
    }
}
