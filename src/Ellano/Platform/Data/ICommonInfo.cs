namespace Ellano.Platform.Data
{
    /// <summary>
    /// Marks an info read from the common database ("0") rather than a tenant's.
    /// </summary>
    public interface ICommonInfo
    {
    }
}
