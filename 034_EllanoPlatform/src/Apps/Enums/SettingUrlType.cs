namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// Explicit values 1 to 12; zero is not a member.
/// </summary>
public enum SettingUrlType
{
    Form = 1,
    Html = 2,
    JsFunction = 3,
    Status = 4,
    Delete = 5,
    Component = 6,
    Widget = 7,
    Report = 8,
    App = 9,
    Dashboard = 10,
    Dashboardgroup = 11,
    Procedure = 12,
    Resource = 13,
    Dynamic = 14
}
