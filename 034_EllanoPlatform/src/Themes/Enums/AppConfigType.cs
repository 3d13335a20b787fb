namespace Ellano.Platform.Themes.Enums
{
    /// <summary>
    /// The numbering starts at 1, so a zero value from an unset field matches no member.
    /// </summary>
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
        SubForm = 11,
        Add = 12,
        GridColumn = 13
    }
}
