namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// When stage change action providers run: before (Changing) or after (Changed) the change.
/// </summary>
public enum ChangeStageType
{
    Changing = 1,
    Changed = 2
}
