namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// Constant values of app rows; Default is the roleids value that means every role (role id 0, "All").
/// </summary>
public static class AppConstants
{
    public const string Default = "0";
}
