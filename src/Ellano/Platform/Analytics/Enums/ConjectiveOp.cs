/*
 * Joins between filter conditions; None = 0 is the default value of the enum.
 */
namespace Ellano.Platform.Analytics.Enums
{
    public enum ConjectiveOp
    {
        None = 0,
        And = 1,
        Or = 2,
    }
}
