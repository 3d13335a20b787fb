namespace Ellano.Platform.Data
{
    /// <summary>
    /// Marks an info of the common database that the data-API refresh does not probe with a test query.
    /// </summary>
    public interface ICommonBaseInfo
    {
    }
}
