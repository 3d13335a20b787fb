namespace Ellano.Dependency
{
    /// <summary>
    /// Each area registers its managers in BuildContainer; DependencyConfig.Register finds every
    /// provider by reflection.
    /// </summary>
    public interface IDependencyProvider
    {
        void BuildContainer(IEllanoContainer container);
    }
}
