namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// App configuration kinds a stage change looks for among a form's configurations (AppConfigType).
/// </summary>
public enum AppConfigurationType
{
    CreateNew = 1,
    Workflow = 2
}
