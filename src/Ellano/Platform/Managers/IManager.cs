namespace Ellano.Platform.Managers
{
    /// <summary>
    /// Marks a manager class; the data API finds managers by this interface.
    /// </summary>
    public interface IManager
    {
    }
}
