/*
 * Filter role kinds, View = 1 and Change = 2, with 0 left unnamed.
 */
namespace Ellano.Platform.Analytics.Enums
{
    public enum FilterRoleType
    {
        View = 1,
        Change = 2
    }
}
