/*
 * Numbers the kinds of app configuration from List at 1 to SubForm at 11; 0 names no member.
 */
namespace Ellano.Platform.Navigation.Enums
{
    public enum AppConfigType
    {
        List = 1,
        Details = 2,
        Widget = 3,
        Settings = 4,
        WidgetItem = 5,
        WidgetSetting = 6,
        DetailSetting = 7,
        AutoComplete = 8,
        Print = 9,
        Status = 10,
        SubForm = 11
    }
}
