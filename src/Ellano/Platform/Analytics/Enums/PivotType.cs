/*
 * Pivot display kinds, numbered 1 to 5, so 0 has no name.
 */
namespace Ellano.Platform.Analytics.Enums
{
    public enum PivotType
    {
        Pivot = 1,
        TreeView = 2,
        PivotTreeView = 3,
        TimeInterval = 4,
        PivotTable = 5
    }
}
