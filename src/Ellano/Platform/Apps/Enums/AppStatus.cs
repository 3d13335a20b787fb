namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// Status of an app or app configuration row (appstatusid).
/// </summary>
public enum AppStatus
{
    Created = 1,
    Active = 2,
    Activated = Active,
    Published = 3
}
