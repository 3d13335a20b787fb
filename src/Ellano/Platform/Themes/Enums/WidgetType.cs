/*
 * Widget kinds are numbered 1 to 13, so zero is unnamed, and Detail and Details are separate
 * values.
 */
namespace Ellano.Platform.Themes.Enums
{
    public enum WidgetType
    {
        DashboardWidget = 1,
        AppWidget = 2,
        CommonWidget = 3,
        Component = 4,
        Default = 5,
        Detail = 6,
        Details = 7,
        Grid = 8,
        Html = 9,
        ImageText = 10,
        Report = 11,
        UC = 12,
        Widget = 13
    }
}
