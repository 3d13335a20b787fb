namespace Ellano.Security.Principal
{
    /// <summary>
    /// The signed-in identity a request carries; AppIdentity is its implementation.
    /// </summary>
    public interface IAppIdentity
    {
    }
}
