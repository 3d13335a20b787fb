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
    Add = 10
}
