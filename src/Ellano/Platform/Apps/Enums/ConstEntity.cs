namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// Row status values of stage entities, as RowStatus numbers them.
/// </summary>
public class ConstEntity
{
    public enum ConstEntityStatus
    {
        Installed = 1,
        InActive = 2,
        Deleted = 3
    }
}
