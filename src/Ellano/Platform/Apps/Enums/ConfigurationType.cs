namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// Type of an app configuration row (configurationtypeid).
/// </summary>
public enum ConfigurationType
{
    Form = 1
}
