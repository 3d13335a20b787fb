/*
 * Rule states 1 to 4; the underscore names alias Active and Complete.
 */
namespace Ellano.Platform.Automation.Enums
{
    public enum ActiveRuleStatus
    {
        Active = 1,
        InProgress = 2,
        Complete = 3,
        InActive = 4,

        _Active = Active,
        _Completed = Complete
    }
}
