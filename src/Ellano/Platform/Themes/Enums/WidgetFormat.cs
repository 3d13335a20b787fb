/*
 * Widget formats are numbered 1 to 9, so default(WidgetFormat), which is zero, has no name.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum WidgetFormat
    {
        File = 1,
        EmbeddedResource = 2,
        List = 3,

        Detail = 4,
        Named = 5,
        Modern = 6,

        Html = 7,
        Default = 8,

        ApexChart = 9,
    }
}
