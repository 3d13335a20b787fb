/*
 * Kinds of dependent item; 0 matches no member here.
 */
namespace Ellano.Platform.Apps.Enums;

public enum DependentType
{
    App = 1,
    Report = 2,
    Widget = 3,
    AppPortlet = 4,
    DashboardPortlet = 5,
    ChildApp = 6,
    Portlet = 7,
    Dashboard = 8,
    Dynamic = 9
}
