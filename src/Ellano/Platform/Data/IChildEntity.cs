namespace Ellano.Platform.Data
{
    /// <summary>
    /// Marks a class stored inside an entity's document (not a table of its own); the start-up maps
    /// each one for the document store.
    /// </summary>
    public interface IChildEntity
    {
    }
}
