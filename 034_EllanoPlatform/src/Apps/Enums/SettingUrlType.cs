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
    AppSecurity = 13,
    Callback = 14,
    ConfigurationReference = 15,
    CsScript = 16,
    CustomFunction = 17,
    Dynamic = 18,
    ExternalScriptReference = 19,
    FormPageLoad = 20,
    Forms = 21,
    Function = 22,
    FunctionCall = 23,
    Generic = 24,
    JavaScript = 25,
    Javascript = 26,
    JavascriptFunction = 27,
    JsFileLink = 28,
    JsFunctionCall = 29,
    Jscode = 30,
    Legacy = 31,
    Link = 32,
    Menu = 33,
    NativeWrapper = 34,
    None = 35,
    PopupForm = 36,
    Resource = 37,
    SearchResult = 38,
    Self = 39,
    Static = 40,
    StaticJS = 41,
    Url = 42,
    UrlWithJsFunction = 43,
    VueRoute = 44,
    LinkDashboard = 45,
    LinkGroupDashboard = 46,
    LinkApp = 47,

    // Names the 037 integration app providers use.
    JsForm = 48,
    Notifications = 49
}
