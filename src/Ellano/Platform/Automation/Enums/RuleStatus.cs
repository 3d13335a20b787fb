/*
 * Rule switch state: Enabled is 1, Disabled is 2; 0 names neither.
 */
namespace Ellano.Platform.Automation.Enums
{
    public enum RuleStatus
    {
        Enabled = 1,
         Disabled=2
    }
}
