namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// Doc property action provider types a stage change skips (ActionType).
/// </summary>
public enum DocPropertyActionType
{
    OnChanging = 1,
    OnChange = 2
}
