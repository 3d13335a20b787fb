/*
 * Numbers the kinds of app setting from View at 1 to ExcludeRoles at 38, with every value written
 * out.
 */
namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// Values 1 to 9 are explicit; reordering members changes stored numbers.
/// </summary>
public enum SettingType
{
    View = 1,
    Create = 2,
    Update = 3,
    Delete = 4,
    Manage = 5,
    Import = 6,
    Export = 7,
    Administrate = 8,
    IncludeShowApp = 9,
    /// <summary>
    /// Action through Visibility run in alphabetical order, and ExcludeRoles follows them at 38. A
    /// new member needs an unused number.
    /// </summary>
    Action = 10,
    Add = 11,
    Administration = 12,
    App = 13,
    Configuration = 14,
    CreateApp = 15,
    DeActivate = 16,
    Default = 17,
    Dump = 18,
    Edit = 19,
    Feature = 20,
    Field = 21,
    Fields = 22,
    Global = 23,
    Listing = 24,
    Management = 25,
    Option = 26,
    Permission = 27,
    Permissions = 28,
    Portability = 29,
    Portlet = 30,
    PortletAction = 31,
    Read = 32,
    Series = 33,
    Table = 34,
    UserApp = 35,
    ViewPermission = 36,
    Visibility = 37,
    ExcludeRoles = 38
}
