/*
 * Access levels numbered 1 to 3, with no member for 0.
 */
namespace Ellano.Platform.Automation.Enums
{
    public enum AccessType
    {
        Public = 1,
        Private = 2,
        System = 3
    }
}
