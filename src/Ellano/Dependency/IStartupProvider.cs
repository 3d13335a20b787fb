using System.Threading.Tasks;

namespace Ellano.Dependency
{
    /// <summary>
    /// Runs once at start-up, after the container is built; StartupConfig.Register finds every
    /// provider by reflection.
    /// </summary>
    public interface IStartupProvider
    {
        void Initialize();

        Task InitializeAsync();
    }
}
