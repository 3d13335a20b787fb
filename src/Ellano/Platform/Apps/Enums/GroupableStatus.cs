namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// Whether a user app may be grouped (groupablestatusid ints).
/// </summary>
public static class GroupableStatus
{
    public const int Inactive = 0, Active = 1;
}
