/*
 * Categories of app provider; numbering starts at 1, so 0 is unnamed.
 */
namespace Ellano.Platform.Apps.Enums;

public enum AppProviderType
{
    Dependent = 1,
    Premium = 2,
    Setting = 3,
    Report = 4,
    PremiumReport = 5,
    Hidden = 6
}
