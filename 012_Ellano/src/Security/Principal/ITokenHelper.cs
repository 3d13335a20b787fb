namespace Ellano.Security.Principal
{
    /// <summary>
    /// Extends IResolvable, so implementations can be obtained through the configured dependency
    /// container.
    /// </summary>
    public interface ITokenHelper : Ellano.Dependency.IResolvable
    {
        string Encrypt(string plainString);

        string Decrypt(string encodedString);
    }
}
