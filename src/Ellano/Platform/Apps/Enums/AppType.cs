/*
 * Kinds of app; values start at 1, leaving default 0 undefined.
 */
namespace Ellano.Platform.Apps.Enums;

public enum AppType
{
    App = 1,
    Setting = 2,
    Configuration = 3,
    Dev = 4,
    External = 5,
    Developer = 6,
    User = 7
}
