/*
 * Priorities 1 to 3, so a higher value means higher priority.
 */
namespace Ellano.Platform.Automation.Enums
{
    public enum Priority
    {
        Low = 1,
        Medium = 2,
        High = 3
    }
}
