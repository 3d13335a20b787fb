namespace Ellano.Dependency
{
    /// <summary>
    /// Marks a type that is handed out by the Ellano container.
    /// </summary>
    public interface IResolvable
    {
    }
}
