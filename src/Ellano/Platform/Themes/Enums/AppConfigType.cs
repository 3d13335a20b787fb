/*
 * Declares the kinds of app configuration as an enum whose members all carry explicit integer
 * values, so each member's number is set in the code rather than by its position.
 */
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
        Action = 12,
        Add = 13,
        App = 14,
        /// <summary>
        /// App and Application have distinct values, 14 and 15, so they never compare equal.
        /// </summary>
        Application = 15,
        Button = 16,
        Buttons = 17,
        Cards = 18,
        Configuration = 19,
        Configure = 20,
        ContextMenu = 21,
        Create = 22,
        DeActivate = 23,
        Edit = 24,
        Global = 25,
        GridColumn = 26,
        Icon = 27,
        LaunchSidebar = 28,
        Listing = 29,
        Record = 30,
        RecordControl = 31,
        RecordDetail = 32,
        RowAction = 33,
        SettingPage = 34,
        Lead = 35,
        DynamicAction = 36,

        /// <summary>
        /// Numbering runs without gaps across the blank line; a new member given an existing number
        /// would become an alias of that member.
        /// </summary>
        Menu = 37,
        TopLink = 38,
        DoubleEntryPopUp = 39
    }
}
