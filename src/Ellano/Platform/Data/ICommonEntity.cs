namespace Ellano.Platform.Data
{
    /// <summary>
    /// Marks an entity whose table lives in the common database ("0") rather than a tenant's.
    /// </summary>
    public interface ICommonEntity
    {
    }
}
