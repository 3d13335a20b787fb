/*
 * Numbers the dashboard, app and common widget types from 1 to 3.
 */
namespace Ellano.Platform.Navigation.Enums
{
    public enum WidgetType
    {
        DashboardWidget = 1,
        AppWidget = 2,
        CommonWidget = 3
    }
}
